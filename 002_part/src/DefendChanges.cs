/*
 * Swaps a creature's body model between a calm form and a spiked form, and picks the body's
 * materials. Each fixed step compares HealthAndDefense.defending with isCalm. Only when the two
 * disagree does it flip isCalm and rebuild the body under the Body child. Each rebuild reapplies
 * the materials, which depend on GoalFlags.currentCreature read from the GameController object.
 */
using UnityEngine;

[System.Serializable]
public class DefendChanges : MonoBehaviour
{
	public bool inClan;
	
	public GameObject calmModel;
	public GameObject defendModel;
	
	public bool isCalm;
	
	public Material[] greenMats;
	public Material[] standMats;
	public Color[] greens;
	
	private GameObject control;
	private GoalFlags goals;
	
	public void Start()
	{
		// Starting calm means the first fixed step rebuilds the body only if the creature is
		// already defending.
		isCalm = true;
		control = GameObject.Find("GameController");
		goals = (GoalFlags)control.GetComponent("GoalFlags");
		var partAnimate = (ParticleAnimator)GetComponent("ParticleAnimator");
		partAnimate.colorAnimation = greens;
		ChangeTextures();
	}
	
	public void FixedUpdate()
	{
		var health = (HealthAndDefense)GetComponent("HealthAndDefense");
	
		if(health.defending && isCalm)
		{
			isCalm = false;
			SpikeTransform();
		} else if(!health.defending && !isCalm)
		{
			isCalm = true;
			SpikeTransform();
		}
	}
	
	public virtual void ChangeTextures()
	{
		var body = gameObject.transform.FindChild("Body").GetChild(0).gameObject;
		ChangeTextures(body);
	}

	public virtual void ChangeTextures(GameObject body)
	{
		// Start has not run yet when DefenderSpawn calls this right after Instantiate, so the
		// controller lookup is repeated here; if GoalFlags is still missing, the materials are
		// left as they are.
		if(goals == null){
			control = GameObject.Find("GameController");
			goals = (GoalFlags)control.GetComponent("GoalFlags");
			if(goals == null){
				return;
			}
		}
		var pushed = goals.currentCreature;
		var myMeshRender = (MeshRenderer)body.GetComponent("MeshRenderer");
		// A currentCreature of 0 gives green materials with the particle effect on; any other
		// value gives the standard materials with particles off.
		if(pushed == 0){ //Defenders
			myMeshRender.materials = greenMats;
			((ParticleRenderer)GetComponent("ParticleRenderer")).enabled = true;
		} else { //Regular Matsu
			myMeshRender.materials = standMats;
			((ParticleRenderer)GetComponent("ParticleRenderer")).enabled = false;
		}
		
	}
	
	public virtual void SpikeTransform()
	{
		var body = transform.FindChild("Body");
		var dolph = body.GetChild(0).gameObject;
		var dPos = dolph.transform.position;
		var dRot = dolph.transform.rotation;
		GameObject newBody;
		
		GameObject modelType = null;
		if(isCalm)modelType = calmModel;
		else modelType = defendModel;
		
		// Destroy takes effect at the end of the frame, so the old body is still child 0 here;
		// that is why the new body is passed to ChangeTextures directly rather than found by
		// index.
		Destroy(dolph);
		newBody = (GameObject)Instantiate(modelType, dPos, dRot);
		newBody.transform.parent = body;
		
		// Each rebuild adds one to every axis of the reparented body's local scale, so (1,1,1)
		// becomes (2,2,2).
		newBody.transform.localScale = newBody.transform.localScale + new Vector3(1,1,1);
		ChangeTextures(newBody);
	}
}
