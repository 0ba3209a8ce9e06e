/*
 * Handles the player biting prey and being hurt by prey that defends. Collision callbacks track
 * whether a "Pather" or "PatherS" is touched and add this player to that prey's numPredators once
 * per contact. A prey that is defending deals spike damage on every physics step of contact.
 * Otherwise a bite damages it, plays the eat sound and reports ribbonfish goal 0. Update plays the
 * miss sound when the player bites with nothing touched.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TerrPreyCollide : MonoBehaviour
{
	public int damageFromSpikes;
	public int damageToPather;
	public AudioClip eatPreySound;
	public AudioClip noPreySound;
	public AudioClip takeDamageSound;
	private object control;
	private object goals;
	private object colliding;
	private AudioSource aud;
	private object target;

	public TerrPreyCollide()
	{
	}

	public virtual void Start()
	{
		control = GameObject.Find("GameController");
		goals = UnityRuntimeServices.Invoke(control, "GetComponent", new object[] {"GoalFlags"}, typeof(MonoBehaviour));
		aud = (AudioSource) GetComponent("AudioSource");
		colliding = false;
	}

	public virtual void Update()
	{
		// The check on isPlaying keeps a miss sound from cutting off a sound that is already
		// playing.
		if (!RuntimeServices.ToBool(colliding) && Input.GetButtonDown("bite") && !aud.isPlaying)
		{ //Nothing to eat
			aud.clip = noPreySound;
			aud.loop = false;
			aud.Play();
		}
	}

	public virtual void OnCollisionStay(Collision c)
	{
		GameObject prey = c.gameObject;
		if (prey.name == "Pather" || prey.name == "PatherS")
		{
			colliding = true;
			Component healthAndDef = prey.GetComponent("HealthAndDefense");
			// Counted once per contact: OnCollisionExit subtracts 1 and forgets the target.
			if (!RuntimeServices.EqualityOperator(target, prey))
			{
				RuntimeServices.SetProperty(healthAndDef, "numPredators", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(healthAndDef, "numPredators"), 1));
			}
			target = prey;
			
			// Spike damage is dealt on every physics step of contact, without any bite input.
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(healthAndDef, "defending")))
			{ //If prey can defend, take damage
				UnityRuntimeServices.Invoke(GetComponent("HealthAndDefense"), "dealDamage", new object[] {damageFromSpikes}, typeof(MonoBehaviour));
			}
			else if (Input.GetButtonDown("bite"))
			{ //If prey cannot defend and player is biting, bite 'em!
				// GoalFlags ignores the goal report sent after this damage unless creature 1 is
				// the current one.
				UnityRuntimeServices.Invoke(healthAndDef, "dealDamage", new object[] {damageToPather}, typeof(MonoBehaviour));
				// The eat sound may replace a miss sound but does not restart an eat sound that is
				// still playing.
				if (!aud.isPlaying || aud.clip == noPreySound)
				{
					aud.clip = eatPreySound;
					aud.loop = false;
					aud.Play();
				}
				
				//Ribbonfish Goal 0: Bite something.
				UnityRuntimeServices.Invoke(goals, "CompleteGoal", new object[] {1, 0}, typeof(MonoBehaviour));
			}
		}
		else
		{
			// Contact with any other object in the same step also clears the flag, so it reflects
			// the last collision reported.
			colliding = false;
		}
	}

	public virtual void OnCollisionExit(Collision c)
	{
		colliding = false;
		GameObject prey = c.gameObject;
		// Only the remembered prey is decremented, so one prey at a time is counted.
		if (RuntimeServices.EqualityOperator(target, prey))
		{
			Component y = prey.GetComponent("HealthAndDefense");
			RuntimeServices.SetProperty(y, "numPredators", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(y, "numPredators"), 1));
			target = null;
		}
	}

	public virtual void Main()
	{
	}
}
