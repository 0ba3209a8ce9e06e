using UnityEngine;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

/// <summary>
/// The agent the trial tree runs for. It makes the tree in Start and ticks it every frame; the
/// tree's ReflectForwards binds each node to the handler named after it.
/// </summary>
[System.Serializable]
public class BasicTrialAgent : MonoBehaviour, IAgent
{
	public bool firstActionAllowed = true;	// the condition that lets the first action run
	public Color color = Color.red;			// the colour ChangeColor gives the object
	public Vector3 destination;				// where Move takes the object
	public float speed = 1;					// Move's speed, in units a second

	private Tree tree;

	public void Start()
	{
		tree = BLBasicTrial.InstantiateTree(BLBasicTrial.TreeType.TrialBehaviors_Tree1, this);
	}

	public void Update()
	{
		tree.Tick(this, tree, null);
	}

	// The tree reads this decorator inverted: Failure lets the first action run; Success fails the
	// whole sequence, so the object neither changes colour nor moves.
	public BehaveResult TickFirstActionConditionDecorator(Tree sender)
	{
		return firstActionAllowed ? BehaveResult.Failure : BehaveResult.Success;
	}

	public BehaveResult TickConditionalFirstActionAction(Tree sender)
	{
		Debug.Log(gameObject.name + " runs its first action");
		return BehaveResult.Success;
	}

	public BehaveResult TickChangeColorAction(Tree sender)
	{
		renderer.material.color = color;
		return BehaveResult.Success;
	}

	public BehaveResult TickMoveAction(Tree sender)
	{
		Vector3 way = destination - transform.position;
		float step = speed * Time.deltaTime;
		if (way.magnitude <= step) {
			transform.position = destination;
			return BehaveResult.Success;
		}
		transform.position = transform.position + way.normalized * step;
		return BehaveResult.Running;
	}

	// A node with no handler of its own cannot run.
	public BehaveResult Tick(Tree sender, bool init)
	{
		Debug.Log("No handler for node " + sender.ActiveID + " of " + sender.Name);
		return BehaveResult.Failure;
	}

	public void Reset(Tree sender)
	{
	}
}
