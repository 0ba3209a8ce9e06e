using System;
using UnityEngine;

/// <summary>
/// Fade gems.
/// This script makes the gems fade when a goal is complete
/// and updates the Lights to match
/// </summary>
[Serializable]
public class FadeGems : MonoBehaviour
{
	public Color[] gemColors;
	public GameObject gems;
	public GameObject gemLights;
	public float fadeTime;
	
	public FadeGems ()
	{
		
	}
	
	public void Start ()
	{
		for (int i = 0; i < gems.transform.childCount; i++) {
			var gem = gems.transform.GetChild(i);
			// One fade coroutine is started per gem, run on Fade.use rather than on this object.
			Fade.use.StartCoroutine_Auto(Fade.use.Colors(((MeshRenderer)gem.GetComponent("MeshRenderer")).material, gemColors, fadeTime, true));
		};
	}
	
	public void Update ()
	{
		for (int j = 0; j < gems.transform.childCount; j++) {
			var gem = gems.transform.GetChild(j);
			var gemColor = ((MeshRenderer)gem.GetComponent("MeshRenderer")).material.color;
			// Light j follows gem j, so gemLights needs at least as many children as gems, in the
			// same order.
			var light = gemLights.transform.GetChild(j);
			((Light)light.gameObject.GetComponent("Light")).color = gemColor;
		};
	}
}
