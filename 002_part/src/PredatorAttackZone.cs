using UnityEngine;

[System.Serializable]
public class PredatorAttackZone : MonoBehaviour {
	
	/*
	 * Predator Attack Zone script
	 * When a defensive character comes within a certain range of the 
	 * collider attached to this object, the predator attack zone becomes active,
	 * telling a predator to follow them. Once the defensive character leaves 
	 * the zone, the predator will stop following them and return to its initial 
	 * position.
	 */
	
	public bool beingFollowed;
	public GameObject antags;
	
	public float coolDown = 0;
	public object lastFollowed;
	public GameObject followPred;

	public void  Start (){
		//character would be followed on start except for a few cases... so just set it false
		lastFollowed = Time.fixedTime;//prevents antags or territorials from following player on the first frame
		//set beingFollowed as false in the start function. This may seem weird
		//because beingFollowed is already set to false in the inspector, but
		//beginning with beingFollowed as true would cause no behaviors to be followed
		//because of this code...so the start functions are actually updated in a
		//particular order.
		
		beingFollowed = false;
	}
	
	//OnTriggerStay allows for constant checking of the collider's status, aka
	//whether the defensive object has entered the collider's range
	public void OnTriggerStay( Collider c) {
		
		// lastFollowed starts as Time.fixedTime, so coolDown is compared with seconds since the
		// last chase ended or since Start. Any child of "Defensive(Clone)" counts, and the cast
		// assumes lastFollowed still holds a float.
		if(c.transform.parent && c.transform.parent.name == "Defensive(Clone)" && !beingFollowed
			&& (Time.fixedTime - (float)lastFollowed) > coolDown){ //all conditions need to be true

			beingFollowed = true; //paramater set back to false in DoneFollowing
			
			//Pick a random predator of the available ones to follow the player
			//makes it so they're not always following together when within range
			var antCount = antags.transform.childCount;
			// The int overload of Random.Range excludes the max, so the index stays within
			// 0..childCount-1. It throws when antags has no children.
			var numFollower = Random.Range(0, antCount);
			followPred = antags.transform.GetChild(numFollower).gameObject;
			// Only children named exactly "Antagonist" or "Territorial" get playerOverride. Any
			// other child is still stored in followPred and beingFollowed stays true.
			if(followPred.name == "Antagonist"){
				((WanderingPredator)followPred.GetComponent("WanderingPredator")).playerOverride = true;
			}else if(followPred.name == "Territorial"){
				((TerritorialWander)followPred.GetComponent("TerritorialWander")).playerOverride = true;
			}else{
				Debug.Log("Error: unrecognized antagonist");
			}
			
		}
	}
	
	
	
	//OnTriggerExit tells the object what to do when the collider stops collidng
	//with the object
	public void OnTriggerExit( Collider c){
		if(c.transform.parent && c.transform.parent.name == "Defensive(Clone)"){
			
			beingFollowed = false;
			lastFollowed = Time.fixedTime; //don't attack until a cool down period, no matter where they go
		}
	}
	
	/*
	 * DoneFollowing
	 * Sets bool being followed back to false To let the predator
	 * know to go back to wandering
	 */
	
	public void DoneFollowing(){
		beingFollowed = false;
		lastFollowed = Time.fixedTime;
		// If DoneFollowing runs before any chase has started, followPred is null here.
		if(followPred.name == "Antagonist"){
			((WanderingPredator)followPred.GetComponent("WanderingPredator")).playerOverride = false;
		}else if(followPred.name == "Territorial"){
			((TerritorialWander)followPred.GetComponent("TerritorialWander")).playerOverride = false;
		}else{
			Debug.Log("Error: unrecognized antagonist");
		}
	}
}
