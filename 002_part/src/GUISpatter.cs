using UnityEngine;

[System.Serializable]
public class GUISpatter : MonoBehaviour {

	public bool showSpat;
	public float alpha;
	public Texture2D spatter;

	// start out with no splatter showing
	public void Start () {
		// -1 is a marker for "not yet shown" that OnGUI checks for; it is not a real alpha.
		alpha = -1;
	}

	// slowly fade the splatter away
	public void FadeOut () {
		alpha = Mathf.Lerp(alpha, 0, Time.deltaTime * 0.5f);
	}

	public void OnGUI () {
		var guiColor = GUI.color;
		guiColor.a = alpha;
		GUI.color = guiColor;

		// On the first frame after being hit the alpha is set to 1, and drawing starts on the next
		// OnGUI call.
		if (showSpat && alpha == -1) {					// we just got hurt, show the splatter fully
			alpha = 1;
		}
		else if (showSpat && alpha > 0.01f) {			// still visible, draw it over the whole screen and fade it
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), spatter, ScaleMode.StretchToFill, true, 0);
			// Each call moves alpha halfway-ish toward zero by deltaTime * 0.5; it stops being
			// drawn below 0.01.
			FadeOut();
		}
		else if (showSpat) {							// faded out, reset
			showSpat = false;
			alpha = -1;
		}
	}

} //close GUISpatter
