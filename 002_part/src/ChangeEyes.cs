using UnityEngine;

[System.Serializable]
public class ChangeEyes : MonoBehaviour {
	
	public Camera[] EyesArray;				// we'll assign our cameras, their script components, and their names in the inspector (since we don't want to rely on parent)
	public Camera activeEyes;

	public void Update () {
	
	}

	/// <summary>
	/// Enables only the camera at index newEyes; an index outside the array disables every camera
	/// and leaves activeEyes unchanged.
	/// </summary>
	public void changeToEyes(int newEyes) {
		
		for (var i = 0; i < EyesArray.Length; i++) {
			if (i == newEyes) {
				EyesArray[i].enabled = true;
				activeEyes = EyesArray[i];
			}
			else {
				EyesArray[i].enabled = false;
			}

		}
		
	} //close changeToEyes
	
} //close ChangeEyes class
