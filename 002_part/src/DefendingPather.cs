/*
 * Each fixed step picks a state from DefensiveSense.menaced. Within scaredTime seconds of the last
 * enemy sighting, it warns and defends. Otherwise it stops defending and walks its PathAI route,
 * unless waiting is set.
 */
using UnityEngine;

[System.Serializable]
public class DefendingPather : MonoBehaviour {
	public float scaredTime;

	public bool waiting;
	
	public void FixedUpdate(){
		var defense = (DefensiveSense)transform.FindChild("SensoryCapsule").gameObject.GetComponent("DefensiveSense");
		var health = (HealthAndDefense)GetComponent("HealthAndDefense");
		// menaced holds a boxed float, which the cast unboxes; with scaredTime 3 and a sighting 2
		// s ago, 2 < 3, so it defends.
		if(Time.fixedTime - (float)defense.menaced < scaredTime){
			//put down spikes
			((DefendSounds)GetComponent("DefendSounds")).Warn();
			health.defending = true;
		} else if(waiting) {
			health.defending = false;
		} else {
			health.defending = false;
			((PathAI)GetComponent("PathAI")).GoPath();
		}
	}
}
