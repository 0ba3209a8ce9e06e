using UnityEngine;

[System.Serializable]
public class WanderingPredator : MonoBehaviour {

	public float idleTime = 1.5f;				
	public float hungerIncrement = 0.01f;
	public float hungerMax = 50;
	public float feedingDist = 1.5f;

	public string[] preyArr;

	private float startTime;
	// ********
	
	public float hunger;
	public bool sensePrey;
	internal GameObject prey;
	
	
	public bool playerOverride;
	private GameObject attackZone;
	private GameObject control;
	
	
	public void Start () {
		attackZone = GameObject.Find("DefensiveFoodGoalTrigger");
		playerOverride = false;
		control = GameObject.Find("GameController");
	}
	
	public void FixedUpdate() {
		
		// if the player has chased us our, we're eating it instead of its natural prey
		if (playerOverride == true) {		
			var player = GameObject.Find("Defensive(Clone)");			// find the player
			if (player == null) {										// if they no longer exist, cancel the override
				playerOverride = false;
				attackZone.GetComponent<PredatorAttackZone>().DoneFollowing();
				return;
			}
			// SwimToTarget returning true is treated as having caught up with the player.
			var s = GetComponent<MovementFunctions>().SwimToTarget(player.transform.position);					// then run in their direction
			
			// check in on player
			if (s == true) {											// as long as we've caught up to the player
				var playerHandD = player.GetComponent<HealthAndDefense>();			// check to see if they're defending
				if (playerHandD.defending == false) {										// if they aren't 
					// One undefended bite lowers hunger by 20; hunger stays at or above hungerMax
					// until 20 no longer covers the gap, so the predator can bite again on later
					// frames.
					hunger = hunger - 20;												// make us less hungry
					playerHandD.dealDamage(10);												// and hurt them
				}
				else {																// otherwise
					// A defended bite resets hunger to zero, so the predator goes back to
					// wandering for about hungerMax / hungerIncrement physics steps.
					hunger = 0;															// satiate our hunger per usual
					
					if (control.GetComponent<GoalFlags>().creatureGoalsDefensive[2] == false) {
						control.GetComponent<GoalFlags>().CompleteGoal(0,2);
					}
				}
				
				playerOverride = false;												// and stop chasing the player down
				attackZone.GetComponent<PredatorAttackZone>().DoneFollowing();
			}
			
		}
		
		// otherwise, our prey decisions are typical
		else {
			// if we're hungry
			if (hunger >= hungerMax) {										// hunt for prey
				if (sensePrey == false) {								// if we don't know a target
					GetComponent<WanderAI>().Wander();							// move through nodes randomly
				}
				else {													// otherwise
					// if we sensed a prey that doesn't exist anymore, do nothing until we find another
					if (prey == null) {
						GetComponent<WanderAI>().Wander();							// move through nodes randomly
					}
					
					// otherwise
					else {
						// how far away it is?
						var distToPrey = Vector3.Distance(transform.position,prey.transform.position);
						
						// if we're at our prey
						if (distToPrey < feedingDist) {	
													
							// check what kind of prey it is
							HealthAndDefense preyHandD = null;
							string preyStr = null;
							if (prey.name == "Defensive(Clone)") {											// this is the player
								preyHandD = prey.GetComponent<HealthAndDefense>();
								preyStr = "Player";
							}
							else if (prey.name == "Pather") {												// this is an attacking AI
								preyHandD = prey.GetComponent<HealthAndDefense>();		
								preyStr = "AI";
							}
							else {																	 		// this is an error!
								Debug.Log("Error: Unknown Prey " + prey);
								return;
							}
							
							// check to see if they're defending
							if (preyHandD.defending == false) {											// if they aren't 
								hunger = hunger - 20;													// make us less hungry
								preyHandD.dealDamage(10);												// and hurt them
							}
							else {																// otherwise
								hunger = 0;															// satiate our hunger per usual
								if (preyStr == "Player") {											// if it was the player,
									if (control.GetComponent<GoalFlags>().creatureGoalsDefensive[2] == false) {	// and this is the first time they've been successful against a predator
										control.GetComponent<GoalFlags>().CompleteGoal(0,2);			// and complete the goal 
									}
								}
							}
														
						} //close if we're at a prey
						
						// otherwise
						else {
							// chase it down
							GetComponent<MovementFunctions>().SwimToTarget(prey.transform.position); 		// shoot towards it
						}

					} //close if we sensed a prey
					
					
				} //close if we don't know a target
			} //close if we're hungry
			
			// otherwise
			else {					
				GetComponent<WanderAI>().Wander();
				// Hunger only grows while the predator is not hungry, one hungerIncrement per
				// FixedUpdate.
				hunger = hunger + hungerIncrement;			// as you wander, get hungrier
			}
			
		} //close if our prey isn't the player
		
	} //close fixedupdate

} //close wandering predator
