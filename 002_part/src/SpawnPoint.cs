/*
 * Creates the player from playerObject at this point and names it "Player", the name other
 * components use to find it. It also halts the music through MusicControl.StopAll. KillPlayer
 * replaces the current player with a fresh one and resets tutorial counter 0.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SpawnPoint : MonoBehaviour
{
	public GameObject playerObject;
	private GameObject control;
	private object goals;
	private object gui;

	public SpawnPoint()
	{
	}

	public virtual void Start()
	{
		control = GameObject.Find("GameController");
		goals = control.GetComponent("GoalFlags");
		gui = control.GetComponent("PlayerGUI");
	}

	public virtual void SpawnPlayer()
	{
		GameObject player = (GameObject) UnityEngine.Object.Instantiate(playerObject, transform.position, transform.rotation);
		player.name = "Player";
		UnityRuntimeServices.Invoke(control.transform.FindChild("SoundControl").GetComponent("MusicControl"), "StopAll", new object[0], typeof(MonoBehaviour));
	}

	public virtual void KillPlayer()
	{
		GameObject player = GameObject.Find("Player");
		// Destroy is deferred to the end of the frame, so until then both the old and new objects
		// are named "Player" and a find by that name may return either.
		UnityEngine.Object.Destroy(player);
		SpawnPlayer();
		RuntimeServices.SetSlice(gui, "tutorials", new object[] {0, 0}); //Just reset tutorials to avoid confusion
	}

	public virtual void Main()
	{
	}
}
