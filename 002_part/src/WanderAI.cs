using UnityEngine;

[System.Serializable]
public class WanderAI : MonoBehaviour {

	// fields //
	
	public GameObject nodeGroup;
	public float idleTime;
	public float attemptTime;
	
	private MovementFunctions move;
	private float targetAcquiredDist;
	private Vector3 currentTarget;
	private bool arrived;
	private float arrivedTime;
	
	private MeshRenderer meshR;

	// functions //	
		
	public void Start () {
		arrived = false;
		
		meshR = GetComponent<MeshRenderer>();
		if (meshR != null) { 	// if our prefab has a mesh renderer, color the mesh to represent idle status
			meshR.materials[0].color = Color.black;
		}
		
		currentTarget = pickNode();
		// Starting the clock here makes the attemptTime limit apply to the first target as well.
		arrivedTime = Time.fixedTime;
		
		move = GetComponent<MovementFunctions>();
		// Arrival radius is taken from MovementFunctions so that "arrived" here agrees with its
		// own idea of being at a target.
		targetAcquiredDist = move.atTargetDist;
	}
	
	public void Wander () {
		
		// check whether we've arrived at our first target yet
		var currentDist = Vector3.Distance(this.transform.position,currentTarget);							// get distance to current target
		if (currentDist <= targetAcquiredDist) {					// if we're at the current target
			if (arrived == false) {								// and we didn't know that before
				arrived = true;									// then tell the rest of the class that we've arrived
				arrivedTime = Time.fixedTime;
				
				rigidbody.velocity = Vector3.zero;				// and stop our movement
			}
			else {												// otherwise
				// The idle clock runs from arrivedTime, which is set on the first frame of
				// arriving.
				var timeSpentIdle = idleTime;
				if ((Time.fixedTime - arrivedTime) < timeSpentIdle) {			// if we're wandering internally
					rigidbody.velocity = Vector3.zero;				// then stop
					if (meshR != null) { 							// and alert the material change if we're at an idle point
						meshR.materials[0].color = Color.yellow;
					}
				}
				else {															// if we've been here for a while
					currentTarget = pickNode();										// pick locally
					arrivedTime = Time.fixedTime;									// and give it a full attemptTime
					
					if (meshR != null) { 
						meshR.materials[0].color = Color.green;
					}
					arrived = false;
				}
			}
		}
		
		// otherwise, our target's either new or we haven't arrived yet
		else {
			if ((Time.fixedTime-arrivedTime) < attemptTime) {	// if as long as we haven't been searching for a while...
				GetComponent<MovementFunctions>().SwimToTarget(currentTarget); // move towards it
			}
			else {												// if we've been searching for a while
				// Resetting arrivedTime gives the new target a full attemptTime before it is
				// dropped too.
				arrivedTime = Time.fixedTime;					// start the clock over
				
				currentTarget = pickNode();						// and pick another target
			}
		}
	}
		
	public Vector3 pickNode () {
	
		// The int overload of Random.Range excludes its max, so any child index can be chosen;
		// nodeGroup needs at least one child.
		var localNum = Random.Range(0,nodeGroup.transform.GetChildCount());	// choose a node by index
		var node = nodeGroup.transform.GetChild(localNum);			// use the index to select it
		return node.position;									// send its position back
	}
	
	public void pickNew () {
		currentTarget = pickNode();
	}
	
} //close wander AI
