using UnityEngine;

[System.Serializable]
public class AdjustBrightness : MonoBehaviour {

	public Camera eyes;
	public float intenseBright;
	public float intenseDark;
	public float threshBright;			// lighter = lower thresh
	public float threshDark;				// darker = higher thresh
	
	private BloomAndLensFlares brightScript;
	
	public void Start() {
		brightScript = eyes.GetComponent<BloomAndLensFlares>();
	}
	
	// change over time based on the brightness we're getting passed
	// brightness is on a scale from 0 (light) to 1 (dark)
	public void adjust(float b) {
		var intDelta = b*intenseBright;
		var threshDelta = threshDark - ((threshDark - threshBright) * b);
		
		brightScript.bloomIntensity = intDelta;
		brightScript.bloomThreshhold = threshDelta;
	}

} //close change brightness
