using System;
using UnityEngine;

/// <summary>
/// Cave in out script.
/// This scrip contains the behaviours of the collider blocks that occupy the entrance and exit of the cave by reading the current direction
/// the player is swimming and updagting the enter exit level accordingly.
/// </summary>
[Serializable]
public class CaveInOutScript : MonoBehaviour
{
	private EnterExitCave caveScript;	//contains the enterexit cave script that is on the parent
	private EnvironmentFlags env;		//contains the environment flags script on the player so we don't keep retrieving it
	private GameObject player;			//store the player so we don't have to keep retrieving it
	/// <summary>
	/// True forces full darkness while the player is inside; false forces full light.
	/// </summary>
	public bool caveSide;		//which side is this? true = entrance, false = exit
	
	public CaveInOutScript ()
	{
	}
	
	public void Start ()
	{
		caveScript = (EnterExitCave)transform.parent.GetComponent("EnterExitCave");
		player = GameObject.Find("Player");							//locate player
		env = (EnvironmentFlags)player.GetComponent("EnvironmentFlags");			//locate environment flags
	}
	
	/// <summary>
	/// This runs on every physics step while the player body stays inside. It pins darkness to 0 or
	/// 1 and clears transitioning, so the fade in EnterExitCave does not overwrite it.
	/// </summary>
	public void OnTriggerStay (Collider c)
	{
		player = GameObject.Find("Player");							//locate player again in case something weird happened
		env = (EnvironmentFlags)player.GetComponent("EnvironmentFlags");			//locate enviornment flags again in case something weird happened
		// Both the name "Body" and being under the Player object are required, so other colliders
		// named Body are ignored.
		if (c.name == "Body") {	//just in case multiple things enter this trigger, so isn't called for other bodies accideintally. ONly applies to player
			if (c.transform.IsChildOf(player.transform)) {	//if the collider has triggered something which is the true player body
				caveScript.transitioning = false;	//as we're not transitioning
				// While inBuffers is set, EnterExitCave.FixedUpdate returns early, so its trigger
				// handling and fade are paused.
				caveScript.inBuffers = true;		//set buffers to true to prevent the OnTriggerEnter method for blocks located at the entrance and exit to fire themselves accordingly dependying on where this is
				if (caveSide) {						//if we are on the entrance side
					caveScript.transPercent = 1;	//set transfer percentage fully dark
					env.inDark = 1;					//set dark percentage in environment flags
					env.environmentChanged = true;	//and state the environment did change
				}
				else {								//exit side
					caveScript.transPercent = 0;	//set dark percentage fully open
					env.inDark = 0;					//set dark percentage in environment flags
					env.environmentChanged = true;	//state environment did change
				}
			}
		}
	}
	
	public void OnTriggerExit (Collider c)
	{
		player = GameObject.Find("Player");					//locate player again in case something weird happened
		if (c.name == "Body") {	//just in case multiple things enter this trigger, so isn't called for other bodies accideintally. ONly applies to player
			if (c.transform.IsChildOf(player.transform)) {	//if the collider has triggered something which is the true player body
				// Clearing inBuffers hands control of the darkness back to EnterExitCave.
				caveScript.inBuffers = false;		//stop the second collider from running because we've left.
			}
		}
	}
}
