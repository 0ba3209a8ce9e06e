using UnityEngine;


//This Basic AI has a target it chooses randomly within a certain distance, and moves towards it.
//Also has a hunger level.  When hungry, it moves towards the food point.
[System.Serializable]
public class BasicPreyAI : MonoBehaviour{
	
	public bool senseFood;
	public float newTargetDist;
	public float hungerInc;
	public float hungerLevel;
	
	private Vector3 currentTarget;
	
	
	public void Awake() {
		Vector3 startLocation = transform.position;
		currentTarget = startLocation + (Random.insideUnitSphere * newTargetDist);
	}
	
	
	public void FixedUpdate() {
		MovementFunctions movementFunc = GetComponent<MovementFunctions>();
		
		// Hunger above 70 overrides wandering. Getting within the food point's x scale resets
		// hunger to 0.
		if(hungerLevel > 70) {
			transform.FindChild("SensorySphere").renderer.material.color = Color.blue;
			GameObject foodPoint = GameObject.Find("FoodPoint");
			float distanceToFood = Vector3.Distance(transform.position,foodPoint.transform.position);
			
			// The reach radius is the food point's x scale. For example, scale 4 means within 4
			// units.
			if(distanceToFood < foodPoint.transform.localScale.x) {
				hungerLevel = 0;
			}
			
			else {
				movementFunc.SwimToTarget(foodPoint.transform.position);
			}
		}
		else {
			transform.FindChild("SensorySphere").renderer.material.color = Color.green;
			if(movementFunc.SwimToTarget(currentTarget)) {
				currentTarget = transform.position + (Random.insideUnitSphere * newTargetDist);
				// Resample until the wander target has y above 0.
				while(currentTarget.y <= 0) {
					currentTarget = transform.position + (Random.insideUnitSphere * newTargetDist);
				}
			}
			else{
				// Hunger rises only while wandering. The cap is checked before adding, so 99 can
				// end up at 99 + hungerInc.
				//hunger increases randomly
				if(hungerLevel < 100) {hungerLevel += Random.Range(0, hungerInc);}
			}
		}
		
	}
}
