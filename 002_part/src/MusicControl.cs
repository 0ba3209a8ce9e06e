/*
 * Drives one looping AudioSource on the child "Music", fading its volume by a fixed step each
 * frame in Update. PlayTrack starts a clip at volume 0 and fades it up. If a different clip is
 * already playing, it instead fades that clip out at half speed and queues the new one, which
 * Update starts once the volume reaches 0. StopTrack fades out and queues the clip of the player's
 * current music zone. StopAll halts at once and drops any queued clip.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MusicControl : MonoBehaviour
{
	public float fadeAmt;
	public float maxVolume;
	private bool doneFadingUp;
	private bool doneFadingDown;
	private float realFadeAmt;
	private AudioSource music;
	private object control;
	private object goals;
	private bool clipWaiting;
	private AudioClip waitingClip;

	public MusicControl()
	{
	}

	public virtual void Start()
	{
		control = GameObject.Find("GameController");
		goals = UnityRuntimeServices.Invoke(control, "GetComponent", new object[] {"GoalFlags"}, typeof(MonoBehaviour));
		music = (AudioSource) transform.FindChild("Music").GetComponent("AudioSource");
		music.loop = true;
		doneFadingUp = true;
		doneFadingDown = true;
		clipWaiting = false;
	}

	public virtual void Update()
	{
		// Fade-in takes precedence over fade-out, and steps are per frame, so fade time depends on
		// frame rate.
		if (!doneFadingUp)
		{ //Fading in
			music.volume += realFadeAmt;
			if (music.volume >= maxVolume)
			{
				music.volume = maxVolume;
				doneFadingUp = true;
			}
		}
		else if (!doneFadingDown)
		{ //Fading out
			music.volume -= realFadeAmt;
			if (music.volume <= 0)
			{ //Fully faded, start new track if waiting
				music.volume = 0;
				music.Stop();
				doneFadingDown = true;
				if (clipWaiting)
				{
					clipWaiting = false;
					// The source is stopped by now, so PlayTrack takes its second branch and fades
					// the queued clip in from 0.
					PlayTrack(waitingClip);
				}
			}
		}
	}

	public virtual void PlayTrack(AudioClip clip)
	{
		// The same clip already playing falls through to the second branch and restarts from
		// volume 0.
		if (music.isPlaying && music.clip != clip)
		{ //If already playing, fade into new track
			// Example: fadeAmt 0.02 fades out at 0.01 per frame, so a volume of 1 takes 100 frames
			// to reach 0.
			realFadeAmt = fadeAmt / 2f;
			doneFadingDown = false;
			clipWaiting = true;
			waitingClip = clip;
		}
		else
		{ //Otherwise, just play it
			realFadeAmt = fadeAmt;
			doneFadingUp = false;
			doneFadingDown = true;	// a fade-out under way, and the clip it queued, give way
			clipWaiting = false;
			music.clip = clip;
			music.volume = 0;
			music.Play();
		}
	}

	public virtual void StopTrack()
	{
		if (music.isPlaying)
		{
			doneFadingDown = false;
		}
		GameObject player = GameObject.Find("Player");
		Component eFlags = player.GetComponent("EnvironmentFlags");
		// doneFadingDown is only cleared when something is playing. If nothing is, the clip queued
		// here waits for a later fade-out to finish.
		if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(eFlags, "inMusicZone"), null))
		{
			clipWaiting = true;
			waitingClip = (AudioClip) RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(player.GetComponent("EnvironmentFlags"), "inMusicZone"), typeof(AudioClip));
		}
	}

	public virtual void StopAll()
	{
		music.Stop();
		doneFadingDown = true;
		doneFadingUp = true;
		clipWaiting = false;
	}

	public virtual void Main()
	{
	}
}
