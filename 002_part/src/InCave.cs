/*
 * Marks the player as in or out of the dark when an object under Player enters or leaves this
 * trigger, setting EnvironmentFlags.inDark to 1 or 0 and raising environmentChanged so other code
 * can react to the switch.
 */
using UnityEngine;

[System.Serializable]
public class InCave : MonoBehaviour {

	private GameObject player;
	
	
	public void Start(){
		// "Player" is looked up again in each trigger, since a respawn replaces it.
		player = GameObject.Find("Player");
	}
	
	
	
	public void OnTriggerEnter (Collider other) {
		player = GameObject.Find("Player");
		Transform otherTransform = other.gameObject.transform;
		// IsChildOf also matches the Player transform itself.
		if ( otherTransform.IsChildOf(player.transform) ) {
			player.GetComponent<EnvironmentFlags>().inDark = 1;
			player.GetComponent<EnvironmentFlags>().environmentChanged = true;
		}
	}
	
	public void OnTriggerExit (Collider other) {
		player = GameObject.Find("Player");
		Transform otherTransform = other.gameObject.transform;
		if ( otherTransform.IsChildOf(player.transform) ) {
			player.GetComponent<EnvironmentFlags>().inDark = 0;
			player.GetComponent<EnvironmentFlags>().environmentChanged = true;
		}
	}
	
	
	
}
