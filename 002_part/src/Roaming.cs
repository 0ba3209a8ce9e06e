/*
 * Wanders toward random points within newTargetDist of its position, turning by slerp and moving
 * speed·deltaTime units per frame along the line to the target.
 */
using UnityEngine;

[System.Serializable]
public class Roaming : MonoBehaviour {
	private Vector3 newTarget;
	private Vector3 startLocation;
	private float distanceAway;
	private Vector3 newRotTarget;
	
	
	public float newTargetDist;
	public float speed;
	public float rotationMultiplier;


	public Roaming() {
		newRotTarget = new Vector3(0,0,0);
	}
	
	
	
	
	public void Awake() {
		startLocation = gameObject.transform.position;
		newTarget = startLocation + (Random.insideUnitSphere * newTargetDist);
		
	}
	
	
	public void Update () {
		var currentLocation = gameObject.transform.position;
		// Exact equality works because Lerp clamps t at 1, landing on the target once it is within
		// one step.
		if( currentLocation == newTarget ) {
			newTarget = currentLocation + (Random.insideUnitSphere * newTargetDist);
		}
		
		var targetRotation = Quaternion.LookRotation(newTarget - gameObject.transform.position);
		
		gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, targetRotation, speed * rotationMultiplier * Time.deltaTime);
		
	
		
		Debug.Log("Rotating towards actual target: " + newTarget);
		var step = Vector3.Distance(currentLocation, newTarget);
		if (step != 0){
			// With speed 2, deltaTime 0.02 and step 5, t = 0.008, moving 0.04 units.
			currentLocation = Vector3.Lerp(currentLocation, newTarget, Time.deltaTime * speed / step);
			gameObject.transform.position = currentLocation;
			Debug.Log("Moving towards actual target: " + newTarget);
		}
	}
}
