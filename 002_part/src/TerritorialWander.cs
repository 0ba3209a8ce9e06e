/*
 * Runs a territorial creature's behaviour as a priority chain checked each physics step. In order
 * it handles a player-ordered attack, a recent menace, an ongoing flee, a rival, prey when hungry,
 * travel to the exit node, a territory switch when healed or badly hurt, and otherwise wandering.
 * The Senses child supplies timestamps (menaced, challenged, locatedPrey) and found objects, and
 * each branch fires only while its timestamp is inside the matching time window. NewTarget keeps
 * at most one object's numPredators raised by this creature, and TerritorialChanges reads
 * posturing to swap the body model.
 */
using UnityEngine;

	[System.Serializable]
	public class TerritorialWander : MonoBehaviour {
			
		public float scaredTime;			//how long the moon has to see a predator/challenger before
													 //it gets scared. We want to allow for the moon to catch a glimpse of
													 //a predator before it gets scared, and we also want it to have time to
													 //challenge rivals that show up, and not immediately flee them. 
		public float greetTime;			//Controls how likely the moon is to stop and greet rivals, or
													//continue with what it was doing. Time between 0 and 100. 
		public float pursueTime;
		public float challengeTime;
		private bool fleeing;
		private Vector3 fleeTarget;
		public float fleeMult;
		/// <summary>
		/// Health percentage at or below which the creature backs off, both from rivals and when
		/// deciding to retreat to loserTerritory.
		/// </summary>
		public float fleePercent;
		private float hunger;
		public float hungerIncrement = 0.01f;
		public float feedingDist = 1.5f;			//distance the moon must be to the prey in order to "eat" it
		public float isHungry;			//float representing hunger level, over which the moon actively seeks prey
		public float strikeSpeedMult;
		/// <summary>
		/// Fixed time at which the current posturing wait began; 0 means no wait is being timed.
		/// </summary>
		private float timePosturing;
		public bool posturing;
		public float rotSpeed;
		public float postureWait;
		public float keepDistance;
		/// <summary>
		/// Percent chance, rolled against Random.Range(0,100), that a strike is tried each step
		/// once postureWait has passed.
		/// </summary>
		public float chanceFight;
		public AudioClip hissSound;

		public GameObject activeTerritory;
		public GameObject loserTerritory;
		public GameObject exitNode;
		public GameObject enterNode;
		public bool traveling;
		public bool recovering;
		public float retreatMult;
		public bool playerOverride;
		public GameObject attackZone;

		private dynamic Sen;
		private dynamic HealthDef;
		private dynamic Move;
		private dynamic Wander;
		private dynamic HaD;
		private dynamic control;
		private dynamic goals;
		private dynamic aud;
		/// <summary>
		/// The single object whose HealthAndDefense.numPredators this creature currently adds to;
		/// it is changed only through NewTarget.
		/// </summary>
		public dynamic countTarget;

		public bool debugLog;

		public virtual void Start () {
			timePosturing = 0;
			hunger = 0;
			fleeing = false;
			fleeTarget = this.transform.position;
			traveling = false;
			recovering = false;
			playerOverride = false;
			Sen = this.transform.FindChild("Senses").gameObject.GetComponent("Senses");
			HealthDef = this.GetComponent("HealthAndDefense");
			Move = this.GetComponent("MovementFunctions");
			Wander = GetComponent("WanderAI");
			control = GameObject.Find("GameController");
			goals = control.GetComponent("GoalFlags");
			aud = GetComponent("AudioSource");
			aud.loop = false;
			if(goals.currentCreature != 0) this.transform.FindChild("Senses").GetComponent<MeshRenderer>().enabled = false;
		}

		public virtual void FixedUpdate () {
			// Player-ordered attack: the creature chases the object named Defensive(Clone) until
			// SwimToTarget returns true, then either deals damage or, if the target is defending,
			// completes goal (0,2).
			if(playerOverride == true) {
				GameObject nemoTrans = GameObject.Find("Defensive(Clone)");
				if(nemoTrans == null) {
					playerOverride = false;
					((dynamic)attackZone.GetComponent("PredatorAttackZone")).DoneFollowing();
				} else {
					NewTarget(nemoTrans);
					bool stab = ((dynamic)GetComponent("MovementFunctions")).SwimToTarget(nemoTrans.transform.position);
					if(stab == true){
						HaD = nemoTrans.GetComponent("HealthAndDefense");
						if(HaD.defending == false){
							// Each hit takes 20 off hunger, which can go below zero and so delays
							// the next hunt.
							hunger -= 20;
							HaD.dealDamage(10);
						} else {
							hunger = 0;
							control.GetComponent("GoalFlags").CompleteGoal(0,2);
						}
						playerOverride = false;
						((dynamic)attackZone.GetComponent("PredatorAttackZone")).DoneFollowing();
					}
				}
			} else if ((Time.fixedTime - Sen.menaced) < scaredTime){//if danger senses on - flee
				// Inside scaredTime since the last menace; with no foundEnemy, nothing else runs
				// this step.
				if(debugLog) Debug.Log ("Ack! An enemy!");
				if(Sen.foundEnemy == null){
				} else Flee();
			} else if (fleeing == true) {
				if(debugLog) Debug.Log ("Fleeing");
				Flee();
			} else if ((Time.fixedTime - Sen.challenged) < challengeTime){
				if(Sen.foundRival == null){
				} else if((HealthDef.totalHealth*100) > (fleePercent*HealthDef.maxHealth)){
					Posture((GameObject) Sen.foundRival);
					NewTarget((GameObject) Sen.foundRival);
				} else {
					 Relax();
					 Flee();
				}
			} else if (((Time.fixedTime - Sen.locatedPrey) < pursueTime)&&(hunger > isHungry)){//if spot prey and hungry, pursue
				// Reached only once hunger exceeds isHungry; hunger rises by hungerIncrement in
				// each wandering step.
				if(debugLog) Debug.Log ("Found prey: pursuing");
				Relax();
				var prey = Sen.foundPrey;
				// If the prey reference is gone, the step ends after Relax and skips the later
				// branches.
				if(prey == null) return;

				NewTarget((GameObject) prey);
				var preyPos = prey.transform.position;
				float dist = Vector3.Distance(this.transform.position, (Vector3) preyPos);

				HaD = prey.GetComponent("HealthAndDefense");
				// Within feedingDist it bites non-defending prey every step; farther away it
				// closes in at strikeSpeedMult times normal acceleration, but only while the prey
				// is not defending.
				if(dist < feedingDist){
					if(HaD.defending == false){
						hunger -= 20;
						HaD.dealDamage(10);
					}
				} else {
					if(HaD.defending == false)Move.SwimToTarget(preyPos, Move.acc*strikeSpeedMult);	
				}
			} else if(traveling == true){
				if(debugLog) Debug.Log ("In traveling state.");
				// The creature heads for exitNode at retreatMult speed until it is within
				// Move.atTargetDist, then falls through to the later branches on following steps.
				float dis = Vector3.Distance(this.transform.position, exitNode.transform.position);
				if(dis > Move.atTargetDist) Move.SwimToTarget(exitNode.transform.position, Move.acc*retreatMult);	
				else traveling = false;
			} else if((recovering == true)&&(HealthDef.totalHealth == HealthDef.maxHealth)){
				if(debugLog) Debug.Log("Done recovering - going to try again");
				traveling = true;
				recovering = false;
				Wander.nodeGroup = activeTerritory;
				Wander.pickNew();
			} else if((recovering==false)&&((HealthDef.totalHealth/HealthDef.maxHealth*100) <= fleePercent)){
				if(debugLog) Debug.Log("Too injured! Running away!");
				traveling = true;
				recovering = true;
				Wander.nodeGroup = loserTerritory;
				Wander.pickNew();
			} else {		//if no danger and not too hungry - wander
				if(debugLog) Debug.Log ("Just wandering around.");
				Relax();
				((dynamic)this.GetComponent("WanderAI")).Wander();
				// Hunger builds only in this wandering branch.
				hunger += hungerIncrement;
				NewTarget(null);
			}
		}

		/// <summary>
		/// Works over successive calls: the first call picks a random child of WanderAI.nodeGroup
		/// as fleeTarget, later calls swim toward it at fleeMult speed, and fleeing stops once
		/// within atTargetDist or once the last challenge is older than challengeTime.
		/// </summary>
		public virtual void Flee () {
			dynamic movement = this.GetComponent("MovementFunctions");
			float targetDist = Vector3.Distance(this.transform.position, fleeTarget);
			NewTarget(null);
			if(debugLog) Debug.Log("We're fleeing!");

			if(fleeing == false){
				dynamic wanderer = ((dynamic)this.GetComponent("WanderAI")).nodeGroup;
				// With int arguments, Random.Range excludes the upper bound, so the index runs
				// from 0 to childCount-1.
				int randPos = Random.Range(0, (int) wanderer.transform.childCount);
				fleeTarget = wanderer.transform.GetChild(randPos).transform.position;
				fleeing = true;
			} else if((targetDist < movement.atTargetDist) || ((Time.fixedTime - Sen.challenged) > challengeTime)) {
				if(debugLog) Debug.Log("Time since challenged: " + (Time.fixedTime - Sen.challenged));
				fleeing = false;
			} else movement.SwimToTarget(fleeTarget, movement.acc*fleeMult);
		}

		public virtual void Posture (GameObject opponent) {//when a rival is spotted and the moon is not injured enough to be scared, it will posture	
			posturing = true;//triggers the posturing model and fins
			var myTransf = this.transform;
			var oppDir = opponent.transform.position - myTransf.position;
			Quaternion q;
			// The guard skips LookRotation when both positions coincide; otherwise rotation eases
			// toward the rival by rotSpeed*deltaTime per call.
			if(oppDir != Vector3.zero){
				q = Quaternion.LookRotation(oppDir);
				myTransf.rotation = Quaternion.Slerp(myTransf.rotation, q, rotSpeed*Time.deltaTime);
			}

			// The hiss starts only when nothing is playing, so repeated calls do not restart it.
			if(!aud.isPlaying){
				aud.clip = hissSound;
				aud.loop = false;
				aud.Play();
			}

			float pDist = Vector3.Distance(myTransf.position, opponent.transform.position);
			// A small backward push in local space while the rival is closer than keepDistance.
			if(pDist < keepDistance) this.rigidbody.AddRelativeForce(Vector3.back*0.1f);

			// The first call stamps the start time, and after postureWait seconds each step rolls
			// for a strike.
			if(timePosturing == 0) timePosturing = Time.fixedTime;
			else if((Time.fixedTime - timePosturing) >= postureWait){
				float r = Random.Range(0f,100f);
				if(r <= chanceFight) {
					timePosturing = 0;
					Transform target = null;
					// The range 0..2 yields 0 or 1, choosing the opponent's Fin2 or Fin1.
					int i = Random.Range(0,2);
					if(i == 1) target = opponent.transform.FindChild("Fin1");
					else target = opponent.transform.FindChild("Fin2");
					dynamic move = this.GetComponent("MovementFunctions");
					transform.LookAt(target.position);
					var swam = move.SwimToTarget(target.position, move.acc*strikeSpeedMult);
					// A hit restamps the start time; a miss leaves it at 0, so the next call
					// restarts timing, and either way the next roll waits postureWait.
					if(swam == true){
						timePosturing = Time.fixedTime;
					}
				}
			}
		}

		public virtual void Relax () {
			posturing = false;//change textures to not show fins
			// Clearing the timer makes the next stand-off wait the full postureWait.
			timePosturing = 0;
		}

		/// <summary>
		/// Moves this creature's predator count: it decrements numPredators on the previous target
		/// and increments it on obj, and null only releases the old one. An unchanged target
		/// returns at once, so counts are not doubled.
		/// </summary>
		public virtual void NewTarget(GameObject obj){
			if(countTarget == obj) return;

			if(countTarget == null){
				// obj is non-null here, because null equal to a null countTarget already returned
				// above.
				countTarget = obj;
				((dynamic)obj.GetComponent("HealthAndDefense")).numPredators += 1;
				return;
			}

			var oldHaD = countTarget.GetComponent("HealthAndDefense");

			if(obj == null){
				oldHaD.numPredators -= 1;
				countTarget = null;
				return;
			}

			oldHaD.numPredators -= 1;
			countTarget = obj;
			((dynamic)obj.GetComponent("HealthAndDefense")).numPredators += 1;
		}
	}
