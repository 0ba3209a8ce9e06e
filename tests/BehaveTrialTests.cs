/*
 * Checks a behaviour tree that BLBasicTrial builds for a trial agent. The first test drives it
 * through an agent component over scene frames. The others tick the tree directly with recorder
 * agents. Each recorder subclass declares a different set of per-node handlers: tick methods, an
 * init method, or a MoveAction property. The tests check which handlers the tree calls, what each
 * Tick returns and which node it leaves active. Host, inherited from SceneTest, runs the frames
 * and collects the logs.
 */
using System.Collections.Generic;
using Behave.Runtime;
using UnityEngine;
using Xunit;
using Tree = Behave.Runtime.Tree;

public class BehaveTrialTests : SceneTest
{
    [Fact]
    public void TheAgentRunsTheTreesSequenceOneNodeATickAndStartsOver()
    {
        // The white material gives a baseline, so the test can see the colour action switch the
        // renderer to agent.color.
        var fish = new GameObject("Trial Fish");
        fish.AddComponent<MeshRenderer>().material = new Material("") { color = Color.white };
        var agent = fish.AddComponent<BasicTrialAgent>();
        agent.color = Color.green;
        agent.destination = new Vector3(0, 0, 0.05f);

        // Across the frames the test expects this: first the log line with the colour still white,
        // then green with no movement yet, then Move partway at z 0.04, then z 0.05 with no new
        // logs, and finally the first action logged again as the tree restarts.
        Host.Frame();
        Assert.Contains("Trial Fish runs its first action", Host.Logs);
        Assert.Equal(Color.white, fish.renderer.material.color);
        Host.Frame();
        Assert.Equal(Color.green, fish.renderer.material.color);
        Assert.Equal(Vector3.zero, fish.transform.position);
        Host.Frame(2);
        Assert.Equal(0.04f, fish.transform.position.z, 4);   // Move is Running
        // Clearing the logs lets the empty check after the next frame prove that Move's final step
        // logs nothing.
        Host.Logs.Clear();
        Host.Frame();
        Assert.Equal(0.05f, fish.transform.position.z, 4);   // Move succeeded: the run is over
        Assert.Empty(Host.Logs);
        Host.Frame();
        Assert.Contains("Trial Fish runs its first action", Host.Logs);
    }

    // Records what the tree hands to the agent; handlers are added by the subclasses below.
    class Recorder : IAgent
    {
        /// <summary>
        /// Every Tick and Reset the tree makes on the agent is appended in order, so a test can
        /// compare the whole sequence.
        /// </summary>
        public readonly List<string> calls = new List<string>();
        // The decorator (id 5) lets its action run; every other node succeeds.
        public BehaveResult Tick(Tree sender, bool init)
        {
            // An entry reads like "Tick 5 True": the active node id, then the init flag.
            calls.Add("Tick " + sender.ActiveID + " " + init);
            return sender.ActiveID == 5 ? BehaveResult.Failure : BehaveResult.Success;
        }
        public void Reset(Tree sender) => calls.Add("Reset");
    }

    class SkippingAgent : Recorder
    {
        /// <summary>
        /// The decorator handler reports Success, yet the test expects the tree to fail without
        /// ever reaching the first action.
        /// </summary>
        public BehaveResult TickFirstActionConditionDecorator(Tree sender) => BehaveResult.Success;
        public BehaveResult TickConditionalFirstActionAction(Tree sender) { calls.Add("first action"); return BehaveResult.Success; }
    }

    class InitAgent : Recorder
    {
        /// <summary>
        /// With the decorator reporting Failure the first action runs. The init handler below
        /// returns Success, which the test expects to end ChangeColor before its tick handler is
        /// ever called.
        /// </summary>
        public BehaveResult TickFirstActionConditionDecorator(Tree sender) => BehaveResult.Failure;
        public BehaveResult TickConditionalFirstActionAction(Tree sender) => BehaveResult.Success;
        public BehaveResult InitChangeColorAction(Tree sender, string s, float f, IAgent agent, object data) => BehaveResult.Success;
        public BehaveResult TickChangeColorAction(Tree sender) { calls.Add("change colour"); return BehaveResult.Running; }
    }

    class PropertyAgent : Recorder
    {
        /// <summary>
        /// Move stays Running until a test sets this; the tree's reset later writes back through
        /// the setter.
        /// </summary>
        public BehaveResult MoveAction { get; set; } = BehaveResult.Running;
    }

    /// <summary>
    /// Every test builds the same Tree1 bound to its agent, so handler lookup depends only on the
    /// methods that agent declares.
    /// </summary>
    static Tree Made(IAgent agent) => BLBasicTrial.InstantiateTree(BLBasicTrial.TreeType.TrialBehaviors_Tree1, agent);

    [Fact]
    public void TheDecoratorIsReadInvertedAndASuccessfulInitEndsItsNode()
    {
        var skipping = new SkippingAgent();
        Tree tree = Made(skipping);
        // The decorator's Success is read inverted, so the whole tick fails and "first action" is
        // never recorded.
        Assert.Equal(BehaveResult.Failure, tree.Tick(skipping, tree, null));
        Assert.DoesNotContain("first action", skipping.calls);

        var init = new InitAgent();
        tree = Made(init);
        // The first tick passes the decorator and the first action. The second is still Running,
        // with ChangeColor as the active component.
        Assert.Equal(BehaveResult.Running, tree.Tick(init, tree, null));
        Assert.Equal(BehaveResult.Running, tree.Tick(init, tree, null));   // ChangeColor ended by its init
        Assert.Equal("ChangeColor", ((Behave.Assets.Component)tree.ActiveAssetComponent).Name);
        Assert.DoesNotContain("change colour", init.calls);
    }

    [Fact]
    public void UnboundNodesFallBackToTheAgentAndAPropertyTicksAndResets()
    {
        var agent = new PropertyAgent();
        Tree tree = Made(agent);
        Assert.Equal(BehaveResult.Running, tree.Tick(agent, tree, null));   // decorator and first action: agent.Tick
        // Both unbound nodes go to agent.Tick on their first tick (decorator 5, then action 1,
        // each with init true), followed by three Reset calls.
        Assert.Equal(new[] { "Tick 5 True", "Tick 1 True", "Reset", "Reset", "Reset" }, agent.calls);
        Assert.Equal(BehaveResult.Running, tree.Tick(agent, tree, null));   // ChangeColor: agent.Tick
        Assert.Equal(BehaveResult.Running, tree.Tick(agent, tree, null));   // Move: the property's getter
        // Action id 3 is Move, whose result came from the MoveAction getter.
        Assert.Equal(3, tree.LastTickedAction);
        // Once the property reports Success, Move finishes the run and the tree's tick succeeds.
        agent.MoveAction = BehaveResult.Success;
        Assert.Equal(BehaveResult.Success, tree.Tick(agent, tree, null));
        Assert.Equal(BehaveResult.Failure, agent.MoveAction);               // reset through the setter
    }

    [Fact]
    public void AForwardForAnIdWithoutANodeIsLogged()
    {
        var agent = new Recorder();
        Tree tree = Made(agent);
        // The tree is expected to log, not throw, when id 4 has no matching node. The message
        // states the flags the tree holds for that id.
        tree.SetTickForward(4, (TickForwardShort)(sender => BehaveResult.Success));
        Assert.Contains("Unable to register tick forward for ID 4 - IsAction: True, IsDecorator: False.", Host.Logs);
    }
}
