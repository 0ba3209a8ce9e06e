/*
 * Steers a rigidbody creature toward a point. SwimToTarget turns toward it in full 3D.
 * CrawlToTarget turns only around the vertical, by flattening both points to y = 0. Both then hand
 * off to MoveForward, which returns true once within atTargetDist. Otherwise MoveForward applies
 * at most one force per call, so callers such as PathAI invoke it every step until it reports
 * arrival. The one-argument overloads use acc as both thrust and turn rate.
 */
using UnityEngine;

[System.Serializable]
public class MovementFunctions : MonoBehaviour
{
	public bool debugLog;
	public Vector3 debugPoint;   //visible point on target surface
	public Vector3 debugGround;  //normal
	public Vector3 debugTo;      //position of swimming creature
	public Vector3 debugFrom;

	//Arrival and speed variables
	public float atTargetDist;
	public float slowDownDist;
	public float speed;
	public float acc;

	//Rotation speed multiplier
	public float rotationMultiplier;

	//Minimum speed to be considered moving
	public float stoppedSpeed;

	public float nudgeForce;

	public virtual bool SwimToTarget(Vector3 finalTarget)
	{
		return SwimToTarget(finalTarget, acc);
	}
	
	public virtual bool CrawlToTarget(Vector3 finalTarget)
	{
		return CrawlToTarget(finalTarget, acc);
	}

	public virtual bool SwimToTarget(Vector3 finalTarget, float chosenSpeed)
	{
		//rotation to final target
		Vector3 direction3d = finalTarget - transform.position;
		if(direction3d != Vector3.zero)
		{
			Quaternion q3d = Quaternion.LookRotation(direction3d);
			// The Slerp fraction is chosenSpeed * rotationMultiplier * deltaTime; 2 * 5 * 0.02 =
			// 0.2 turns a fifth of the remaining angle this call, and a fraction of 1 or more
			// snaps straight to the target.
			gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, q3d, chosenSpeed*rotationMultiplier*Time.deltaTime);		
		}
		return MoveForward(finalTarget, chosenSpeed,false);
	}

	public virtual bool CrawlToTarget(Vector3 finalTarget, float chosenSpeed)
	{
		Vector3 targetOnSameHeight = new Vector3(finalTarget.x, 0, finalTarget.z);
		
		
		Vector3 myPosition = new Vector3(transform.position.x, 0, transform.position.z);
		Vector3 direction2d; Quaternion other2;

			direction2d = targetOnSameHeight - myPosition;
			// The direction is zero when the target is directly above or below, and then the
			// heading is left unchanged.
			if(direction2d != Vector3.zero)
			{
				other2 = Quaternion.LookRotation(direction2d);
				gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, other2, chosenSpeed*rotationMultiplier*Time.deltaTime);		
			}
		return MoveForward(finalTarget, chosenSpeed,true);
	}
	
	public virtual bool MoveForward(Vector3 finalTarget, float chosenSpeed, bool ignoreY)
	{
		Vector3 currentPosition = transform.position;
		float velocity = rigidbody.velocity.magnitude;
		if(debugLog)Debug.Log("Velocity: " + velocity);
		float dist;
	
		if(ignoreY){
			// For crawling, the target is lifted to the creature's own height, so only horizontal
			// distance counts.
			dist = Vector3.Distance(currentPosition, new Vector3(finalTarget.x, currentPosition.y, finalTarget.z));
		} else {
			dist = Vector3.Distance(currentPosition, finalTarget);
		}
		if(dist <= atTargetDist){
			if(debugLog)Debug.Log("Aaand, we've arrived!");
			return true;
		}
		// Near the target and still moving, the creature faces the target and gets only a unit
		// force toward it. At 0.05 or less it falls through to normal thrust. With atTargetDist 1,
		// slowDownDist 4 and dist 3, a velocity of 2 takes this branch, while 0.02 gets forward
		// thrust.
		if(dist <= slowDownDist && velocity > 0.05f){ //close to target and still moving
			transform.LookAt(finalTarget);
			rigidbody.AddForce((finalTarget - transform.position).normalized);
		} else if (velocity >= speed){ // moving to fast
			if(debugLog) Debug.Log("At maximum speed.");
		} else {  //just continue on
			if(debugLog)Debug.Log("Continuing on our merry way, gainging speed.");
			rigidbody.AddForce(transform.forward * chosenSpeed);
		}
		return false;
	}
	
	public virtual void OnDrawGizmos()
	{
		if(!debugLog)return;
		Gizmos.DrawRay(debugPoint, debugGround);
		Gizmos.DrawRay(debugTo, debugTo-debugFrom);
	}
}
