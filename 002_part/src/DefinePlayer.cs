/*
 * Holds inspector references to player, eyes camera and body; Update is empty.
 */
using UnityEngine;

[System.Serializable]
public class DefinePlayer : MonoBehaviour {
	
	public GameObject Player;
	public Camera Eyes;
	public GameObject Body;
	
	public void Update () 
	{
	}
}
