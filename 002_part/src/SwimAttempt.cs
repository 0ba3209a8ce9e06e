/*
 * Mouse-look free movement: accumulates mouse deltas into yaw and pitch, clamping pitch to ±90
 * degrees, and each frame moves along the facing and right axes by moveSpeed scaled by the
 * Vertical and Horizontal axes.
 */
using UnityEngine;

[System.Serializable]
public class SwimAttempt : MonoBehaviour {
	
	public float lookSpeed;
	public float moveSpeed = 2;
	public float rotationX = 0.0f;
	public float rotationY = 0.0f;
	
	public SwimAttempt() {
		lookSpeed = 15;
		moveSpeed = 2;
	}
	
	public void Update() {
		rotationX = rotationX+Input.GetAxis("Mouse X")*lookSpeed;
		rotationY = rotationY+Input.GetAxis("Mouse Y")*lookSpeed;
		rotationY = Mathf.Clamp(rotationY,-90,90);
		
		transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
		transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);
		
		transform.position = transform.position + (transform.forward*moveSpeed*Input.GetAxis("Vertical"));
		transform.position = transform.position + (transform.right*moveSpeed*Input.GetAxis("Horizontal"));
		
	}
}
