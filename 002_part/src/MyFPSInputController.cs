using UnityEngine;

[System.Serializable]
[AddComponentMenu("Character/FPS Input Controller")]
public class MyFPSInputController : MonoBehaviour {

	private MoveForward motor;

	// Use this for initialization
	public void Awake () {
		// Requires a MoveForward component on the same object.
		motor = GetComponent<MoveForward>();
	}

	// Update is called once per frame
	public void Update () {
		// Get the input vector from keyboard or analog stick
		Vector3 directionVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		
		// Zero input skips normalization, which would otherwise divide by zero.
		if (directionVector != Vector3.zero) {
			// Get the length of the directon vector and then normalize it
			// Dividing by the length is cheaper than normalizing when we already have the length anyway
			float directionLength = directionVector.magnitude;
			// A diagonal (1,0,1) has length 1.414 and clamps to 1, giving full speed. Half stick
			// 0.5 squares to 0.25.
			directionVector = directionVector / directionLength;
			
			// Make sure the length is no bigger than 1
			directionLength = Mathf.Min(1, directionLength);
			
			// Make the input vector more sensitive towards the extremes and less sensitive in the middle
			// This makes it easier to control slow speeds when using analog sticks
			directionLength = directionLength * directionLength;
			
			// Multiply the normalized direction vector by the modified length
			directionVector = directionVector * directionLength;
		}
		
		// Apply the direction to the motor
		motor.inputMoveDirection = transform.rotation * directionVector;
	}
}
