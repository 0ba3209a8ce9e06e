/*
 * Draws a bottom-centre panel with up to three goal icons, reading flags from the parent object's
 * GoalFlags component on each GUI pass; an icon appears only while its flag is false.
 */
using UnityEngine;

[System.Serializable]
public class DefensiveGUI : MonoBehaviour {

	public Texture2D nestImage;
	public Texture2D foodImage;
	public Texture2D defdImage;
	public Texture2D backdrop;
	
	public virtual void OnGUI () {
		// The parent must carry GoalFlags; the component and its creatureGoalsDefensive array are
		// fetched by name at runtime, not through a typed field.
		object goals = transform.parent.gameObject.GetComponent("GoalFlags");
		object display = UnityScript.Lang.UnityRuntimeServices.GetProperty(goals, "creatureGoalsDefensive");
		bool showPanel = true;
		// Centres the 650-pixel panel: on a 1600-wide screen its left edge is 800 - 325 = 475, and
		// the 110-pixel height pins it to the bottom.
		int panelWidth = (Screen.width / 2) - 325;
		int panelHeight = Screen.height - 110;
		
		int iconSize = 71;
		int hSpacing = 19;
		
		if (showPanel) {
			GUI.DrawTexture(new Rect(panelWidth, panelHeight, 650, 110), backdrop, ScaleMode.StretchToFill, true, 0);
							
			if (!(Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.GetSlice(display, "", new object[] {
				0})))) {
				GUI.DrawTexture(new Rect(panelWidth + 1 * hSpacing, panelHeight + 19, iconSize, iconSize), nestImage, ScaleMode.StretchToFill, true, 0);
			}
			if (!(Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.GetSlice(display, "", new object[] {
				1})))) {
				// Icons are 71 wide with 19 between them, so their left edges sit 19, 109 and 199
				// pixels into the panel.
				GUI.DrawTexture(new Rect(panelWidth + 2 * hSpacing + 1 * iconSize, panelHeight + 19, iconSize, iconSize), foodImage, ScaleMode.StretchToFill, true, 0);
			}
			if (!(Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.GetSlice(display, "", new object[] {
				2})))) {
				GUI.DrawTexture(new Rect(panelWidth + 3 * hSpacing + 2 * iconSize, panelHeight + 19, iconSize, iconSize), defdImage, ScaleMode.StretchToFill, true, 0);
			}
		}
	}
	
	public virtual void Main () {
	}
	
}
