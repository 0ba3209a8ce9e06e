/*
 * Plays one-shot interface sounds through the AudioSource on the child named GUI SFX. Start must
 * run before any play call, and each call replaces the clip, which cuts off whatever was playing.
 */
using UnityEngine;

[System.Serializable]
public class SFXController : MonoBehaviour {
	
	public AudioClip goalComplete;
	public AudioClip charComplete;
	private AudioSource SFXPlayer;
	public virtual void Start () {
		SFXPlayer = ((AudioSource)(transform.FindChild("GUI SFX").GetComponent("AudioSource")));
	}
	
	public virtual void PlayClip (AudioClip c) {
		SFXPlayer.clip = c;
		SFXPlayer.loop = false;
		SFXPlayer.Play();
	}
	
	public virtual void PlayGoalComplete () {
		PlayClip(goalComplete);
	}
	
	public virtual void PlayCharComplete () {
		PlayClip(charComplete);
	}
	
	public virtual void Main () {
	}
	
}
