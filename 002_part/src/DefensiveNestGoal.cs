/*
 * When a child of an object named Defensive(Clone) enters this trigger, completes goal (0,0)
 * through GameController's GoalFlags.
 */
using UnityEngine;

[System.Serializable]
public class DefensiveNestGoal : MonoBehaviour
{

	public void OnTriggerEnter(Collider c){
		if(c.transform.parent && c.transform.parent.name == "Defensive(Clone)") {
			GameObject gameController = GameObject.Find("GameController");
			gameController.GetComponent<GoalFlags>().CompleteGoal(0,0);
		}
		
	}
}
