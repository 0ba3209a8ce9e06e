/*
 * Swaps the player's creature model. Start finds the GameController's GoalFlags and music
 * components and spawns the creature stored in currentCreature. Update reads the switch buttons
 * and picks the next or previous creature, wrapping at the number of unlocked creatures.
 * changeToCharacter spawns the prefab from Characters and places it at the old model's pose under
 * the "Player" object. It then removes the old model, stops the music and tells the environment
 * and texture components about the change. goals and music are set only in Start, so Update and
 * changeToCharacter depend on Start having run first.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ChangeCharacter : MonoBehaviour
{
	/// <summary>
	/// Indexed by creature number, so index 0 is the defending creature that gets the rotation fix
	/// below; a number outside the array throws in changeToCharacter.
	/// </summary>
	public GameObject[] Characters;
	private object control;
	private object goals;
	private object music;
	private bool firstChange;

	public ChangeCharacter()
	{
	}

	public virtual void Start()
	{
		control = GameObject.Find("GameController");
		goals = UnityRuntimeServices.Invoke(control, "GetComponent", new object[] {"GoalFlags"}, typeof(MonoBehaviour));
		// Must be resolved before the next line, because changeToCharacter calls StopTrack on
		// music for each old child it removes.
		music = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(RuntimeServices.Invoke(UnityRuntimeServices.GetProperty(control, "transform"), "FindChild", new object[] {"SoundControl"}), "gameObject"), "GetComponent", new object[] {"MusicControl"}, typeof(MonoBehaviour));
		changeToCharacter(RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(goals, "currentCreature")));
		firstChange = true;
	}

	public virtual void Update()
	{
		object curr = UnityRuntimeServices.GetProperty(goals, "currentCreature");
		object newNum = null;
		bool valid = false;
		int unlocked = 0;
		//Count the number that are unlocked
		for (int i = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(goals, "creaturesUnlocked"), "Length"))); i++)
		{
			// Only the count of true entries is used, so switching can reach creatures 0 to
			// unlocked-1 only, whichever slots are actually true.
			if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(goals, "creaturesUnlocked", new object[] {i}), true))
			{
				unlocked++;
			}
		}
		
		if (Input.GetButtonDown("switchForward"))
		{
			// Example: curr 2 with 3 unlocked gives (2+1)%3 = 0. With 1 unlocked the result equals
			// the current creature, so valid stays false and nothing changes.
			newNum = RuntimeServices.InvokeBinaryOperator("op_Modulus", RuntimeServices.InvokeBinaryOperator("op_Addition", curr, 1), unlocked);
			
			if (!RuntimeServices.EqualityOperator(newNum, UnityRuntimeServices.GetProperty(goals, "currentCreature")))
			{
				valid = true;
			}
		}
		else if (Input.GetButtonDown("switchBack"))
		{
			// Adding unlocked before the modulus keeps the result non-negative: curr 0 with 3
			// unlocked gives (0-1+3)%3 = 2.
			newNum = RuntimeServices.InvokeBinaryOperator("op_Modulus", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Subtraction", curr, 1), unlocked), unlocked);

			
			if (!RuntimeServices.EqualityOperator(newNum, UnityRuntimeServices.GetProperty(goals, "currentCreature")))
			{
				valid = true;
			}
		}
		
		if (valid)
		{
			changeToCharacter(RuntimeServices.UnboxInt32(newNum));
			// Switching to creature 1 bumps PlayerGUI tutorial counter 5 and creature 2 bumps
			// counter 9; switching to creature 0 touches no counter.
			if (RuntimeServices.EqualityOperator(newNum, 1))
			{
				RuntimeServices.SetSlice(RuntimeServices.Invoke(control, "GetComponent", new object[] {"PlayerGUI"}), "tutorials", new object[] {5, RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(RuntimeServices.Invoke(control, "GetComponent", new object[] {"PlayerGUI"}), "tutorials", new object[] {5}), 1)});
			}
			else if (RuntimeServices.EqualityOperator(newNum, 2))
			{
				RuntimeServices.SetSlice(RuntimeServices.Invoke(control, "GetComponent", new object[] {"PlayerGUI"}), "tutorials", new object[] {9, RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(RuntimeServices.Invoke(control, "GetComponent", new object[] {"PlayerGUI"}), "tutorials", new object[] {9}), 1)});
			}
		}
	}

	/// <summary>
	/// Re-spawns whatever creature GoalFlags currently holds; ChangeNow calls this overload every
	/// frame.
	/// </summary>
	public virtual void changeToCharacter()
	{
		changeToCharacter(RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(goals, "currentCreature")));
	}

	public virtual void changeToCharacter(int newCharNum)
	{
		GameObject player = GameObject.Find("Player");
		Transform oldTransform = player.transform;
		GameObject newChar = null;
		Vector3 loc = default(Vector3);
		Quaternion rot = default(Quaternion);
		GameObject newCharPref = Characters[newCharNum];
		// Spawned at this object's pose and unparented for now, so it is not among the Player
		// children enumerated below; its final pose is set after the loop.
		newChar = (GameObject) UnityEngine.Object.Instantiate(newCharPref, transform.position, transform.rotation);
		RuntimeServices.SetProperty(goals, "currentCreature", newCharNum);
		
		//Destroy the children one by one, getting their location and rotation
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(oldTransform);
		// Destroy takes effect at the end of the frame, so removing children while enumerating
		// them works. loc and rot end up as the last child's pose, or stay at their default values
		// if Player has no children.
		while (enumerator.MoveNext())
		{
			object local = enumerator.Current;
			if (!(local is Transform))
			{
				local = RuntimeServices.Coerce(local, typeof(Transform));
			}
			Transform piece = (Transform) local;
			loc = piece.position;
			UnityRuntimeServices.Update(enumerator, piece);
			rot = piece.rotation;
			UnityRuntimeServices.Update(enumerator, piece);
			UnityEngine.Object.Destroy(piece.gameObject);
			UnityRuntimeServices.Update(enumerator, piece);
			
			GameObject eyes = GameObject.Find("Eyes");
			if (eyes && eyes.transform.parent == null)
			{ //Destroy the supposed-to-be-permanent
				UnityEngine.Object.Destroy(eyes); //Eyes game object if made because of bug
			}
			
			// Called once per removed child, not once per switch.
			UnityRuntimeServices.Invoke(music, "StopTrack", new object[0], typeof(MonoBehaviour));
		}
		
		//Put in the new character
		newChar.transform.parent = player.transform;
		newChar.transform.position = loc;
		newChar.transform.rotation = rot;
		
		//Fix weird rotation on the defending character
		if (newCharNum == 0)
		{
			// Zeroes the raw quaternion x and z components (not Euler angles), keeping y and w
			// from the copied pose.
			int rotFix = 0;
			Quaternion rotTemp = newChar.transform.rotation;
			int rotFix2;
			Quaternion rotTemp2;
			float o;
			rotTemp.x = o = rotFix;
			Quaternion r1;
			newChar.transform.rotation = r1 = rotTemp;
			rotFix2 = 0;
			rotTemp2 = newChar.transform.rotation;
			float r2;
			rotTemp2.z = r2 = rotFix2;
			Quaternion r3;
			newChar.transform.rotation = r3 = rotTemp2;
		}
		
		//Let texture detection update
		RuntimeServices.SetProperty(player.GetComponent("EnvironmentFlags"), "environmentChanged", true);
		// Passes the prefab's name, not the "(Clone)" instance name, to
		// TextureChange.changeEnvironment.
		UnityRuntimeServices.Invoke(RuntimeServices.Invoke(control, "GetComponent", new object[] {"TextureChange"}), "changeEnvironment", new object[] {newCharPref.name}, typeof(MonoBehaviour));
	}

	public virtual void Main()
	{
	}
}
