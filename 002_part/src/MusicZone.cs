using UnityEngine;

[System.Serializable]
public class MusicZone : MonoBehaviour
{
	
	/*
	 *Music zone script 
	 * Plays a specific song on track to play when
	 * a character with the name from charToActivate collides
	 * with the collider attached to this object
	 * 
	 * Start function is called, finding the necessary GameObjects
	 */
	
	public string charToActivate;
	
	public AudioClip trackToPlay;
	
	public AudioClip happyTrack;
	public AudioClip scaryTrack;
	
	
	
	// Use this for initialization
	public void  Start (){
	
	
		// Start runs before any trigger callback uses music, so "GameController" with a
		// "SoundControl" child must exist in the scene when this zone starts.
		control = GameObject.Find("GameController");
		music = (MusicControl)control.transform.FindChild("SoundControl").gameObject.GetComponent("MusicControl");
	
		//set the default to happy/scary music depending on the song assigned in the inspector
		if(happyTrack == null){ happyTrack = trackToPlay; }
		// Either clip left empty in the inspector falls back to trackToPlay, so Happy() and
		// Scary() never swap in a null track when a fallback is set.
		if(scaryTrack == null){ scaryTrack = trackToPlay; }
	
	}
	
	
	
	/*
	 * OnTriggerEnter
	 * This function outputs the objet that has just entered the collider
	 */
	 
	public void OnTriggerEnter(Collider c) {
		
		if (debugLog == true) {
			Debug.Log("Music Zone Collide: " + c);
		}
 
		//if the character that just entered the trigger has the name from charToActivate play the current song
		if (c.name == "Body" && c.transform.parent
			&& c.transform.parent.gameObject.name == charToActivate){
			// A null track is only logged; the flag and the music stay unchanged.
			if(trackToPlay == null){ Debug.Log("Error: Music zone called with null music track"); }
			else{
				
				((EnvironmentFlags)c.transform.parent.parent.GetComponent("EnvironmentFlags")).inMusicZone = trackToPlay;
				// The player's EnvironmentFlags is assumed to sit two levels above "Body", on the
				// grandparent.
				music.PlayTrack( trackToPlay ); //current track to play changes when in a territory
				if (debugLog == true)
					Debug.Log(c.transform.parent.gameObject + " entered music zone");
			}
		}
	}
	
	
	/// <summary>
	/// Fires every physics step while the player is inside; once the player's current form stops
	/// matching charToActivate while this zone's track is the player's, the flag is cleared and the
	/// music stops, even without leaving the trigger.
	/// </summary>
	public void OnTriggerStay(Collider c){
		
		//if we've been transformed out of our favorite character, stop playing music. If we are still our favorite, keep playing it.
		if (c.name == "Body" && c.transform.IsChildOf(GameObject.Find("Player").transform) 
			&& c.transform.parent.gameObject.name != charToActivate
			&& ((EnvironmentFlags)c.transform.parent.parent.GetComponent("EnvironmentFlags")).inMusicZone == trackToPlay){
				
			((EnvironmentFlags)c.transform.parent.parent.GetComponent("EnvironmentFlags")).inMusicZone = null;
			music.StopTrack();
			if (debugLog == true)
				Debug.Log(c.transform.parent.parent.gameObject + " left music zone by transforming");
			
		}
		
	}

	/*
	 * OnTriggerExit
	 * This function outputs the object that has just left the collider
	 */
	
	public void OnTriggerExit(Collider c){
		
		if (debugLog == true) {
			Debug.Log("Music Zone End Collide: " + c);
		}
		
		//same deal as enter. If the character leaving the trigger has the name from charToActivate, 
		//stop playing music.
		if (c.name == "Body" && c.transform.parent
			&& c.transform.parent.gameObject.name == charToActivate){
				
			((EnvironmentFlags)c.transform.parent.parent.GetComponent("EnvironmentFlags")).inMusicZone = null;
			music.StopTrack();
			if (debugLog == true)
				Debug.Log(c.transform.parent.parent.gameObject + " left music zone");
		}
			
	}
	
	/// <summary>
	/// Swaps the track for later entries. Music that is already playing is only stopped when the
	/// player's recorded track differs, and it is not restarted here.
	/// </summary>
	public void Happy(){
		trackToPlay = happyTrack;
		EnvironmentFlags environmentDetector = (EnvironmentFlags)GameObject.Find("Player").GetComponent( "EnvironmentFlags" );
		if( environmentDetector.inMusicZone != null && environmentDetector.inMusicZone != happyTrack ){
			environmentDetector.inMusicZone = trackToPlay;
			music.StopTrack();
		}
	}
	
	/// <summary>
	/// Mirror of Happy() for the scary clip.
	/// </summary>
	public void Scary(){
		trackToPlay = scaryTrack;
		EnvironmentFlags environmentDetector = (EnvironmentFlags)GameObject.Find("Player").GetComponent( "EnvironmentFlags" );
		if( environmentDetector.inMusicZone != null && environmentDetector.inMusicZone != scaryTrack ){
			environmentDetector.inMusicZone = trackToPlay;
			music.StopTrack();
		}
	}
	
	private GameObject control;
	private MusicControl music;
	private object creatureCollide;
	public bool debugLog = false;
	
}
