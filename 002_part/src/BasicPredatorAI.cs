/*
 * Drives a predator each frame in one of two modes: with senseFood set it tints its Sphere child
 * yellow and swims toward the Protagonist object until within feedingDist; otherwise it tints the
 * Sphere red and wanders, drawing a fresh territory point whenever MovementFunctions.SwimToTarget
 * returns true.
 */
using UnityEngine;



[System.Serializable]
public class BasicPredatorAI : MonoBehaviour
{
	public bool senseFood;
	public float newTargetDist;
	public float feedingDist;
	public GameObject territoryObject;
	private Vector3 currentTarget;


	public void Awake() {
		Vector3 startLocation = transform.position;
		currentTarget = startLocation + (Random.insideUnitSphere * newTargetDist);
		
		
	}
	
	
	public void Update () 
	{
		MovementFunctions movementFunc = GetComponent<MovementFunctions>();
		
		if(senseFood) {
			GameObject protag = GameObject.Find("Protagonist");
			transform.FindChild("Sphere").renderer.material.color = Color.yellow;
			float distanceToFood = Vector3.Distance(transform.position,protag.transform.position);
			if(distanceToFood >= feedingDist) {
				movementFunc.SwimToTarget(protag.transform.position);
			}
		}
		else {
			transform.FindChild("Sphere").renderer.material.color = Color.red;
			// A new territory point is chosen once SwimToTarget reports arrival within atTargetDist.
			if(movementFunc.SwimToTarget(currentTarget))
				currentTarget = choosePointInTerritory();
		}
	}
	
	
	public Vector3 choosePointInTerritory() {
		Vector3 randomTarget = new Vector3(0,-1,0);
		
		//Find a valid random point in territory.
		while(randomTarget.y <= 0) {
			// Radius is half the territory's x scale, so a scale of 10 gives points within 5 units
			// of its centre; draws at or below y = 0 repeat.
			randomTarget = Random.insideUnitSphere * (territoryObject.transform.localScale.x/2) + territoryObject.transform.position;
		}
		return randomTarget;
	}

}
