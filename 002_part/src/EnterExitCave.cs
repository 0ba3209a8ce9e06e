using System;
using UnityEngine;

/// <summary>
/// Enter exit cave.
/// This cave handles the enter exit cave transitions in the zone of the same name.
/// </summary>
[Serializable]
public class EnterExitCave : MonoBehaviour
{
	public GameObject exitBlock;	//gameobject of exit buffer
	public GameObject entranceBlock;//gameobject of entrance buffer
	public bool inBuffers;			//whether we're in buffers or not
	private GameObject player;		//holds the player object so we don't have to keep retrieving it
	private EnvironmentFlags env;	//holds the environmensFlags script so we don't have to keep retrieving it
	/// <summary>
	/// While true, FixedUpdate sets the darkness from the camera's distance to the exit on every
	/// step.
	/// </summary>
	internal bool transitioning;	//whether we aren't in buffers and we aren't at the entrance/exit of the cave
	/// <summary>
	/// This is measured once in Start, so it assumes the blocks stay where they began.
	/// </summary>
	private float maxDist;		//hold the maximum distance of the world from the entrance to the exit so we can easily calculate the percentage we are along.
	internal float transPercent;	//holds percentage of darkness the environment is for the player.
	
	private Vector3 gizmoMe;			//only for debugging, not needed if showGizmos is false
	private Vector3 gizmoExit;			//only for debugging, not needed if showGizmos is false
	private Vector3 gizmoEntrance;		//only for debugging, not needed if showGizmos is false
	public bool showGizmos;				//only for debugging, used in the OnDrawGizmos script
	
	public EnterExitCave ()
	{
		gizmoMe = new Vector3(1419.8f, -3.5f, 258.3f);
	}
	
	public void Start ()
	{
		transitioning = false;									//not transitioning on start
		inBuffers = false;										//not in buffers on start
		player = GameObject.Find("Player");						//locate player
		maxDist = Vector3.Distance(exitBlock.transform.position, entranceBlock.transform.position); //store maximum distance
		env = (EnvironmentFlags)player.GetComponent("EnvironmentFlags");			//locate environmentFlags script
		gizmoMe = player.transform.GetChild(0).position; //store position for gizmo use. set from the perspective of the main camera
		gizmoExit = exitBlock.transform.position;				//store transform positions for gizmo use.
		gizmoEntrance = entranceBlock.transform.position;		//store transform position for gizmo use
	}
	
	public void FixedUpdate ()
	{
		if (player == null) {	//if player is null, for some reason
			player = GameObject.Find("Player");						    //locate it
			env = (EnvironmentFlags)player.GetComponent("EnvironmentFlags");			//locate the environment flags
		}
		// CaveInOutScript sets inBuffers while the player is inside an entrance or exit block, and
		// that block holds the darkness at 0 or 1 instead.
		if (inBuffers) return;	//if inside the buffers, this method is not to be used and is skipped.
		var playerPosition = player.transform.GetChild(0).position;									//locate the position of the main camera
		// This point shares the camera's x and z and sits at the blocks' mean height. The dot
		// product below is negative when the point lies between the blocks and positive when both
		// blocks lie to one side of it.
		var mid = new Vector3(playerPosition.x, (exitBlock.transform.position.y + entranceBlock.transform.position.y)/2, playerPosition.z);	//store positiono of the center of exit and entrance, relative to the current player position on the x and z axis
		var exitDir = exitBlock.transform.position - mid;												//store direction to the exit block from the center of the two blocks
		var enterDir = entranceBlock.transform.position - mid;											//store direction to the entrance block from the center of the two blocks
		// For example, blocks straight above and straight below this point give -1.
		var dotProduct = Vector3.Dot(exitDir.normalized, enterDir.normalized);							//Calculates the dot product (basically the cosine of the angle between two vectors)
		
		//the player has just left the exit buffer
		var exitTrigger = (CaveTrigger)exitBlock.GetComponent("CaveTrigger");
		// Each trigger flag is handled once and then cleared, so one buffer exit yields one
		// decision.
		if (exitTrigger.through) {
			if (!transitioning) {
				if (dotProduct > 0) {			//outside, beyond the exit
					transPercent = 0;
					transitioning = false;
					gizmoMe = mid;
				}
				else {							//between the blocks, start transitioning
					gizmoMe = mid;
					transitioning = true;
				}
			}
			else {
				// If a fade is already running and the point is still between the blocks, the fade
				// continues. Otherwise the fade ends and env receives the final value.
				if (dotProduct < 0) {			//still between the blocks
					transitioning = true;
					gizmoMe = mid;
				}
				else {							//left through the exit, fully open
					gizmoMe = mid;
					transPercent = 0;
					transitioning = false;
					env.inDark = transPercent;
					env.environmentChanged = true;
				}
			}
			exitTrigger.through = false;		//reset the trigger
		}
		
		//the player has just left the entrance buffer
		var entranceTrigger = (CaveTrigger)entranceBlock.GetComponent("CaveTrigger");
		if (entranceTrigger.through) {
			// This mirrors the exit case, using a darkness of 1 at the entrance.
			if (!transitioning) {
				if (dotProduct > 0) {			//outside, beyond the entrance
					transPercent = 1;
					transitioning = false;
					gizmoMe = mid;
				}
				else {							//between the blocks, start transitioning
					gizmoMe = mid;
					transitioning = true;
				}
			}
			else {
				if (dotProduct < 0) {			//still between the blocks
					gizmoMe = mid;
					transitioning = true;
				}
				else {							//left through the entrance, fully dark
					gizmoMe = mid;
					transPercent = 1;
					transitioning = false;
					env.inDark = transPercent;
					env.environmentChanged = true;
				}
			}
			entranceTrigger.through = false;	//reset the trigger
		}
		
		//while between the blocks, darkness follows the distance from the exit
		if (transitioning) {
			if (player == null) return;
			var distance = Vector3.Distance(player.transform.GetChild(0).transform.position, exitBlock.transform.position);
			// Darkness grows with distance from the exit. For example, 30 units from the exit with
			// a maxDist of 60 gives 0.5. The clamp keeps the value within 0 to 1 when the camera
			// is farther from the exit than the entrance is.
			transPercent = distance / maxDist;
			if (transPercent > 1) transPercent = 1;
			else if (transPercent < 0) transPercent = 0;
			env.inDark = transPercent;
			env.environmentChanged = true;
		}
	}	
	
	public void OnDrawGizmos ()
	{
		// While enabled, this logs three lines on every gizmo redraw.
		if (showGizmos) {
			Debug.Log("Me Position: " + gizmoMe);
			Debug.Log("Entrance Position: " + gizmoEntrance);
			Debug.Log("Exit Position: " + gizmoExit);
			Gizmos.DrawLine(gizmoMe, gizmoEntrance);
			Gizmos.DrawLine(gizmoMe, gizmoExit);
		}
	}
}
