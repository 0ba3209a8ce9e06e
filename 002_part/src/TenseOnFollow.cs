using UnityEngine;

[System.Serializable]
public class TenseOnFollow : MonoBehaviour {

	public AudioClip chaseMusic;
	
	private MusicControl music;
	private HealthAndDefense HaD;
	private int currVal;
	private int lastVal;
	private bool changed;
		
	// Use this for initialization
	public void Start () {
		music = GameObject.Find("GameController").transform.FindChild("SoundControl").GetComponent<MusicControl>();
		HaD = this.GetComponent<HealthAndDefense>();
		currVal = HaD.numPredators;
		lastVal = HaD.numPredators;
		changed = false;
	}
	
	// once every frame
	// check to see if the number of predators following us has changed
	public void Update () {
		currVal = HaD.numPredators;
		
		if (currVal != lastVal) {
			// if we don't have any predators following us now, stop the track
			if (currVal == 0) {
				music.StopTrack();
				lastVal = currVal;
			}
			
			// otherwise if we weren't being chased but we are now, start the track
			else if ((lastVal == 0) && (currVal > 0)) {
				
				if (chaseMusic == null) {
					// lastVal stays unchanged here, so this check and its log repeat every frame
					// until the count changes.
					Debug.Log("Error: trying to play nonexistant chase music on " + this.gameObject);
				}
				else {
					music.PlayTrack(chaseMusic);
					lastVal = currVal;
				}
			}
			
			// if neither has changed but we still have predators
			else if ((lastVal > 0) && (currVal > 0)) {
				lastVal = currVal;

			}
		}
		
	} //close Update

} //close TenseOnFollow
