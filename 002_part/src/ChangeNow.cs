/*
 * Each frame, asks the ChangeCharacter component on its parent to re-spawn the current creature
 * through the parameterless overload.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ChangeNow : MonoBehaviour
{
	public ChangeNow()
	{
	}

	public virtual void Update()
	{
		// Runs every frame while enabled, and each call spawns a new model and removes the old
		// one.
		UnityRuntimeServices.Invoke(transform.parent.gameObject.GetComponent("ChangeCharacter"), "changeToCharacter", new object[0], typeof(MonoBehaviour));
	}

	public virtual void Main()
	{
	}
}
