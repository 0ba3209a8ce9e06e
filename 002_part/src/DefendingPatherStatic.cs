/*
 * Uses the same threat timing as DefendingPather but never moves: while its DefensiveSense saw an
 * enemy less than scaredTime seconds ago it warns and defends, and otherwise it stops defending.
 */
using UnityEngine;

[System.Serializable]
public class DefendingPatherStatic : MonoBehaviour {
	public float scaredTime;
	
	public void FixedUpdate(){
		var defense = (DefensiveSense)transform.FindChild("SensoryCapsule").gameObject.GetComponent("DefensiveSense");
		var health = (HealthAndDefense)GetComponent("HealthAndDefense");
		if(Time.fixedTime - (float)defense.menaced < scaredTime){
			//put down spikes
			((DefendSounds)GetComponent("DefendSounds")).Warn();
			health.defending = true;
		}  else {
			health.defending = false;
		} 
	}
}
