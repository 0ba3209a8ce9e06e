using System;
using UnityEngine;

/// <summary>
/// Rival steering.
/// This script is for the rival characters in the game that track down and follow the player.
/// </summary>
[Serializable]
public class RivalSteering : MonoBehaviour
{
	public float minSensitivity;	//input threshold that must be exceeded before steering toward a fin
	public float rivalRange;		//distance away from rival the camera must be to allow rival AI to be active
	public float followSpeed;		//turning speed
	private GameObject AI;			//holds AI holder
	private Vector3 gizmoOrigin;	//Debug thing. Ignore
	private Vector3 gizmoDirection;	//Debug thing. Ignore
	
	public RivalSteering ()
	{
		gizmoOrigin = Vector3.zero;
		gizmoDirection = Vector3.zero;
	}
	
	public void Start ()
	{
		AI = GameObject.Find("AI Characters");	//locate holder for global use
	}
	
	/// <summary>
	/// Only children named "Territorials" count, and each one's first child gives its position. The
	/// nearest one within rivalRange becomes the target.
	/// </summary>
	public void FixedUpdate ()
	{
		bool flag = new bool();					//local variable for whether the player is near the dark rival or not
		// This start value is also the search limit: a rival must be closer than 100000 units to
		// be chosen.
		float currentNumber = 100000;			//Really large number so that we can determine if any number is smaller
		GameObject target = null;				//local object to hold target as of yet undefined
		foreach (Transform rival in AI.transform) {
			if (rival.name == "Territorials")
			{
				var distance = Vector3.Distance(rival.GetChild(0).position, transform.position); //Gets distance from main camera to rival beings
				if (distance < currentNumber)
				{
					currentNumber = distance;							//keeps track of smallest distance. IE the rival that is nearest the player.
					target = rival.GetChild(0).gameObject;				//stores the game object for use later.
				}
			}
		}
		
		// Returning here skips steering for this step, so the rotation stays as it is when no
		// rival is in range.
		if (currentNumber <= rivalRange) flag = true; else return; //When close enough, enable flag. Otherwise, return and don't calculate other stuff.
		
		var horz = Input.GetAxis("triggers");		//get Y axis input from player
		//if keys are currently being physically pressed, then the player isn't being input to. Do that instead.
		if (Input.GetButton("specialLeft")) horz = -1f;
		else if (Input.GetButton("specialRight")) horz = 1f;
		Vector3 where;
		if (flag){
			// Positive input turns toward the target's Fin1 and negative input toward Fin2. Input
			// within plus or minus minSensitivity steers toward neither.
			if (horz > minSensitivity) {
				where = target.transform.FindChild("Fin1").position - transform.position;
				gizmoOrigin = transform.position;
				gizmoDirection = where;
				// LookRotation needs a nonzero direction, so the turn is skipped when the two
				// positions coincide.
				if (where != Vector3.zero) {
					Quaternion TargetRotation = Quaternion.LookRotation(where);
					// Each step covers followSpeed * deltaTime of the remaining angle. For
					// example, a speed of 2 at 0.02 seconds covers 4 percent.
					transform.rotation = Quaternion.Slerp((transform.gameObject.transform.rotation), TargetRotation, followSpeed * Time.deltaTime);
				}
			}
			else if (horz < -( minSensitivity ))
			{
				where = target.transform.FindChild("Fin2").position - transform.position;
				gizmoOrigin = transform.position;
				gizmoDirection = where;
				if (where != Vector3.zero) {
					Quaternion TargetRotation = Quaternion.LookRotation(where);
					transform.rotation = Quaternion.Slerp((transform.gameObject.transform.rotation), TargetRotation, followSpeed * Time.deltaTime);
				}
			}
		}
	}
	
	public void OnDrawGizmos ()
	{
		Gizmos.DrawRay(gizmoOrigin, gizmoDirection);
	}
}
