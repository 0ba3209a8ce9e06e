using UnityEngine;

[System.Serializable]
public class TerritoryTriggers : MonoBehaviour {
	
	/* Placed on territory triggers
	 * Adds characters that move into the associated 
	 * zone to the array CharsInTerr of characters currently in
	 * the territory.  When characters move out
	 * of the zone they are removed from the array CharsInTerr
	 * 
	 * If the array has more than one member (indicating that
	 * multiple characters are in the terr) nothing happens.
	 * If there is only one character in the array, it becomes
	 * the king: if the king is the player the goal is completed
	 * and happy music plays, otherwise scary music plays
	 * 
	 * When the player enters or exits the array CharsInTerr, the
	 * character owning the colliding body part is added or removed
	 * instead of the colliding body part itself.
	 */
	 
	public UnityScript.Lang.Array CharsInTerr = new UnityScript.Lang.Array();
	public GameObject king;
	
	private bool playerInTerritory = false;
	private bool playerIsKing = false;
	private GameObject control = null;
	private GoalFlags goals;
	private MusicControl music;
	private MusicZone mz;
	
	public bool debugLog = false;
	
	/*
	 * Start
	 * Finds the associated gameobjects and components
	 */
	
	public void Start () {
		playerInTerritory = false;
		playerIsKing = false;
		control = GameObject.Find("GameController");
		goals = (GoalFlags)control.GetComponent("GoalFlags");
		music = (MusicControl)control.transform.FindChild("SoundControl").gameObject.GetComponent("MusicControl");
		mz = (MusicZone)this.gameObject.GetComponent("MusicZone");
	}
	
	/*
	 * Update
	 * Removes characters that no longer exist from CharsInTerr
	 */
	 
	
	public void Update () {
		var removeNode = -1;
		var playerStays = false;
		for(var j = 0; j < CharsInTerr.length; j++){
			// Destroyed GameObjects compare equal to null in Unity, so a territorial that was
			// removed leaves a stale entry behind.
			if((CharsInTerr[j] as GameObject) == null){ //not sure how this gets triggered, but it does and leaves a null element
				//assume the territorial was destroyed or reset at T=0
				removeNode = j;
			}else if((CharsInTerr[j] as GameObject).name == "Ribbonfish(Clone)"){
				playerStays = true;
			}
		}
		
		// Only the last stale entry is removed each frame, so several are cleared over successive
		// frames. A removal resets the player flags unless the player is still present.
		if(removeNode >= 0){
			CharsInTerr.RemoveAt(removeNode);
			playerInTerritory = playerStays;
			playerIsKing = false;
		}
	}
	
	/*
	 * OnTriggerEnter
	 * fires when a game object with a collider enters the 
	 * territory trigger for that zone. Outputs the characters
	 * in the territory when debugLog is set
	 */
	 
	public void OnTriggerEnter (Collider c){
		
		//check for territorial first
		if(c.name == "Territorial"){
			// A territorial is matched by its own collider name; the player is matched by the
			// parent of the part that touched.
			CharsInTerr.push(c.gameObject);
		}else if(c.transform.parent){
			var c2 = c.transform.parent.gameObject;
			// playerInTerritory stops the same player being added again, once per body-part
			// collider.
			if(c2.name == "Ribbonfish(Clone)" && !playerInTerritory){
				CharsInTerr.Add(c2);
				playerInTerritory = true;
			}
		}
		if(debugLog == true){
			Debug.Log("Chars in Territory on New Entry: ");
			foreach(var newChar2 in CharsInTerr){
				var newChar = newChar2 as GameObject;
				Debug.Log("Newchar: " + newChar);
			}
		}
		
		// Kingship is only re-evaluated when exactly one entry remains. With an empty list or
		// several entries, the previous king and music stay as they are.
		if(CharsInTerr.length == 1){
			king = CharsInTerr[0] as GameObject;
			if (!king){
				CharsInTerr.RemoveAt(0);
				if(mz.enabled==false) mz.enabled = true;
			}else if(king.name == "Ribbonfish(Clone)"){
				playerIsKing = true;
				// Runs again on every entry or exit that leaves the player alone, so CompleteGoal
				// can be called repeatedly.
				goals.CompleteGoal(1, 1); //complete the goal to be the king
				mz.Happy(); //happy music begin
			}else{
				mz.Scary(); //scary music begin
			}
		}
	}
	
	/*
	 * OnTriggerExit
	 * Function fires when an object exits the territory trigger,
	 * removing its character from CharsInTerr
	 */
	 
	public void OnTriggerExit (Collider c){
		
		var removeNode = -1;
		for(var j = 0; j < CharsInTerr.length; j++) {
			// The last match wins, and at most one entry is removed per exit event.
			if(CharsInTerr[j] == c.gameObject){
				//character themselves is in territory
				removeNode = j;
			}else if(c.transform.parent && c.transform.parent.gameObject == CharsInTerr[j]){
				//body part of character is in territory
				removeNode = j;
			}
		}
		if(removeNode >= 0){ //must be initialized to something (if 0, instead of -1, 
			//this behavior would be triggered because it could be "correctly" removing the element)
			if(((GameObject)CharsInTerr[removeNode]).name == "Ribbonfish(Clone)"){
				playerInTerritory = false;
				playerIsKing = false;
			}
			CharsInTerr.RemoveAt(removeNode);
		}
		
		if(debugLog == true){
			Debug.Log("Chars in Territory on New Exit: ");
			foreach(var newChar2 in CharsInTerr){
				var newChar = newChar2 as GameObject;
				Debug.Log("Remainchar: " + newChar);
			}
		}
		
		if(CharsInTerr.length == 1){
			king = CharsInTerr[0] as GameObject;
			// A destroyed sole occupant is dropped and the music zone is re-enabled, without any
			// music change.
			if (!king){
				CharsInTerr.RemoveAt(0);
				playerIsKing = false;
				if(mz.enabled==false) mz.enabled = true;
			}else if(king.name == "Ribbonfish(Clone)"){
				playerIsKing = true;
				goals.CompleteGoal(1, 1);
				mz.Happy();
			}else{
				mz.Scary();
			}
		}
	}
}
