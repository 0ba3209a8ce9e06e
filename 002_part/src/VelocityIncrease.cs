using System;
using UnityEngine;

/// <summary>
/// Velocity increase.
/// This script governs the rushing environment effects for fast moving.
/// </summary>
[Serializable]
public class VelocityIncrease : MonoBehaviour
{
	public Camera Eyes;			//player eye pieces
	public float glowIntensity;	//how intense to make the glow option in the player's eye pieces image effects script
	public float blurIntensity;	//how intense is the motion blur as well
	public AudioClip rushingSound;	//sound clip to be used for the rushing sound the player hears when swimming fast.
	private AudioSource aud;		//holds the audio source in the eye
	
	public VelocityIncrease ()
	{
	}
	
	public void Start ()
	{
		aud = (AudioSource)transform.FindChild("RushingSound").GetComponent("AudioSource"); //store the audio source
		aud.clip = rushingSound;							//set the clip to the passed in sound file
		aud.loop = true;									//set the sound to loop
		// The sound starts silent and is only heard once FixedUpdate raises the volume.
		aud.volume = 0;										//set volume to 0 because it's by default 1 and by default we're on surface
		aud.Play();											//play the audio source
	}
	
	/// <summary>
	/// Blur and glow scale with ratio on every step, while the edge effect and the sound use the
	/// 0.3 cutoff. For example, ratio 0.5 with blurIntensity 0.4 gives a blurAmount of 0.6.
	/// </summary>
	public void FixedUpdate ()
	{
		var velocity = rigidbody.velocity.magnitude;													//store player velocity
		var forwardSpeed = ((MoveForward)gameObject.GetComponent("MoveForward")).speed;				//the speed the player is currently moving forward at.
		var ratio = velocity / forwardSpeed;											//store the ratio for better readibility
		
		// Above the cutoff, the effects grow with the excess. For example, ratio 0.8 sets both
		// edgesOnly and volume to 0.5.
		if (ratio > 0.3f) {			//if the speed is higher than the cutoff point
			((EdgeDetectEffectNormals)Eyes.GetComponent("EdgeDetectEffectNormals")).edgesOnly = ratio - 0.3f;	//set the normals image effect last parameter accordingly
			aud.volume = ratio - 0.3f;																			//set the rushing sound accordingly
		}
		else {						//if the speed is less than the cut off point
			((EdgeDetectEffectNormals)Eyes.GetComponent("EdgeDetectEffectNormals")).edgesOnly = 0;				//set the normals image effect back to off
			aud.volume = 0;																						//set the sound source back to off
		}
		((MotionBlur)Eyes.GetComponent("MotionBlur")).blurAmount = 0.8f - ratio * blurIntensity;		//set the motion blur accordingly
		((GlowEffect)Eyes.GetComponent("GlowEffect")).glowIntensity = ratio * glowIntensity;			//set the glow intensity accordingly
	}
}
