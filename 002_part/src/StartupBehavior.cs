using UnityEngine;

/*Sets up the level at startup: makes the cave and the nodes and triggers
 * invisible so the player doesn't see them, and hides the cursor
 */

[System.Serializable]
public class StartupBehavior : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		
		// Exact scene object names are required; a missing one is only logged by invisible().
		GameObject cave = GameObject.Find("LVL2-Cave");
		invisible(cave);
		
		GameObject node_folder = GameObject.Find("Nodes and Triggers");
		invisible(node_folder);
		
		Screen.showCursor = false;
		
	}
	
	/*
	 * invisible() disables meshrederer component of object, and recursively calls itself
	 * on object's children
	 */
	
	public void invisible(GameObject o){
		
		if(o == null){
			
			Debug.Log("Error: trying to make a nonexistant object invisible");
			
		}else if(o.transform.childCount > 0){
			// Only leaf objects get their renderer disabled. A parent that has children keeps its
			// own MeshRenderer visible.
			foreach(Transform c in o.transform){
				invisible(c.gameObject);
			}
		}else{
			((MeshRenderer)o.GetComponent("MeshRenderer")).enabled = false;
		}
	}
}
