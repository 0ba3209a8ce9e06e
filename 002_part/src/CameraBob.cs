/*
 * While the CharacterController moves, places the active eyes at the body's position plus a sine
 * of Time.fixedTime·π, one full bob every 2 seconds, scaled by bounceHeight.
 */
using UnityEngine;

[System.Serializable]
public class CameraBob : MonoBehaviour {
	
	public float bounceHeight;
	public float bounceTime;
	public float startBounce;
	public float currTime;
	public float bounceU;
	
	
	public void Update () 
	{
		bool isMoving = gameObject.GetComponent<CharacterController>().velocity.magnitude > 0;
		if( isMoving ) {
			var pos = gameObject.transform.position;
			var newY = Mathf.Sin(Time.fixedTime * Mathf.PI);
			var temp = new Vector3(pos.x, pos.y + newY * bounceHeight, pos.z);
			gameObject.GetComponent<ChangeEyes>().activeEyes.transform.position = temp;

		}
		
	}
	
}
