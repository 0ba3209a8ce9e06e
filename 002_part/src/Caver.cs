/*
 * Holds an inspector-set base object and distance; Update and Main do nothing.
 */
using UnityEngine;

[System.Serializable]
public class Caver : MonoBehaviour {
	
	public GameObject basePoint;
	public float preyDist;
	
	public virtual void Update () {
	}
	
	public virtual void Main () {
	}
	
}
