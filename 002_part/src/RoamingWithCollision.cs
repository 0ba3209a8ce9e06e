/*
 * Wanders between random points using two targets: finalTarget is the destination and currTarget
 * is what it steers toward. Each frame it turns toward currTarget, then either retargets on
 * arrival, detours to a random point adjustTargetDist away when a forward ray hits something
 * within collideDist, or moves speed·deltaTime units closer.
 */
using UnityEngine;

[System.Serializable]
public class RoamingWithCollision : MonoBehaviour {
	private Vector3 currTarget;
	private Vector3 finalTarget;
	
	public float atTargetDist;
	public float newTargetDist;
	public float adjustTargetDist;
	public float collideDist;
	public float speed;
	public float rotationMultiplier;


	public void Awake() {
		var currentLocation = gameObject.transform.position;
		finalTarget = currentLocation + (Random.insideUnitSphere * newTargetDist);
		currTarget = finalTarget; 
		Debug.Log("Starting with target " + currTarget);
	}
	
	
	public void Update () {
		Debug.Log("Moving to target " + currTarget + " with rotation " + 
			gameObject.transform.rotation + ", currently at " + transform.position);
		
		var targetRotation = Quaternion.LookRotation(currTarget - gameObject.transform.position);
		
		gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, targetRotation, speed * rotationMultiplier * Time.deltaTime);
		
		var currentLocation = gameObject.transform.position;
		RaycastHit hit;
		
		var step = Vector3.Distance(currentLocation, currTarget);
		// Reaching a detour point sends it back to finalTarget; reaching finalTarget draws a new
		// one around the current spot.
		if( step <= atTargetDist ) {
			//Check if close to final target
			step = Vector3.Distance(currentLocation, finalTarget);
			if( step <= atTargetDist ) {
				//Switch final target
				finalTarget = currentLocation + (Random.insideUnitSphere * newTargetDist);
				currTarget = finalTarget;
			}
			else { //Go back to finalTarget
				currTarget = finalTarget;
			}
		}
		
		else if (Physics.Raycast(currentLocation,transform.TransformDirection(Vector3.forward), out hit, collideDist))  {
			// onUnitSphere puts the detour exactly adjustTargetDist away in a random direction.
			currTarget = currentLocation + (Random.onUnitSphere * adjustTargetDist);
		}
		else {
			currentLocation = Vector3.Lerp(currentLocation, currTarget, Time.deltaTime * speed / step);
			gameObject.transform.position = currentLocation;
		}
	}
}
