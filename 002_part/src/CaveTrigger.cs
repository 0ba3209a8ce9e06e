using System;
using UnityEngine;

/// <summary>
/// Cave trigger.
/// This script is for each outside trigger (or buffer) to the entrance and exit triggers. It is controlled by the enterexitcave script
/// to figure out where we are transitioning to and from in the enterexit script.
/// </summary>
[Serializable]
public class CaveTrigger : MonoBehaviour
{
	/// <summary>
	/// This is set only here and cleared by EnterExitCave once it has read it, so each exit is
	/// acted on in a single physics step.
	/// </summary>
	public bool through;				//lets the other script know if you've gone through this trigger or not.
	private EnterExitCave caveScript;	//holds reference to enterexitcave script
	private GameObject player;			//holds reference to player for rapid access
	
	public CaveTrigger ()
	{
	}
	
	public void Start ()
	{
		caveScript = (EnterExitCave)transform.parent.GetComponent("EnterExitCave");	//gets reference to cave script on parent
	}
	
	/// <summary>
	/// This fires when the player body leaves in either direction. The parent decides the direction
	/// from the player's position.
	/// </summary>
	public void OnTriggerExit (Collider c)
	{
		player = GameObject.Find("Player");					//locates player
		if (c.name == "Body") {	    //just in case multiple things enter this trigger, so isn't called for other bodies accideintally. ONly applies to player
			if (c.transform.IsChildOf(player.transform)) {	//if the collider has triggered something which is the true player body
				through = true;						//tells enterexitcave script that we have just left this collider, lets the parent script figure out what to do from there.
			}
		}
	}
}
