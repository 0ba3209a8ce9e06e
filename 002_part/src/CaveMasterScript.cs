/*
 * Holds a numCaveVolumes setting; its Update does nothing.
 */
using UnityEngine;

[System.Serializable]
public class CaveMasterScript : MonoBehaviour {

	public int numCaveVolumes;
	
	
	public void Update () {
	}
}
