/*
 * Walks a creature along a list of node groups by crawling toward one target point at a time. On
 * arrival it picks a random child of the next group. At the end it reverses the list, so the
 * creature goes back and forth.
 */
using UnityEngine;

[System.Serializable]
public class PathAI : MonoBehaviour
{
	public bool debugLog;
	public GameObject[] pathObject;
	public float targetAcquiredDist;
	
	private GameObject currentNodeTargeted;
	private int currentNodePosition;
	private Vector3 targetPoint;
	
	public void Start()
	{
		// Starting at its own position makes the first GoPath call count as arrived, so it picks a
		// child of the first group right away.
		targetPoint = transform.position;
		currentNodePosition = 0;
	}
	
	public virtual void GoPath()
	{
		if(pathObject.Length == 0){
			Debug.Log("Error: One or more pathers have no path to follow (pathObject unassigned)");
		} else {
			var there = ((MovementFunctions)GetComponent("MovementFunctions")).CrawlToTarget(targetPoint);
			if(there){
				if(debugLog)Debug.Log("I am at target");
				//find new target from path;
				if(currentNodePosition == pathObject.Length){
					System.Array.Reverse(pathObject);
					// After the reverse, index 0 is the group just reached, so the walk restarts
					// at 1. targetPoint is unchanged, so the next call arrives again and picks
					// from that group. With groups A, B, C, the list becomes C, B, A after C, and
					// the next target is in B.
					currentNodePosition = 1;
				} else { //advance to the next node in the array
					var tryGo = pathObject[currentNodePosition];
					currentNodePosition = currentNodePosition + 1;
					var many = tryGo.transform.childCount;
					var wh = Random.Range(0, many);
					currentNodeTargeted = tryGo.transform.GetChild(wh).gameObject;
					targetPoint = currentNodeTargeted.transform.position;	
				}
			}
		}
	}
}
