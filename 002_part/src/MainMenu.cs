/*
 * Runs the title screen as a two-state machine, main and credits. Update reads input to move a
 * cursor through menuOptions or to switch screens, and OnGUI draws the backdrop and an arrow at
 * the selected row. Cursor moves are rate-limited by selectionCooldown, measured against the last
 * change time. Start must first fetch the Music and SFX child audio sources that Update plays
 * through.
 */
using UnityEngine; 

[System.Serializable]
public class MainMenu : MonoBehaviour {
	
	public Texture2D arrow;
	public Texture2D menuBack;
	public Texture2D creditsBack;
	/// <summary>
	/// Exactly one entry is true after Start, the one at currentValSelected; the array's length
	/// sets how many rows the cursor cycles over.
	/// </summary>
	public bool[] menuOptions;
	
	public AudioClip backgroundMusic;
	public AudioClip switchSound;
	public AudioClip selectSound;
	private AudioSource music;
	private AudioSource sfx;

	private int currentValSelected;
	private string currScreen;
	
	public float arrowBaseHeight;
	 
	public float arrowSpaceOffset;

	/// <summary>
	/// Held as an object, so the cooldown comparison in Update goes through runtime operator calls.
	/// </summary>
	private object changeTime;
	// the buttons flash and then become unresponsive for a moment, notably just bc speed at which switching happens
	// this is a cooldown for when you can fire the button again after pressing two directions at same time or smth
	public float selectionCooldown;
	 
	 public virtual void Start () {
		
		// make sure that pause doesn't hose main menu!
		Time.timeScale = 1;
		
		// initialize menu options
		for (int i = 0; i < menuOptions.Length; i++) {
			menuOptions[i] = false;
		} menuOptions[0] = true;
		currentValSelected = 0;
		
		currScreen = "main";
		
		// Starting the clock at load makes the first cursor move wait out the cooldown.
		changeTime = Time.fixedTime;
		
		
		music = ((AudioSource)(transform.FindChild("Music").GetComponent("AudioSource")));
		music.clip = backgroundMusic;
		music.loop = true;
		music.Play();
		
		sfx = ((AudioSource)(transform.FindChild("SFX").GetComponent("AudioSource")));
		sfx.loop = false;
		
		
	 }
	
	
	 
	public virtual void Update () {

		
		int temp = currentValSelected;
		bool change = false;
		
		if (currScreen=="main") {
			if (Input.GetButtonDown("select")||Input.GetButtonDown("selectKB")) {
				sfx.clip = selectSound;
				sfx.Play();
				// Option 0 stops the music and loads the game scene, and option 1 opens the
				// credits; any other index only plays the select sound.
				if (currentValSelected == 0) {
					music.Stop();
					Application.LoadLevel("Environment7");
				}
				else if (currentValSelected == 1) currScreen = "credits";
				
			}
			else { // doesn't select, therefore processes the movement
				// if enough time has passed...
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", Time.fixedTime, changeTime), selectionCooldown))) {
					// forward
					if (Input.GetAxis("moveY")==1||Input.GetButton("w")) {
						// Wraps forward: with three options, index 2 moves to 0.
						currentValSelected = (currentValSelected + 1) % menuOptions.Length;
						change = true;
						changeTime = Time.fixedTime;
					
					}
					// back
					else if (Input.GetAxis("moveY")==-1||Input.GetButton("s")) {
						currentValSelected = Mathf.Abs(currentValSelected-1)%menuOptions.Length;
						change = true;
						changeTime = Time.fixedTime;
						
					}
					
					// The old flag is cleared before the new one is set, so with a single option,
					// where both indices are 0, the entry stays true.
					if (change) {
						menuOptions[temp] = false;
						menuOptions[currentValSelected] = true;
						sfx.clip = switchSound;
						sfx.Play();
					}
				}
			}
		}
		else if (currScreen=="credits") {
				if (Input.GetButtonDown("select")||Input.GetButtonDown("jump")||Input.GetButtonDown("selectKB")) {
					sfx.clip = selectSound;
					sfx.Play();
					currScreen = "main";
				}
			}
	}
	
	public virtual void OnGUI () {
		int width = Screen.width;
		int height = Screen.height;
		
		// Layout is authored for 1600x900 and scaled; at 800x450 both factors are 0.5, which puts
		// the arrow's left edge at 365.
		float wFact = (width/1600.0F);
		float hFact = (height/900.0F);
		
		if (currScreen=="main") {
			GUI.DrawTexture(new Rect(0, 0, width, height), menuBack, ScaleMode.StretchToFill, true, 0);
			GUI.DrawTexture(new Rect((730*wFact),((arrowBaseHeight + arrowSpaceOffset * currentValSelected)*hFact),(120*wFact),(120*hFact)), arrow, ScaleMode.StretchToFill, true, 0);
		}
		else if (currScreen=="credits") GUI.DrawTexture(new Rect(0, 0, width, height), creditsBack, ScaleMode.StretchToFill, true, 0);
		
	}
	
	public virtual void Main () {
	}
	
}
