/*
 * Replaces destroyed defenders. KillDefender saves the victim's path nodes and parent transform,
 * then destroys it. If the victim belonged to the clan, SpawnDefender instantiates a new one at
 * this spawner's pose with that path and parent. Within this class, nodes and group are set only
 * by KillDefender.
 */
using UnityEngine;

[System.Serializable]
public class DefenderSpawn : MonoBehaviour
{
	public GameObject defObject;
	private GameObject control;
	private Component goals;
	private Component gui;
	
	private GameObject[] nodes;
	
	private Transform group;
	
	public void Start()
	{
		control = GameObject.Find("GameController");
		goals = control.GetComponent("GoalFlags");
		gui = control.GetComponent("PlayerGUI");
	}
	
	public void SpawnDefender()
	{
		var temp = (GameObject)Instantiate(defObject, transform.position, transform.rotation);
		temp.name = "Pather";
		var path = (PathAI)temp.GetComponent("PathAI");
		path.pathObject = nodes;
		temp.transform.parent = group;
		((DefendChanges)temp.GetComponent("DefendChanges")).inClan = true;
		((DefendChanges)temp.GetComponent("DefendChanges")).ChangeTextures();
	}
	
	public void KillDefender(GameObject d){
	
		var amHere = ((DefendChanges)d.GetComponent("DefendChanges")).inClan;
	
		// The path and parent are copied off the defender before Destroy, so the replacement
		// continues the same route under the same group.
		nodes = ((PathAI)d.GetComponent("PathAI")).pathObject;
		group = d.transform.parent;
		Destroy(d);
		if(amHere)SpawnDefender();
	}
}
