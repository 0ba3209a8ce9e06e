/*
 * Each frame fetches the active terrain's detail prototypes and loops over them, doing nothing.
 */
using UnityEngine;

[System.Serializable]
public class DetailSwapExperiment : MonoBehaviour {
	public void Update () {
		var terrainMatrix = Terrain.activeTerrain.terrainData.detailPrototypes;
		for (var i = 0 ; i < terrainMatrix.Length ; i++) {
			
		}
		
		
	}
}
