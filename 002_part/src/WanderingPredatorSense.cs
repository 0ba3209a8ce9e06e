using UnityEngine;

[System.Serializable]
public class WanderingPredatorSense : MonoBehaviour {

	public void OnTriggerStay (Collider c) {
		// if we have the prey stored
		foreach (string n in transform.parent.gameObject.GetComponent<WanderingPredator>().preyArr) {
			if (c.name == n) {
				transform.parent.gameObject.GetComponent<WanderingPredator>().sensePrey = true;					// we see anything
				transform.parent.gameObject.GetComponent<WanderingPredator>().prey = c.gameObject;				// set prey
			}
			else if (c.transform.parent && c.transform.parent.gameObject.name == n) {
				transform.parent.gameObject.GetComponent<WanderingPredator>().sensePrey = true;						// we see anything
				// Matching on the parent name lets child colliders of a prey still count, with the
				// parent stored as the prey.
				transform.parent.gameObject.GetComponent<WanderingPredator>().prey = c.transform.parent.gameObject;				// set prey
			}
		}
	}
	
	public void OnTriggerExit (Collider c) {			// OnTriggerExit is one action, so we set sensePrey outside OnTriggerEnter

		foreach (string n in transform.parent.gameObject.GetComponent<WanderingPredator>().preyArr) {
			if (c.name == n) {															// if we're exiting the prey,
				// Only sensePrey is cleared here; prey keeps its last object, and any prey leaving
				// clears it even if another is still inside.
				transform.parent.gameObject.GetComponent<WanderingPredator>().sensePrey = false;					// remove it as a prey target
			}
			else if (c.transform.parent && c.transform.parent.gameObject.name == n) {
				transform.parent.gameObject.GetComponent<WanderingPredator>().sensePrey = false;						// remove it as a prey target
			}
		}
	}
	
} //close sense class
