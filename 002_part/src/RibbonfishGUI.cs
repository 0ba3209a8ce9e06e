using System;
using UnityEngine;

/// <summary>
/// Ribbonfish GUI.
/// This script draws the boss power up GUI during the ribbohnfish boss level.
/// </summary>
[Serializable]
public class RibbonfishGUI : MonoBehaviour
{
	public Texture2D foodImage;	//Image displayed when the player gets given the Food power up.
	public Texture2D fightImage;//Image displayed when the player gets given the Fight power up.
	public Texture2D otherImage;//Image displayed when the player gets given the Other power up.
	public Texture2D backdrop;	//Backdrop for images
	
	public void OnGUI()
	{
		// A set flag hides its image, so a finished goal leaves an empty slot. The flags array
		// needs at least three entries.
		var flags = ((GoalFlags)transform.parent.gameObject.GetComponent("GoalFlags")).creatureGoalsRibbon;	//Gets the GoalFlags on the ribbonfish class
		var show = true;																					//Whether this GUI is shown
		int x = Screen.width/2 - 325;																		//Start position of GUI
		int y = Screen.height - 110;																		//Start position of GUI
		int extent = 71;																					//Width and height of backdrop
		int offsetX = 19;																					//X Offset of backdrop (taking equal offset from Y into account
		
		//Show the GUI?
		if (show)
		{
			GUI.DrawTexture(new Rect(x, y, 650, 110), backdrop);						//Draw Backdrop
			// With an offset of 19 and a size of 71, the three slots start 19, 109 and 199 pixels
			// right of x, all 19 pixels below y.
			if (!flags[0]) GUI.DrawTexture(new Rect(x+offsetX*1, y+offsetX*1, extent, extent), foodImage);	//Draw first image if not flagged
			if (!flags[1]) GUI.DrawTexture(new Rect(x+offsetX*2+extent*1, y+offsetX*1, extent, extent), fightImage); //Draw second image if not flagged
			if (!flags[2]) GUI.DrawTexture(new Rect(x+offsetX*3+extent*2, y+offsetX*1, extent, extent), otherImage);	//Draw third image if not flagged
		}
	}
}
