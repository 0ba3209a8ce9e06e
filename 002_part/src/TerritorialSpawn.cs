/*
 * Replaces a killed territorial creature with a fresh one that keeps the same territory wiring.
 * KillTerritorial copies the dead object's territory and node references and its parent into
 * fields, destroys it, and then calls SpawnTerritorial. SpawnTerritorial instantiates terrObject
 * at this spawner's pose and passes those fields to the new TerritorialWander and WanderAI.
 * Because SpawnTerritorial reads those fields, they stay null unless KillTerritorial has run
 * first.
 */
using UnityEngine;

	[System.Serializable]
	public class TerritorialSpawn : MonoBehaviour {

		public GameObject terrObject;

		private GameObject control;
		private Component goals;
		private Component gui;
		private GameObject activeTerr, loserTerr, exitNode, enterNode;
		private Transform thisParent;

		public virtual void Start () {
			control = GameObject.Find("GameController");
			goals = control.GetComponent("GoalFlags");
			gui = control.GetComponent("PlayerGUI");
		}

		public virtual void SpawnTerritorial () {
			GameObject terr = (GameObject)Instantiate(terrObject, this.transform.position, 
			                                    this.transform.rotation);
			// Renamed explicitly so the object reads "Territorial" instead of carrying the
			// instantiated-clone name.
			terr.name = "Territorial";
			TerritorialWander wander = (TerritorialWander)terr.GetComponent("TerritorialWander");
			wander.activeTerritory = activeTerr;
			wander.loserTerritory = loserTerr;
			wander.exitNode = exitNode;
			wander.enterNode = enterNode;
			((dynamic)terr.GetComponent("WanderAI")).nodeGroup = loserTerr;
			((TerritorialChanges)terr.GetComponent("TerritorialChanges")).ChangeTextures();
			// Attached under the dead creature's former parent so the new one takes its place in
			// the hierarchy.
			terr.transform.parent = thisParent;
		}

		public virtual void KillTerritorial (GameObject t) {//kill moon, respawn at TCG
			TerritorialWander terrWan = (TerritorialWander)t.GetComponent("TerritorialWander");
			activeTerr = terrWan.activeTerritory;
			loserTerr = terrWan.loserTerritory;
			exitNode = terrWan.exitNode;
			enterNode = terrWan.enterNode;

			// The parent must be read before Destroy, because it comes from t's transform.
			thisParent = t.transform.parent;
			Destroy(t);
			SpawnTerritorial();
		}
	}
