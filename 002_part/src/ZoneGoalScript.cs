/*
 * Trigger zone that reports goal goalNumber for the creature whose clone name is charToActivate.
 * It reports on entry, or on exit when goalOnExit is set. Start maps the name to the creature
 * index GoalFlags uses. Only a collider named "Body" whose parent carries that clone name counts.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ZoneGoalScript : MonoBehaviour
{
	public string charToActivate;
	public int goalNumber;
	public bool goalOnExit;
	private object control;
	private object charNum;

	public ZoneGoalScript()
	{
	}

	public virtual void Start()
	{
		control = GameObject.Find("GameController");
		if (charToActivate == "Defensive(Clone)")
		{
			charNum = 0;
		}
		else if (charToActivate == "Ribbonfish(Clone)")
		{
			charNum = 1;
		}
		else if (charToActivate == "CaveDweller(Clone)")
		{
			charNum = 2;
		}
		else
		{
			Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("ERROR: Trying to activate goal ", goalNumber), " of unknown char: "), charToActivate));
		}
	}

	public virtual void OnTriggerEnter(Collider c)
	{
		if (!goalOnExit && c.name == "Body" && c.transform.parent && c.transform.parent.name == charToActivate)
		{
			// GoalFlags ignores the report unless this creature is current and the goal is still
			// open, so entering again repeats nothing.
			UnityRuntimeServices.Invoke(RuntimeServices.Invoke(control, "GetComponent", new object[] {"GoalFlags"}), "CompleteGoal", new object[] {charNum, goalNumber}, typeof(MonoBehaviour));
		}
	}

	public virtual void OnTriggerExit(Collider c)
	{
		if (goalOnExit && c.name == "Body" && c.transform.parent && c.transform.parent.name == charToActivate)
		{
			UnityRuntimeServices.Invoke(RuntimeServices.Invoke(control, "GetComponent", new object[] {"GoalFlags"}), "CompleteGoal", new object[] {charNum, goalNumber}, typeof(MonoBehaviour));
		}
	}

	public virtual void Main()
	{
	}
}
