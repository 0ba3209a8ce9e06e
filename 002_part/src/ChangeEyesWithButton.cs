using UnityEngine;

[System.Serializable]
public class ChangeEyesWithButton : MonoBehaviour {
	
	public Camera[] EyesArray;
	
	public void Update () 
	{

		//change eyes with buttons

		if(Input.GetButtonDown("Eyes1"))
		{
			Debug.Log("Eyes1 pressed");
			changeToEyes(0);
		}
		if(Input.GetButtonDown("Eyes2"))
		{
			Debug.Log("Eyes2 pressed");
			changeToEyes(1);
		}
		if(Input.GetButtonDown("Eyes3"))
		{
			Debug.Log("Eyes3 pressed");
			changeToEyes(2);
		}
	}
	
	/// <summary>
	/// Enables only the camera at index newEyes and disables all others. The buttons pass 0–2.
	/// </summary>
	public void changeToEyes(int newEyes){
		for( int i = 0; i < EyesArray.Length; i++){
			if(i == newEyes) {
				EyesArray[i].enabled = true;
			}
			else {
				EyesArray[i].enabled = false;
			}
		}
	}

}
