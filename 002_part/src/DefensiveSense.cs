/*
 * Records when an enemy was last inside this trigger, for the parent's defence logic, and flags
 * nearby friends. A collider whose parent is named "Defensive(Clone)" also releases the parent
 * DefendingPather from waiting.
 */
using UnityEngine;

[System.Serializable]
public class DefensiveSense : MonoBehaviour {
	public bool dbg;

	public object menaced;
	
	public bool senseFriend;
	public string[] friendArray;
	public string[] enemyArray;
	
	private DefendingPather myScript;

	public void Start () {
		senseFriend = false;
	
		// Backdating by five seconds means a reader with a scaredTime of 5 or less starts out not
		// scared.
		menaced = Time.fixedTime - 5;
		
		myScript = (DefendingPather)transform.parent.gameObject.GetComponent("DefendingPather");
	}
		
	public void OnTriggerStay (Collider c)
	{
		if(dbg)Debug.Log(c.gameObject + " is in my field of vision...");
		if(c.transform.parent){
			// myScript is null when the parent has no DefendingPather component, and then this
			// check is skipped.
			if((c.transform.parent.name == "Defensive(Clone)") && myScript){
				if(myScript.waiting == true){
					myScript.waiting = false;
				}
			}
		}
		// A match is on the collider's own name or its parent's name; nothing in this class clears
		// senseFriend after Start.
		foreach (string obj in friendArray) {
			if(c.name == obj) {
				senseFriend = true;
			} else if(c.transform.parent){
				if(c.transform.parent.gameObject.name == obj){
					senseFriend = true;		
				}
			}
		}
		foreach (string obj in enemyArray) {
			if(c.name == obj) {
				menaced = Time.fixedTime;
			} else if(c.transform.parent){
				if(c.transform.parent.gameObject.name == obj){
					menaced = Time.fixedTime;		
				}
			}
		}
	}	
}
