using UnityEngine;

[System.Serializable]
public class JumpMovement : MonoBehaviour {

	public float jumpUp;					// the upward toss of jumping
	public float jumpForward;				// the forward toss of jumping
	
	public float biteDist;				// how far it takes to do damage
	public float atDist;					// how far it takes to stop being told to bite
	
	public GameObject lungeTarget;		// what we're trying to bite
	public float lungeTDist;				// how far the target is
	
	private Transform eyes;
	private DepthOfField34 depthOfField;
	
	private bool grounded;
	private bool jumpPressed;			// seen in Update, taken by the next physics step
	
	
	
	// find the eyes and detach them from the mesh transform
	public void Start() {
		eyes = this.transform.FindChild("Eyes");
		depthOfField = eyes.GetComponent<DepthOfField34>();
		
		// Detached from the body so the body's rotation does not turn the camera; its position is
		// copied back each physics step.
		eyes.transform.parent = null;
	}
						
	public void Update() {
		if (Input.GetButtonDown("jump")) jumpPressed = true;
	}
	
	// cast a ray and run it to see if we're pointing at anyone
	
	public void FixedUpdate() {
		
		// move with our body
		eyes.transform.position = this.transform.position;
		
		// but constantly look forward parallel to the ground
		Vector3 forward = eyes.transform.forward;
		
		// Flattening the look direction keeps the body upright while the eyes pitch freely.
		forward.y = 0;
		this.transform.forward = forward;
		
		// movement:  user presses button -> jump
			if (grounded && jumpPressed) {
				// Zeroing velocity first makes every jump the same height whatever the current
				// motion.
				rigidbody.velocity = Vector3.zero;
				rigidbody.AddForce(transform.up * jumpUp);
				Vector3 forwardVel = transform.forward;
				rigidbody.AddForce(forwardVel * jumpForward);
			}
			jumpPressed = false;
			
		
		// check to see if we're pointing at a fish	
		RaycastHit hit;
		// The ray comes from the body along the eyes' forward; with no hit, hit.rigidbody is null
		// and focus is cleared.
		Physics.Raycast(transform.position,eyes.transform.forward,out hit);
		// if we're looking at a fish
		if (hit.rigidbody && hit.rigidbody.gameObject.name == "WanderFish") {
			lungeTarget = hit.rigidbody.gameObject;
			lungeTDist = hit.distance;
			
			// if we're looking at a fish near enough, focus on it
			if (lungeTDist <= biteDist) {
				// A fish farther than biteDist is still stored as lungeTarget but keeps the
				// earlier focus.
				depthOfField.objectFocus = lungeTarget.transform;
			}
			
		}
		
		// otherwise, nonono
		else {
			depthOfField.objectFocus = null;
		}
			
		

	} //close FixedUpdate
	
	public void OnCollisionStay (Collision c) {
        grounded = true;		// handle ground
    }
    
    public void OnCollisionExit (Collision c) {
    	// Any collision ending clears grounded, even while another contact still holds;
    	// OnCollisionStay sets it again on the next step.
    	if (grounded == true) grounded = false;
    }
    
} //close JumpMovement
