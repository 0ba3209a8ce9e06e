using System;
using UnityEngine;

/// <summary>
/// Environment flags.
/// This script holds the flags about the current environment the player is in.
/// </summary>
[Serializable]
public class EnvironmentFlags : MonoBehaviour
{
	/// <summary>
	/// 0 is fully open and 1 is fully dark, as set by the cave scripts, which also set
	/// environmentChanged with every write.
	/// </summary>
	public float inDark;					//how dark is the current environment player is in?
	public bool underwater;					//is the player underwater or on the surface?
	public bool environmentChanged;			//was there a transition and all background sounds and visuals need to be altered?
	public AudioClip inMusicZone;			//what sounds are associated with the current environment
	
	public void Update ()
	{
	}
}
