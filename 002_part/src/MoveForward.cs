using UnityEngine;

[System.Serializable]
public class MoveForward : MonoBehaviour {

	public float speed;				// max speed
	public float acc;					// acceleration factor
	
	public Vector3 inputMoveDirection;	// for when we need to check which direction we're trying to move
	
	/// <summary>
	/// Zeroed whenever the rigidbody does not use gravity.
	/// </summary>
	public float gravityAdjust;			// to make us not subjected to gravity

	public AudioClip movingClip;			// to play a sound when we're moving
		
	// check our arrow keys * add that vector to our motion * set the new position
	public void FixedUpdate() {
		
		var tryingToMove = false;
		
		if (rigidbody.useGravity == false) gravityAdjust = 0;
			
		// allow way too much speeding in the z direction
		if (rigidbody.velocity.magnitude < speed) {
			// These are input axes or buttons named in the Input settings, not raw key codes.
			if (Input.GetButton("w")) {
				rigidbody.AddForce(transform.forward * acc);
				tryingToMove = true;
			}
			
			if (Input.GetButton("s")) {
				rigidbody.AddForce(transform.forward * acc * -1);
				tryingToMove = true;
		   	}
		   	
		    if (Input.GetButton("d")) {
		    	rigidbody.AddForce(transform.right * acc);
		    	tryingToMove = true;
			}
		
		    if (Input.GetButton("a")) {
		    	rigidbody.AddForce(transform.right * acc * -1);
		    	tryingToMove = true;
			}
		}
		
			
	} //close FixedUpdate

} //close MoveForward
