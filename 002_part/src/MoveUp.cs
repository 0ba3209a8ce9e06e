/*
 * Copies seven movement limits from CharacterMotor into public fields at Start; Update reads the
 * rigidbody velocity and forward direction but assigns nothing from them.
 */
using UnityEngine;

[System.Serializable]
public class MoveUp : MonoBehaviour {
	
	public float maxFSp;
	public float maxSSp;
	public float maxBSp;
	public float maxGAcc;
	public float maxAAcc;
	public float grav;
	public float maxFallSp;
	
	public void Start () {
		var mvmtScript = GetComponent<CharacterMotor>().movement;
		maxFSp = mvmtScript.maxForwardSpeed;
		maxSSp = mvmtScript.maxSidewaysSpeed;
		maxBSp = mvmtScript.maxBackwardsSpeed;
		maxGAcc = mvmtScript.maxGroundAcceleration;
		maxAAcc = mvmtScript.maxAirAcceleration;
		grav = mvmtScript.gravity;
		maxFallSp = mvmtScript.maxFallSpeed;
	}
	
	public void Update () {
		
		var tempVel = rigidbody.velocity;
		var currDirection = transform.TransformDirection(Vector3.forward);
		// Forward y runs from -1 to 1, so this ratio spans -2 to 2.
		var upDownVel = currDirection.y/.5f;
	}
	
}
