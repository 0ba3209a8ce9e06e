/*
 * Runs in-game pausing and a queue of one-time tutorial messages. Each entry of tutorials tracks
 * one message: -1 means not triggered, 0 pending and 1 shown. Start queues message 1, and
 * PlayGoalComplete and PlayCharComplete mark others pending. Update shows the lowest pending
 * index, holds the next one as waiting, pauses the game while a message is up, and advances on a
 * pause or selectKB press. OnGUI draws either the message or, after a player pause, a per-creature
 * pause screen with goal checkmarks. PauseGame and UnPause freeze time and toggle the current
 * creature's movement scripts through GoalFlags.
 */
using UnityEngine; 

[System.Serializable]
public class PlayerGUI : MonoBehaviour {
	
	public Texture2D[] messages;
	public Texture2D[] pauseScreens;
	public Texture2D checkmark;
	public Texture2D continueButton;
	
	private bool paused;
	/// <summary>
	/// Has one entry per message texture, so messages needs at least nine entries to cover the
	/// indices 1 to 8 set in this class.
	/// </summary>
	private int[] tutorials;
	
	/// <summary>
	/// Index of the message on screen, or -1; it is stored as an object, so comparisons with it go
	/// through runtime operator calls.
	/// </summary>
	private object tutorial;
	private object waiting;
	private bool tutorialOn;
	private object displayPauseScreen;
	
	private object goals;
	
	public virtual void Start () {
		// Requires an object named GameController with a GoalFlags component; currentCreature and
		// goalArrays are read from it by name.
		goals = GameObject.Find("GameController").GetComponent("GoalFlags");
		Screen.showCursor = false;
		tutorials = new int[messages.Length];
		for (int i = 0; i < tutorials.Length; i++) {
			tutorials[i] = -1;
		}
		tutorials[1] = 0;
		tutorial = -1;
		waiting = -1;
		tutorialOn = false;
		displayPauseScreen = false;
	}
	
