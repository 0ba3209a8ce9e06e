/*
 * Trigger that, the first time a Ribbonfish clone or one of its direct children enters it, bumps
 * PlayerGUI tutorial counter 6; firstTime then blocks any later entry.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TutorialScript : MonoBehaviour
{
	private object PGUI;
	private bool firstTime;

	public TutorialScript()
	{
	}

	public virtual void Start()
	{
		PGUI = GameObject.Find("GameController").GetComponent("PlayerGUI");
		firstTime = true;
	}

	public virtual void OnTriggerEnter(Collider c)
	{		
		if (firstTime)
		{
			if (c.name == "Ribbonfish(Clone)" || c.transform.parent && c.transform.parent.name == "Ribbonfish(Clone)")
			{
				RuntimeServices.SetSlice(PGUI, "tutorials", new object[] {6, RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(PGUI, "tutorials", new object[] {6}), 1)});
				firstTime = false;
			}
		}
	}

	public virtual void Main()
	{
	}
}
