using UnityEngine;

[System.Serializable]
public class HealthAndDefense : MonoBehaviour {

	public bool defending;
	public float totalHealth;
	public float maxHealth;
	public bool dead;
	
	public bool amPlayer;
	
	// male creature array
	public string[] rivalArr;
	public string[] preyArr;
	public string[] friendArr;
	public string[] predatorArr;
	
	public AudioClip takeDamageSound;
	
	private GameObject control;
	/// <summary>
	/// Holds the GoalFlags component looked up by its name.
	/// </summary>
	private Component goals;
	
	public int numPredators;
	
	public void Start () {
		// by default, we aren't defending ourselves, we have maximum health, and we aren't dead
		defending = false;
		dead = false;
		totalHealth = maxHealth;
		numPredators = 0;
		
		control = GameObject.Find("GameController");
		goals = control.GetComponent("GoalFlags");

	}
	
	// this function is going to take a damage value and do two things to the recieving object: 
	//		(1) cause it to emit pain
	//		(2) reduce its total health by that dmg amount (until they're dead)	
	public void dealDamage(int dmg) {
		// do the sound things
		var audioSrc = GetComponent<AudioSource>();
		if (audioSrc != null) {				// first make sure we have an audio source on this game object
			// Stopping first lets a new hit restart the pain sound from the start.
			if (audioSrc.isPlaying) audioSrc.Stop();						// if we're already playing something, stop it!
			audioSrc.clip = takeDamageSound;							// tell the audio source which clip we want to play
			audioSrc.loop = false;										// tell the audio source not to loop its playback
			audioSrc.Play();											// and play it, obviously!
		}	
		else if (audioSrc == null) {
			Debug.Log("Couldn't play pain sound on " + gameObject.name + " because there is no audio source");
		}	
		
		totalHealth = totalHealth - dmg;								// ouch, ya dun got hurt m8
		// Health is not clamped at zero, and each further hit below zero calls killMe again.
		if (totalHealth <= 0) {											// did you die?
			dead = true;												// if yes, the object's now dead
			killMe();
		}
		
		if (amPlayer) GetComponent<GUISpatter>().showSpat = true;
	}
	
	
	
	public void healDamage(int dmg) {									// healthkit function, perhaps?
		totalHealth = totalHealth + dmg;
		// Healing is capped at maxHealth.
		if (totalHealth > maxHealth) totalHealth = maxHealth;
	}

	
	// this function is going to be called when this creature's totalHealth drops to or below zero
	public void killMe () {
		if (amPlayer) {
			GameObject.Find("LVL2-PlayerSpawnPoint").GetComponent<SpawnPoint>().KillPlayer();
		}
		else if (this.gameObject.name == "Territorial") {
			if ((this.GetComponent<TerritorialWander>().countTarget != null)) {
				this.GetComponent<TerritorialWander>().NewTarget(null);
			}
			GameObject.Find("LVL2-TerritorialSpawnPoint").GetComponent<TerritorialSpawn>().KillTerritorial(this.gameObject);
		}
		else if ((this.gameObject.name == "Pather") || (this.gameObject.name == "PatherS")) {
			GameObject.Find("LVL2-DefenderSpawnPoint").GetComponent<DefenderSpawn>().KillDefender(this.gameObject);
		}
			
	}

} //close healthanddefense
