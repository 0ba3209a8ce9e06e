/*
 * Swaps the creature's body model and fin layout to follow the posturing flag of the sibling
 * TerritorialWander, and picks body materials from GoalFlags.currentCreature. Start caches the
 * GameController's GoalFlags and the Fin1 and Fin2 children, hides the fins' renderers and colours
 * the model already in place. Each FixedUpdate compares wander.posturing with isPosturing, and
 * only when they differ does it destroy the current Body child and instantiate the other prefab at
 * the same pose. It then parents the new model under Body and reapplies materials, so the rebuild
 * happens once per change rather than every step.
 */
using UnityEngine;

	[System.Serializable]
	public class TerritorialChanges : MonoBehaviour {

		public GameObject calmModel;
		public GameObject postureModel;
		/// <summary>
		/// Records which model is currently instantiated; FixedUpdate rebuilds the body only when
		/// this disagrees with TerritorialWander.posturing.
		/// </summary>
		public bool isPosturing;
		/// <summary>
		/// Whole arrays assigned to the body MeshRenderer: redTextures when currentCreature is 0,
		/// standTextures for any other value.
		/// </summary>
		public Material[] redTextures;
		public Material[] standTextures;

		private GameObject fin1, fin2;
		/// <summary>
		/// Held as dynamic, so members such as currentCreature are resolved at run time.
		/// </summary>
		private dynamic control;
		private dynamic goals;
		public bool debugLog;

		public virtual void Start () {
			control = GameObject.Find("GameController");
			goals = control.GetComponent("GoalFlags");
			fin1 = this.transform.FindChild("Fin1").gameObject;
			fin2 = this.transform.FindChild("Fin2").gameObject;
			fin1.GetComponent<MeshRenderer>().enabled = false;
			fin2.GetComponent<MeshRenderer>().enabled = false;
			// The body model is taken to be the first child of Body; ChangeTextures returns early
			// if goals was not found.
			ChangeTextures(this.transform.FindChild("Body").GetChild(0).gameObject);
		}

		public virtual void FixedUpdate () {
			TerritorialWander wander = (TerritorialWander)this.GetComponent("TerritorialWander");
			Transform body = this.transform.FindChild("Body");
			// The old model's world pose is captured before it is destroyed so that the
			// replacement appears in the same place.
			GameObject oldModel = body.GetChild(0).gameObject;
			GameObject nextModel = null;
			Vector3 bodyPos = oldModel.transform.position;
			Quaternion bodyRot = oldModel.transform.rotation;
			if((wander.posturing == true) && (isPosturing == false)){
				if(debugLog) Debug.Log("Changing to posturing position");
				// Object.Destroy is deferred to the end of the frame, so the new model sits beside
				// the old one until then and becomes child 0 only after the old one is removed.
				Destroy(oldModel);
				nextModel = (GameObject)Instantiate(postureModel, bodyPos, bodyRot);
				nextModel.transform.parent = body;
				// Flipping the flag here makes both values agree, so the next FixedUpdate does
				// nothing until wander.posturing changes again.
				isPosturing = true;
				// Scale is set after parenting, so the 1.5 factor is relative to Body.
				nextModel.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				ChangeTextures(nextModel);
				// Fixed local offsets, mirrored rotations of 45.84 degrees about Y and a Y scale
				// of 0.677 lay the fins out for the posturing model.
				fin1.transform.localPosition = new Vector3(0.5418f, 0.052f, -0.12f);
				fin2.transform.localPosition = new Vector3(-0.6956f, 0.052f, -0.12f);
				if(debugLog) {
					Debug.Log ("About to swich to posturing fins, localEulerAngles: ");
					Debug.Log ("LEA Fin1: " + fin1.transform.localEulerAngles);
					Debug.Log ("LEA Fin2: " + fin2.transform.localEulerAngles);
					Debug.Log ("LR Fin1: " + fin1.transform.localRotation);
					Debug.Log ("LR Fin2: " + fin2.transform.localRotation);
				}
				fin1.transform.localRotation = Quaternion.Euler(0,-45.84f,0);
				fin2.transform.localRotation = Quaternion.Euler(0,45.84f,0);
				fin1.transform.localScale = new Vector3(0.063f, 0.677f, 1.4f);
				fin2.transform.localScale = new Vector3(0.063f, 0.677f, 1.4f);
			} else if ((wander.posturing == false)&&(isPosturing == true)) {
				if(debugLog) Debug.Log("Changing to calm position");
				Destroy(oldModel);
				nextModel = (GameObject)Instantiate(calmModel, bodyPos, bodyRot);
				nextModel.transform.parent = body;
				isPosturing = false;
				nextModel.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				ChangeTextures(nextModel);
				// The calm layout puts the fins back at zero rotation and gives them the smaller
				// 0.377 Y scale.
				fin1.transform.localPosition = new Vector3(0.1362f, 0.052f, -0.378f);
				fin2.transform.localPosition = new Vector3(-0.1973f, 0.052f, -0.378f);
				fin1.transform.localRotation = Quaternion.Euler (0, 0, 0);
				fin2.transform.localRotation = Quaternion.Euler (0, 0, 0);
				if(debugLog) {
					Debug.Log ("Switched to calm fins, localEulerAngles: ");
					Debug.Log ("LEA Fin1: " + fin1.transform.localEulerAngles);
					Debug.Log ("LEA Fin2: " + fin2.transform.localEulerAngles);
					Debug.Log ("LR Fin1: " + fin1.transform.localRotation);
					Debug.Log ("LR Fin2: " + fin2.transform.localRotation);
				}
				fin1.transform.localScale = new Vector3(0.063f, 0.377f, 1.4f);
				fin2.transform.localScale = new Vector3(0.063f, 0.377f, 1.4f);
			}
		}

		/// <summary>
		/// No-argument overload, called by TerritorialSpawn after instantiation; it targets
		/// whatever is currently the first child of Body.
		/// </summary>
		public virtual void ChangeTextures () {
			GameObject body = this.gameObject.transform.FindChild("Body").GetChild(0).gameObject;
			ChangeTextures(body);
		}

		public virtual void ChangeTextures (GameObject body) {
			// goals is assigned only in Start, so a call made before Start has run leaves
			// materials unchanged.
			if(goals == null) return;
			var currCreature = goals.currentCreature;
			MeshRenderer mats = body.GetComponent<MeshRenderer>();
			Material[] newMats = null;
			// The Senses renderer is shown only when currentCreature is 0, alongside the red
			// material set.
			MeshRenderer Sens = this.transform.FindChild("Senses").gameObject.GetComponent<MeshRenderer>();
			if(currCreature == 0){
				newMats = redTextures;
				Sens.enabled = true;
			} else {
				newMats = standTextures;
				Sens.enabled = false;
			}
			// The renderer's whole materials array is replaced, and the FinDamage component on
			// this transform's second child is then asked to set its colour.
			mats.materials = newMats;
			((dynamic)this.transform.GetChild(1).gameObject.GetComponent("FinDamage")).setColor();
		}
	}
