/*
 * Plays warning and death clips on the object's AudioSource, starting a clip only when nothing is
 * playing and more than two seconds of fixed time have passed.
 */
using UnityEngine;

[System.Serializable]
public class DefendSounds : MonoBehaviour
{
	private GameObject controller;
	public AudioClip hurtClip;
	public AudioClip warnClip;
	public AudioClip deathClip;
	
	public void Start()
	{
		controller = GameObject.Find("GameController");
	}
	
	public virtual void Warn()
	{
		audio.clip = warnClip;
		// Volume is set only here, so DeathCall plays at whatever volume was last set.
		audio.volume = .5f;
		PlayOneShot();
	}

	public virtual void DeathCall()
	{
		audio.clip = deathClip;
		PlayOneShot();
	}

	public virtual void PlayOneShot()
	{
		audio.loop = false;
		if(!audio.isPlaying && Time.fixedTime > 2) //no sounds in the first two seconds
			audio.Play();
	}
}