	public virtual void Update () {
		bool pausebutton = Input.GetButtonDown("pause");
		bool clickScreen = Input.GetButtonDown("selectKB");
		
		if (Input.GetButtonDown("escape")) {
			Application.LoadLevel("MainMenu");
		}
		
		// The player's pause toggle is ignored while a tutorial is up, so the same press can
		// dismiss the message further down instead.
		if (pausebutton||clickScreen) {
			if (!(tutorialOn)) {
				if (paused == true) {
					UnPause();
				}
				else {
					PauseGame();
				}
			}
		}
		// Scans only when nothing is shown or queued, so later pending entries wait until both
		// slots are empty; for example, with entries 1 and 3 pending, tutorial becomes 1 and
		// waiting becomes 3.
		if (!(paused) && Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", tutorial, 0)) && Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", waiting, 0))) {
			for (int i = 0; i < tutorials.Length; i++) {
				if (((tutorials[i]) == 0) && Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", tutorial, 0))) {
					tutorial = i;
				}
				else if (((tutorials[i]) == 0) && Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", waiting, 0)) && !(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(i, tutorial))) {
					waiting = i;
				}
			}
		}
		else if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", tutorial, 0))) {
			// Runs on every frame a message is up, so it pauses again on the frame after a
			// dismissal that moved the waiting message forward.
			PauseGame();
			tutorialOn = true; 
			bool clickScreenFinish = Input.GetButtonDown("pause");
			bool backFinish = Input.GetButtonDown("selectKB");
			if (clickScreenFinish||backFinish) {
				// Marking the entry 1 keeps the scan from picking it again unless PlayGoalComplete
				// or PlayCharComplete resets it to 0.
				tutorials[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(tutorial)] = 1;
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", waiting, 0))) {
					tutorial = waiting;
					waiting = -1;
				}
				else {
					tutorial = -1;
					tutorialOn = false;
				}
				UnPause();
			}
		}
		// The pause screen shows only for a player pause, not while a tutorial holds the game
		// paused.
		if (paused && !(tutorialOn)) displayPauseScreen = true;
		else displayPauseScreen = false;
	}
		
	public virtual void OnGUI () {
		int width;
		if (tutorialOn) {
			Texture2D tex = messages[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(tutorial)];
			int twidth = 400;
			int theight = 329;
			width = Screen.width/2 - twidth/2;
			// Centres the 400x329 message horizontally and lifts it above centre by two thirds of
			// its height; at 1600x900 its top-left corner is at (600, about 230.7).
			float theightOff = (Screen.height/2 - theight/1.5F);
			GUI.DrawTexture(new Rect(width, theightOff, twidth, theight), tex, ScaleMode.StretchToFill, true, 0);
			GUI.DrawTexture(new Rect(width+15, theightOff+265, 50, 50), continueButton, ScaleMode.StretchToFill, true, 0);
		}
		else if (Boo.Lang.Runtime.RuntimeServices.ToBool(displayPauseScreen)) {
			int twidth = 847;
			int theight = 571;
			width = Screen.width/2 - twidth/2;
			int height = Screen.height/2 - theight/2;
			object currChar = UnityScript.Lang.UnityRuntimeServices.GetProperty(goals, "currentCreature");
			// The pause image is picked by the current creature's index, so pauseScreens needs one
			// entry per creature.
			Texture2D tex = pauseScreens[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(currChar)];
			GUI.DrawTexture(new Rect(width, height, twidth, theight), tex, ScaleMode.StretchToFill, true, 0);
			object goalsToComplete = Boo.Lang.Runtime.RuntimeServices.GetSlice(goals, "goalArrays", new object[] {
				currChar});
			
			const int pheight = 84;
			const int vspacing = 24;
			const int globalVSpacing = 150;
			const int globalHSpacing = 35;
			// Each of the creature's first three goals that is true gets a checkmark in its row;
			// centred on 1600x900 the panel corner is at (377, 165), so the rows sit at y 315, 423
			// and 531.
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.GetSlice(goalsToComplete, "", new object[] {
				0}))) {
				GUI.DrawTexture(new Rect(width + globalHSpacing, height + globalVSpacing, 75, 84), checkmark, ScaleMode.StretchToFill, true, 0);
			}
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.GetSlice(goalsToComplete, "", new object[] {
				1}))) {
				GUI.DrawTexture(new Rect(width + globalHSpacing, vspacing + (pheight + (height + globalVSpacing)), 75, 84), checkmark, ScaleMode.StretchToFill, true, 0);
			}
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.GetSlice(goalsToComplete, "", new object[] {
				2}))) {
				GUI.DrawTexture(new Rect(width + globalHSpacing, vspacing * 2 + pheight * 2 + (height + globalVSpacing), 75, 84), checkmark, ScaleMode.StretchToFill, true, 0);
			}
		}
	}
	
	/// <summary>
	/// Time is frozen and paused is set before the GoalFlags check, so a missing GoalFlags still
	/// stops time but leaves the creature's scripts enabled; a Player object with at least one
	/// child is required.
	/// </summary>
	public virtual void PauseGame () {
		paused = true;
		Time.timeScale = 0;
		GameObject playah = GameObject.Find("Player");
		Transform creat = playah.transform.GetChild(0);
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(goals, null)) {
			Debug.Log("Error: Can't disable creature upon pausing because goal script does not exist");
			return;
		}
		// Creature 0 moves with RigidbodyMover and creatures 1 and 2 with MoveForward; creature 2
		// also has a MouseLook on an Eyes object when one exists.
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(goals, "currentCreature"), 0)) {
			Boo.Lang.Runtime.RuntimeServices.SetProperty(creat.GetComponent("RigidbodyMover"), "enabled", false);
		}
		else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(goals, "currentCreature"), 1)) {
			Boo.Lang.Runtime.RuntimeServices.SetProperty(creat.GetComponent("MoveForward"), "enabled", false);
		}
		else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(goals, "currentCreature"), 2)) {
			Boo.Lang.Runtime.RuntimeServices.SetProperty(creat.GetComponent("MoveForward"), "enabled", false);
			if (GameObject.Find("Eyes")) {
				Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Eyes").GetComponent("MouseLook"), "enabled", false);
			}
		}
		else {
			Debug.Log(("Error: Tried to pause game, found nonexistant creature: " + UnityScript.Lang.UnityRuntimeServices.GetProperty(goals, "currentCreature")));
		}
	}
	
	/// <summary>
	/// Mirrors PauseGame, restoring a time scale of 1 and re-enabling the same scripts for the
	/// current creature.
	/// </summary>
	public virtual void UnPause () {
		paused = false;
		Time.timeScale = 1;
		GameObject playah = GameObject.Find("Player");
		Transform creat = playah.transform.GetChild(0);
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(goals, null)) {
			Debug.Log("Error: Can't disable creature upon unpausing because goal script does not exist");
			return;
		}
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(goals, "currentCreature"), 0)) {
			Boo.Lang.Runtime.RuntimeServices.SetProperty(creat.GetComponent("RigidbodyMover"), "enabled", true);
		}
		else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(goals, "currentCreature"), 1)) {
			Boo.Lang.Runtime.RuntimeServices.SetProperty(creat.GetComponent("MoveForward"), "enabled", true);
		}
		else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(goals, "currentCreature"), 2)) {
			Boo.Lang.Runtime.RuntimeServices.SetProperty(creat.GetComponent("MoveForward"), "enabled", true);
			if (GameObject.Find("Eyes")) {
				Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Eyes").GetComponent("MouseLook"), "enabled", true);
			}
		}
		else {
			Debug.Log(("Error: Tried to unpause game, found nonexistant creature: " + UnityScript.Lang.UnityRuntimeServices.GetProperty(goals, "currentCreature")));
		}
	}
		
	/// <summary>
	/// Only goals 0 and 1 of character 0 queue messages, numbers 2 and 3; other valid goals do
	/// nothing and unknown ones are logged. Setting 0 marks an entry pending again even if it was
	/// already shown.
	/// </summary>
	public virtual void PlayGoalComplete (int character, int goal) {
		if (character==0) {
			if (goal == 0) tutorials[2] = 0;
			else if (goal == 1) tutorials[3] = 0;
			else if (goal == 2) {}
			else Debug.Log(((((("ERROR: Goal " + goal) + " does not exist for character ") + character) + ", cannot display tutorial message")));
		}
		else if (character==1) {
			if (goal == 0) {}
			else if (goal == 1 || goal == 2) {}
			else Debug.Log(((((("ERROR: Goal " + goal) + " does not exist for character ") + character) + ", cannot display tutorial message")));
		}
		else if (character==2) {
			if (goal == 0) {}
			else if (goal == 1 || goal == 2) {}
			else Debug.Log(((((("ERROR: Goal " + goal) + " does not exist for character ") + character) + ", cannot display tutorial message")));
		}
		else {  
			Debug.Log((("ERROR: Trying to play GoalComplete tutorial for nonexistant character " + character)));
		}
	}
	
	/// <summary>
	/// Queues messages 4, 7 and 8 for characters 0, 1 and 2; any other value is ignored without
	/// logging.
	/// </summary>
	public virtual void PlayCharComplete (int character) {
		if (character == 0) {
			tutorials[4] = 0;
		}
		else if (character == 1) {
			tutorials[7] = 0;
		}
		else if (character == 2) {
			tutorials[8] = 0;
		}
	}
	
	public virtual void Main () {
	}
	
}
