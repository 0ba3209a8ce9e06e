using UnityEngine;

[System.Serializable]
public class EnvironmentHandling : MonoBehaviour {

	private GoalFlags goals;
	
	// lerped values for environmental things
	public Color darkFogColor;
	public float darkFogThickness;						// outdoor fog adjustments
	public Color lightFogColor;
	public float lightFogThickness;
	
	// scripts to manipulate
	private AdjustBrightness eyesBright;
	private EnvironmentFlags envFlags;
	
	private GameObject player;
	
	// when the game loads
	public void Start () {
		goals = GameObject.Find("GameController").GetComponent<GoalFlags>();
		
		eyesBright = this.GetComponent<AdjustBrightness>();
		
		player = this.gameObject.transform.parent.gameObject;
		envFlags = player.GetComponent<EnvironmentFlags>();
	}
	
	// when something changes that we're interested in looking at,
	// figure out what's different and change the environment to adjust it
	public void Update() {

		// check if we even have anything to NOT be interested in
		// if so: when our environmental flag for inside/outside changes
		if (envFlags.environmentChanged == true) {
		
			// check if we're in the pond or not
			// if so: set the flags to reflect the pond environment
			if (envFlags.underwater == true) {
				this.GetComponent<JumpMovement>().enabled = true;
				this.GetComponent<Lunge>().enabled = true;
				
				// Underwater the eyes move independently, as in JumpMovement, so they are
				// unparented again.
				if (transform.FindChild("Eyes"))		transform.FindChild("Eyes").parent = null;
				
				var flag = envFlags.inDark;
				
				RenderSettings.fog = true;

				var thicknessRange = darkFogThickness - lightFogThickness;
				// inDark is used as a 0 to 1 blend: density is lerped between the light and dark
				// thickness by it.
				RenderSettings.fogDensity = (flag * thicknessRange) + lightFogThickness;
				
				var colorValue = Color.Lerp(lightFogColor, darkFogColor, flag);

				RenderSettings.fogColor = colorValue;
				
				// adjust takes 0 for light and 1 for dark, so 1 - flag there sets the full
				// intensity when the area is light.
				eyesBright.adjust(1-flag);
					
					// set the goal
				if (flag == 1) goals.CompleteGoal(2,0);
			
			}
		
			// otherwise, if we're in the shortbus or living room
			// set the flags to reflect a non-pond environment 
			else {
				this.GetComponent<JumpMovement>().enabled = false;
				this.GetComponent<Lunge>().enabled = false;
				
				// Finds the first object named "Eyes" in the scene, not only this player's, to
				// parent it again.
				GameObject.Find("Eyes").transform.parent = this.transform;
			}
			
			// since we checked, we can unflag our particular one
			envFlags.environmentChanged = false;
		
		} //close if environment actually changed
		
	} //close update

} //close flag transfer
