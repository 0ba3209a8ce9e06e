/*
 * Holds the player's goal progress and unlocked creatures, and is read by name from other
 * components on the GameController. Start builds three three-slot goal arrays, groups them in
 * goalArrays, unlocks only creature 0 and selects it. CompleteGoal marks one goal for the current
 * creature and plays the sound and GUI notices. When all of that creature's goals are done, it
 * unlocks the creature with the next index.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GoalFlags : MonoBehaviour
{
	public object goalArrays;
	public bool[] creatureGoalsDefensive;
	public bool[] creatureGoalsCave;
	public bool[] creatureGoalsRibbon;
	public bool[] creaturesUnlocked;
	public int currentCreature;
	private object SFX;
	private object PGUI;

	public GoalFlags()
	{
	}

	public virtual void Start()
	{
		SFX = transform.FindChild("SoundControl").GetComponent("SFXController");
		PGUI = GetComponent("PlayerGUI");
		creatureGoalsDefensive = (bool[]) new UnityScript.Lang.Array(new object[] {false, false, false}).ToBuiltin(typeof(bool));
		creatureGoalsRibbon = (bool[]) new UnityScript.Lang.Array(new object[] {false, false, false}).ToBuiltin(typeof(bool));
		creatureGoalsCave = (bool[]) new UnityScript.Lang.Array(new object[] {false, false, false}).ToBuiltin(typeof(bool));
		// Index order is 0 defensive, 1 ribbon, 2 cave, which matches the creature numbers used
		// elsewhere. The entries are the same bool[] objects as the fields, so writes through
		// goalArrays show in the fields.
		goalArrays = new UnityScript.Lang.Array(new object[] {creatureGoalsDefensive, creatureGoalsRibbon, creatureGoalsCave});
		creaturesUnlocked = (bool[]) new UnityScript.Lang.Array(new object[] {true, false, false}).ToBuiltin(typeof(bool));
		currentCreature = 0;
	}

	public virtual void Update()
	{
		// Holding the "u" button sets every unlocked flag, on every frame it is held.
		if (Input.GetButton("u"))
		{
			for (int i = 0; i < ((System.Array) creaturesUnlocked).Length; i++)
			{
				creaturesUnlocked[i] = true;
			}
		}
	}

	public virtual void CompleteGoal(int character, int goal)
	{
		// Goals count only for the creature being played; any other request is logged and ignored.
		if (character != currentCreature)
		{
			Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("ERROR: Trying to unlock goal ", goal), " on creature "), character), " when we are creature "), currentCreature));
		}
		else
		{
			object goalArray = RuntimeServices.GetSlice(this, "goalArrays", new object[] {character});
			// An already completed goal returns here, so its sounds, notice and unlock check run
			// once per goal.
			if (RuntimeServices.ToBool(RuntimeServices.GetSlice(goalArray, string.Empty, new object[] {goal})))
			{
				return;
			}
			RuntimeServices.SetSlice(goalArray, string.Empty, new object[] {goal, true});
			UnityRuntimeServices.Invoke(SFX, "PlayGoalComplete", new object[0], typeof(MonoBehaviour));
			UnityRuntimeServices.Invoke(PGUI, "PlayGoalComplete", new object[] {character, goal}, typeof(MonoBehaviour));
			
			bool allComplete = true;
			object b;
			System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(goalArray);
			while (enumerator.MoveNext())
			{
				b = enumerator.Current;
				if (RuntimeServices.EqualityOperator(b, false))
				{
					allComplete = false;
				}
			}
			
			if (allComplete)
			{ //If all of a character's goals are complete, unlock next character
				UnityRuntimeServices.Invoke(SFX, "PlayCharComplete", new object[0], typeof(MonoBehaviour));
				UnityRuntimeServices.Invoke(PGUI, "PlayCharComplete", new object[] {character}, typeof(MonoBehaviour));
				// Example with 3 creatures: finishing creature 1 unlocks creature 2, while
				// finishing creature 2 (the last index) unlocks nothing.
				if (currentCreature < ((System.Array) creaturesUnlocked).Length - 1)
				{
					creaturesUnlocked[currentCreature + 1] = true;
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
