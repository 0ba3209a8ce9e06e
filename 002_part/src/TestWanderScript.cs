/*
 * Each frame calls Wander on this object's WanderAI component, which is looked up and invoked by
 * name.
 */
using UnityEngine;

[System.Serializable]
public class TestWanderScript : MonoBehaviour {
	
	public virtual void Update () {
		UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent("WanderAI"), "Wander", new object[] {}, typeof(MonoBehaviour));
	}
	
	public virtual void Main () {
	}
	
}
