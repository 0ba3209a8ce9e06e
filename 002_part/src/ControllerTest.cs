/*
 * Logs controller input each frame for checking the input mapping: a line for each listed button
 * pressed this frame, then, unless buttonsOnly is set, the move, look and trigger axis values that
 * pass the threshold.
 */
using UnityEngine;

[System.Serializable]
public class ControllerTest : MonoBehaviour {
	
	public bool constantAxis;
	public bool buttonsOnly;
	public bool showMoveAxis;
	public bool showLookAxis;
	public bool showTrigAxis;
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
		// Axis magnitudes at or below 0.3 are treated as resting noise and not logged.
		const float axisThreshold = 0.3F;
		if (Input.GetButtonDown("bite")) {
			Debug.Log("Bite/A Pressed");
		}
		if (Input.GetButtonDown("jump")) {
			Debug.Log("Jump/B Pressed");
		}
		if (Input.GetButtonDown("switchForward")) {
			Debug.Log("Switch Up/Y Pressed");
		}
		if (Input.GetButtonDown("switchBack")) {
			Debug.Log("Switch Down/X Pressed");
		}
		if (Input.GetButtonDown("pause")) {
			Debug.Log("Pause/Start Pressed");
		}
		if (Input.GetButtonDown("escape")) {
			Debug.Log("Escape/Back Pressed");
		}
		if (Input.GetButtonDown("specialLeft")) {
			Debug.Log("Special L/LB Pressed");
		}
		if (Input.GetButtonDown("specialRight")) {
			Debug.Log("Special R/RB Pressed");
		}
		if (!buttonsOnly) {
			// With constantAxis on, the threshold is 0, so any nonzero horizontal value logs on
			// every frame it is held.
			float threshold = (constantAxis ? 0F : axisThreshold);
			if (showMoveAxis) {
				if (Mathf.Abs(Input.GetAxis("moveX")) > threshold || Mathf.Abs(Input.GetAxis("moveY")) != 0) {
					Debug.Log((((("Move Axis, Horiz: " + Input.GetAxis("moveX")) + ", Vert: ")) + Input.GetAxis("moveY")));
				}
			}
			if (showLookAxis) {
				if (Mathf.Abs(Input.GetAxis("lookX")) > threshold || Mathf.Abs(Input.GetAxis("lookY")) != 0) {
					Debug.Log((((("Look Axis, Horiz: " + Input.GetAxis("lookX")) + ", Vert: ")) + Input.GetAxis("lookY")));
				}
			}
			if (showTrigAxis) {
				// Logs when the trigger magnitude exceeds the threshold; with the default 0.3, a
				// reading of -0.2 is ignored and 0.5 is logged.
				if (!(Mathf.Abs(Input.GetAxis("triggers")) <= threshold)) {
					Debug.Log(("Trigger Axis: " + Input.GetAxis("triggers")));
				}
			}
		}
	}
	
	public virtual void Main () {
	}
	
}
