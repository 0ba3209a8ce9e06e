/*
 * Logs whether a radius-1 sphere cast from (0,5,0) hits within 1 unit.
 */
using UnityEngine;

[System.Serializable]
public class SphereCastTest : MonoBehaviour {
	public void Awake() {
		RaycastHit hit;
		Debug.Log(Physics.SphereCast(new Vector3(0, 5, 0), 1, Vector3.forward, out hit, 1));
	}
}
