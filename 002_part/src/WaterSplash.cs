/*
 * Reacts to the player's creature crossing this trigger volume. Entering plays the exitWaterSound
 * clip and, for creature 1, stops its RushingSound. Leaving plays enterWaterSound, scales the
 * creature's velocity by waterSlowdown and, for creature 1, restarts RushingSound. Both handlers
 * share the player and goals objects cached in Start and work on the player's first child, whose
 * AudioSource is stored in aud.
 */
using UnityEngine;

[System.Serializable]
public class WaterSplash : MonoBehaviour {
	
	public AudioClip exitWaterSound;
	public AudioClip enterWaterSound;
	public float waterSlowdown;

	/// <summary>
	/// Looked up by name in Start, and again in either trigger handler while still null, so a
	/// Player created later is still found.
	/// </summary>
	private object player;
	private object goals;
	private object aud;
	
	public virtual void Start () {
		player = GameObject.Find("Player");
		// Requires a GameController with GoalFlags; its currentCreature value selects the
		// RushingSound handling.
		goals = GameObject.Find("GameController").GetComponent("GoalFlags");
	}
	
	public virtual void OnTriggerEnter (Collider c) {
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(player, null)) {
			player = GameObject.Find("Player");
		}
		// Only colliders named Body count, and IsChildOf also accepts the Player object itself;
		// other objects passing through are ignored.
		if (c.name == "Body") {
			Transform t = c.transform;
			object playerTransform = UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform");
			// The transform comes back as an object and is cast, or coerced by the runtime when it
			// is not already a Transform.
			if (t.IsChildOf((playerTransform is Transform ? ((Transform) playerTransform) : ((Transform) Boo.Lang.Runtime.RuntimeServices.Coerce(playerTransform, typeof(Transform)))))) {
				aud = UnityScript.Lang.UnityRuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform"), "GetChild", new object[] {
					0}), "GetComponent", new object[] {
					"AudioSource"}, typeof(MonoBehaviour));
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(goals, "currentCreature"), 1)) {
					UnityScript.Lang.UnityRuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform"), "GetChild", new object[] {
						0}), "FindChild", new object[] {
						"RushingSound"}), "GetComponent", new object[] {
						"AudioSource"}), "Stop", new object[] {}, typeof(MonoBehaviour));
				}
				// Without an AudioSource on the first child the splash is skipped and an error is
				// logged.
				if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(aud, null)) {
					Boo.Lang.Runtime.RuntimeServices.SetProperty(aud, "clip", exitWaterSound);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(aud, "loop", false);
					UnityScript.Lang.UnityRuntimeServices.Invoke(aud, "Play", new object[] {}, typeof(MonoBehaviour));
				}
				else {
					Debug.Log("Error: Trying to play splash sound on creature with no audio source");
				}
			}
		}
	}
	
	public virtual void OnTriggerExit (Collider c) {
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(player, null)) {
			player = GameObject.Find("Player");
		}
		if (c.name == "Body") {
			Transform t = c.transform;
			object playerTransform = UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform");
			if (t.IsChildOf((playerTransform is Transform ? ((Transform) playerTransform) : ((Transform) Boo.Lang.Runtime.RuntimeServices.Coerce(playerTransform, typeof(Transform)))))) {
				aud = UnityScript.Lang.UnityRuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform"), "GetChild", new object[] {
					0}), "GetComponent", new object[] {
					"AudioSource"}, typeof(MonoBehaviour));
				if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(aud, null)) {
					Boo.Lang.Runtime.RuntimeServices.SetProperty(aud, "clip", enterWaterSound);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(aud, "loop", false);
					UnityScript.Lang.UnityRuntimeServices.Invoke(aud, "Play", new object[] {}, typeof(MonoBehaviour));
				}
				// Multiplies the creature's velocity by waterSlowdown on leaving: with 0.5, (4, 0,
				// 2) becomes (2, 0, 1); a value of 1 leaves it unchanged and 0 stops it.
				object v = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform"), "GetChild", new object[] {
					0}), "rigidbody"), "velocity"), waterSlowdown);
				object creature = UnityScript.Lang.UnityRuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform"), "GetChild", new object[] {
					0}, typeof(MonoBehaviour));
				object body = UnityScript.Lang.UnityRuntimeServices.GetProperty(creature, "rigidbody");
				Boo.Lang.Runtime.RuntimeServices.SetProperty(body, "velocity", v);
				// After the velocity write, passes the updated body back through the runtime's
				// value-type propagation for the creature's rigidbody member.
				UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {
					new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(creature, "rigidbody", body)});
				// Creature 1 has the AudioSource on its RushingSound child started again, matching
				// the stop on entry.
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(goals, "currentCreature"), 1)) {
					UnityScript.Lang.UnityRuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "transform"), "GetChild", new object[] {
						0}), "FindChild", new object[] {
						"RushingSound"}), "GetComponent", new object[] {
						"AudioSource"}), "Play", new object[] {}, typeof(MonoBehaviour));
				}
				else {
					Debug.Log("Error: Trying to play splash sound on creature with no audio source");
				}
			}
		}
	}
	
	public virtual void Main () {
	}
	
}
