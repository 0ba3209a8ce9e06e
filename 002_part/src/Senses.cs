/*
 * Keeps, for each of four categories (friends, enemies, rivals, prey), the fixed time a matching
 * collider was last inside this trigger and the object that matched. A collider matches when its
 * own name or its parent's name appears in the category's array. On a parent match, the parent
 * object is stored.
 */
using UnityEngine;

[System.Serializable]
public class Senses : MonoBehaviour {
	public object menaced; //wheter they are scared or not
	public object greeted; //whether they see friends
	public object locatedPrey; //whether they see prey
	public object challenged; //whether they see the rival
						//challenged applies to fins, menaced applies to ribbonies (the ONLY rival of a fin) on the matsu side

	public string[] friendArray;
	public string[] enemyArray;
	public string[] preyArray;
	public string[] rivalArray;
	
	public GameObject foundFriend;
	public GameObject foundEnemy;
	public GameObject foundPrey;
	public GameObject foundRival;
	
	public void Start () {
		// The stamps start at the current time, so the elapsed time since each is zero at start,
		// unlike DefensiveSense, which backdates by five seconds. The values are boxed floats and
		// must be cast back to float.
		menaced = Time.fixedTime;
		greeted = Time.fixedTime;
		locatedPrey = Time.fixedTime;
		challenged = Time.fixedTime;
		foundPrey = null;
		foundFriend = null;
		foundEnemy = null;
		foundRival = null;
	}
	
	/// <summary>
	/// A collider named in several arrays updates every matching category in one call. The found
	/// objects keep their last match, since only Start clears them.
	/// </summary>
	public void OnTriggerStay (Collider c)
	{
		foreach (string obj in friendArray) {
			if(c.name == obj) {
				greeted = Time.fixedTime;
				foundFriend = c.gameObject;
			} else if(c.transform.parent){
				if(c.transform.parent.gameObject.name == obj){
					greeted = Time.fixedTime;
					foundFriend = c.transform.parent.gameObject;		
				}
			}
		}
		foreach (string obj in enemyArray) {
			if(c.name == obj) {
				menaced = Time.fixedTime;
				foundEnemy = c.gameObject;
			} else if(c.transform.parent){
				if(c.transform.parent.gameObject.name == obj){
					menaced = Time.fixedTime;	
					foundEnemy = c.transform.parent.gameObject;
				}
			}
		}
		foreach (string obj in rivalArray) {
			if(c.name == obj) {
				challenged = Time.fixedTime;
				foundRival = c.gameObject;
			} else if(c.transform.parent){
				if(c.transform.parent.gameObject.name == obj){
					challenged = Time.fixedTime;	
					foundRival = c.transform.parent.gameObject;
				}
			}
		}
		foreach (string obj in preyArray) {
			if(c.name == obj) {
				locatedPrey = Time.fixedTime;
				foundPrey = c.gameObject;
			} else if(c.transform.parent){
				if(c.transform.parent.gameObject.name == obj){
					locatedPrey = Time.fixedTime;
					foundPrey = c.transform.parent.gameObject;
				}
			}
		}
	}	
}
