using UnityEngine;

[System.Serializable]
public class Underwater : MonoBehaviour {

	/* In order to make fog work in the game, we had to remove the Fog Controller script as it was trumping fog set in the
	 * Unity editor; due to this, the background colors were not changin when the player went underwater, so this
	 * script was created to inform the camera when the player entered the waterfall region (and thus, underwater;
	 * the EnvironmentFlags script helped set what fog type would be used).
	 */
	 
	 public void OnTriggerEnter(Collider other){
		
		GameObject player = GameObject.Find("Player");
		EnvironmentFlags pFlag = (EnvironmentFlags)player.GetComponent("EnvironmentFlags");
		
		// IsChildOf is also true for the player itself, so the player's own collider or any of its
		// descendants triggers this.
		if(other.transform.IsChildOf(player.transform)){
			
			
			pFlag.underwater = true;
			// environmentChanged tells the fog reader that a change is pending. This script only
			// ever sets it and never clears it.
			pFlag.environmentChanged = true;
			
		}
		
		
	 }
	 
	 public void OnTriggerExit(Collider other){
		
		GameObject player = GameObject.Find("Player");
		EnvironmentFlags pFlag = (EnvironmentFlags)player.GetComponent("EnvironmentFlags");
		
		if(other.transform.IsChildOf(player.transform)){
			
			pFlag.underwater = false;
			pFlag.environmentChanged = true;
		}
		
		
	 }
}
