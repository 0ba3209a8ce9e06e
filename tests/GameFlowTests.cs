/*
 * Drives a built level through goals, tutorials, pausing, creature switching, the scent view and
 * the diagnostic components. Each test makes a fresh Level, runs frames with Host.Frame so the
 * components start and update, and presses buttons with Press. Results are read back from the goal
 * arrays, the GUI sound source, the names of drawn textures and the log. Goal calls and button
 * presses only show their effects after enough frames have run, so the frame counts between steps
 * are part of what each test checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameFlowTests : SceneTest
{
    /// <summary>
    /// Returns the first drawn texture named like Level's tutorial textures ("message 0" to
    /// "message 9"), or null when none is drawn, which is how a dismissed tutorial is detected.
    /// </summary>
    static string Shown() => Drawn().FirstOrDefault(n => n.StartsWith("message"));

    /// <summary>
    /// Goal triggers are sent the sphere collider that CreaturePrefab puts on the creature's "Body"
    /// child.
    /// </summary>
    static Collider BodyOf(GameObject creature) => creature.transform.FindChild("Body").GetComponent<SphereCollider>();

    [Fact]
    public void GoalTriggersMarkTheirGoalWithItsSoundQueueTutorialsAndUnlockTheNextCreature()
    {
        var level = new Level();
        var nest = new GameObject("Nest").AddComponent<DefensiveNestGoal>();
        var food = new GameObject("Food").AddComponent<DefensiveFoodGoal>();
        var zone = new GameObject("Zone").AddComponent<ZoneGoalScript>();
        (zone.charToActivate, zone.goalNumber) = ("Defensive(Clone)", 2);
        // Two frames let the goal components start and the player's creature be made before its
        // body is looked up.
        Host.Frame(2);
        Collider body = BodyOf(level.Creature);

        // SendMessage calls OnTriggerEnter on the nest's components with the body collider, as a
        // physical overlap would.
        nest.gameObject.SendMessage("OnTriggerEnter", body);
        Assert.Equal(new[] { true, false, false }, level.goals.creatureGoalsDefensive);
        Assert.True(level.guiSfx.isPlaying);
        Assert.Equal("goal complete", level.guiSfx.clip.name);
        food.gameObject.SendMessage("OnTriggerEnter", body);
        // Creature 1 is not the current creature, so this call only logs the mismatch; the ribbon
        // goals stay unset.
        level.goals.CompleteGoal(1, 0);
        Assert.Contains("ERROR: Trying to unlock goal 0 on creature 1 when we are creature 0", Host.Logs);
        Assert.Equal(new[] { false, false, false }, level.goals.creatureGoalsRibbon);
        // After nest and food the first creature still has goal 2 open, so nothing new is unlocked
        // yet.
        Assert.Equal(new[] { true, false, false }, level.goals.creaturesUnlocked);
        zone.gameObject.SendMessage("OnTriggerEnter", body);
        // With all three defensive goals done, creature 1 is unlocked and the unlock sound
        // replaces the goal sound.
        Assert.Equal(new[] { true, true, true }, level.goals.creatureGoalsDefensive);
        Assert.Equal(new[] { true, true, false }, level.goals.creaturesUnlocked);
        Assert.Equal("creature unlocked", level.guiSfx.clip.name);

        // The goals queued tutorials; each pause press dismisses one, and messages 2 and 4 are
        // only checked after two further frames.
        Assert.Equal("message 1", Shown());
        Press("pause");
        Host.Frame(2);
        Assert.Equal("message 2", Shown());
        Press("pause");
        Assert.Equal("message 3", Shown());
        Press("pause");
        Host.Frame(2);
        Assert.Equal("message 4", Shown());
    }

    [Fact]
    public void ARepeatedGoalMakesNoSecondSoundAndTheLastCreatureUnlocksNothing()
    {
        var level = new Level();
        Host.Frame();
        level.goals.CompleteGoal(0, 0);
        // Stopping the first sound lets isPlaying show whether the repeated goal played anything.
        level.guiSfx.Stop();
        level.goals.CompleteGoal(0, 0);
        Assert.False(level.guiSfx.isPlaying);

        // Setting the current creature to 2 keeps the calls below from hitting the
        // creature-mismatch error.
        level.goals.currentCreature = 2;
        for (int goal = 0; goal < 3; goal++) level.goals.CompleteGoal(2, goal);
        Assert.Equal("creature unlocked", level.guiSfx.clip.name);
        // There is no creature after index 2, so finishing its goals plays the unlock sound but
        // changes no unlock flag.
        Assert.Equal(new[] { true, false, false }, level.goals.creaturesUnlocked);
    }

    [Fact]
    public void TheDefensivePanelDrawsTheBackdropAndTheUnfinishedGoals()
    {
        var level = new Level();
        var panel = new GameObject("Panel");
        // The panel sits under the controller, which holds the GoalFlags the panel reflects.
        panel.transform.parent = level.controller.transform;
        var gui = panel.AddComponent<DefensiveGUI>();
        (gui.backdrop, gui.nestImage, gui.foodImage, gui.defdImage) = (Texture("backdrop"), Texture("nest"), Texture("food"), Texture("defend"));
        Host.Frame();
        level.goals.CompleteGoal(0, 1);
        Host.Frame();
        Assert.Subset(Drawn().ToHashSet(), new[] { "backdrop", "nest", "defend" }.ToHashSet());
        // Goal 1 is the food goal, so only its image drops out while the backdrop and the other
        // goal images stay drawn.
        Assert.DoesNotContain("food", Drawn());
    }

    [Fact]
    public void TutorialsPauseUntilDismissedAndPauseShowsTheCreaturesScreenWithCheckmarks()
    {
        var level = new Level();
        Host.Frame(2);
        var mover = level.Creature.GetComponent<RigidbodyMover>();
        Assert.Equal("message 1", Shown());
        // The first tutorial stops time and disables the creature's mover until it is dismissed.
        Assert.Equal(0, Time.timeScale);
        Assert.False(mover.enabled);
        level.goals.CompleteGoal(0, 0);
        Host.Frame(3);
        // A goal completed while a tutorial is up does not replace the message being shown.
        Assert.Equal("message 1", Shown());

        Press("pause");
        Host.Frame(2);
        Assert.Equal("message 2", Shown());
        Press("pause");
        Host.Frame();
        Assert.Null(Shown());
        Assert.Equal(1, Time.timeScale);
        Assert.True(mover.enabled);

        Press("pause");
        // Pausing shows the pause screen for creature 0 and one checkmark, for the goal completed
        // earlier in this test.
        Assert.Equal(new[] { "pause screen 0", "checkmark 0" }, Drawn());
        Assert.Equal(0, Time.timeScale);
        Assert.False(mover.enabled);
        Press("pause");
        Assert.Empty(Drawn());
        Assert.True(mover.enabled);

        // Escape loads the main menu scene.
        Press("escape");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void SwitchingPutsTheNextUnlockedCreatureInTheOldBodysPlace()
    {
        var level = new Level();
        Host.Frame(2);
        // Dismisses the first tutorial so time runs and the mover works.
        Press("pause");
        GameObject first = level.Creature;
        (first.GetComponent<RigidbodyMover>().acc, first.GetComponent<RigidbodyMover>().turnSlowDown) = (20, 0.1f);
        Input.SetButton("d", true);
        Host.Frame(5);
        Input.SetButton("d", false);
        // Holding "d" for five frames turns the creature to a yaw of 10 degrees, compared to three
        // decimal places.
        Assert.Equal(10, first.transform.rotation.eulerAngles.y, 3);
        first.transform.position = new Vector3(3, 1, 2);
        Press("switchForward");
        // Only creature 0 is unlocked, so switching forward leaves the same creature in place.
        Assert.Same(first, level.Creature);
        Assert.Equal("sky scent", RenderSettings.skybox.name);

        level.goals.creaturesUnlocked[1] = true;
        Press("switchForward");
        Assert.Equal(1, level.player.transform.childCount);
        Assert.Equal("Ribbonfish(Clone)", level.Creature.name);
        // The new creature takes the old one's position, the old one is destroyed (Unity's ==
        // reports destroyed objects as null), and the skybox returns to the default.
        Assert.Equal(new Vector3(3, 1, 2), level.Creature.transform.position);
        Assert.True(first == null);
        Assert.Equal(1, level.goals.currentCreature);
        Assert.Equal("sky", RenderSettings.skybox.name);
        Host.Frame(2);
        // The new creature brings its own first tutorial.
        Assert.Equal("message 5", Shown());
    }

    [Fact]
    public void SwitchingBackFromTheFirstCreatureWrapsToTheLast()
    {
        var level = new Level();
        Host.Frame(2);
        // With "u" held, switching back from creature 0 lands on creature 2, the last, although
        // the Level starts with only creature 0 unlocked.
        Input.SetButton("u", true);
        Press("switchBack");
        Assert.Equal("CaveDweller(Clone)", level.Creature.name);
        Assert.Equal(2, level.goals.currentCreature);
    }

    [Fact]
    public void TheScentViewSwapsTexturesShowsScentObjectsAndRetexturesCreatures()
    {
        var level = new Level();
        // Level makes the "AI Characters" object; the pather hierarchy under it is built here.
        var pather = Child(Child(GameObject.Find("AI Characters"), "Pathers"), "Pather");
        pather.AddComponent<HealthAndDefense>();
        pather.AddComponent<ParticleAnimator>();
        var particles = pather.AddComponent<ParticleRenderer>();
        var model = Child(Child(pather, "Body"), "Model").AddComponent<MeshRenderer>();
        var changes = pather.AddComponent<DefendChanges>();
        Material green = new Material("") { name = "green" }, plain = new Material("") { name = "plain" };
        (changes.greenMats, changes.standMats) = (new[] { green }, new[] { plain });
        Host.Frame();
        // Resetting the model after a frame makes the later green material a result of the
        // environment change alone.
        model.sharedMaterials = new[] { plain };
        particles.enabled = false;
        var boulder = Child(level.rocks, "Boulder").AddComponent<MeshRenderer>();
        // The boulder has two materials while the rock texture arrays hold one, which produces the
        // unequal-count warning and leaves its second material untextured.
        boulder.sharedMaterials = new[] { new Material(""), new Material("") };

        level.scent.changeEnvironment("Defensive");
        Assert.Equal(new[] { "ground scent 0", "ground scent 1" }, level.terrain.splatPrototypes.Select(s => s.texture.name));
        Assert.Equal("grass scent 0", level.terrain.detailPrototypes[0].prototypeTexture.name);
        Assert.Equal("sky scent", RenderSettings.skybox.name);
        Assert.All(level.rocks.transform.Cast<Transform>(), r => Assert.Equal("rock scent 0", r.GetComponent<MeshRenderer>().material.mainTexture.name));
        Assert.True(level.scentObjects.transform.GetChild(0).gameObject.active);
        Assert.Contains("Warning: trying to set textures on an environment object with unequal number of textures. Proceeding anyway.", Host.Logs);
        Assert.Null(boulder.materials[1].mainTexture);
        Assert.Equal(new[] { green }, model.sharedMaterials);
        Assert.True(particles.enabled);
        // This error is logged during the same change; Level builds no tree, moss or cave-platform
        // objects.
        Assert.Contains("Error: Trying to change texture on a nonexistant group", Host.Logs);

        level.scent.changeEnvironment("Default");
        Assert.Equal("ground 0", level.terrain.splatPrototypes[0].texture.name);
        Assert.Equal("sky", RenderSettings.skybox.name);
        // Child 1 of the rocks is "Rock 1", restored to its default texture.
        Assert.Equal("rock 0", level.rocks.transform.GetChild(1).GetComponent<MeshRenderer>().material.mainTexture.name);
        Assert.False(level.scentObjects.transform.GetChild(0).gameObject.active);
    }

    [Fact]
    public void DiagnosticsLogInputAndSphereCastsAndMoveUpCopiesTheMotor()
    {
        var pad = new GameObject("Pad").AddComponent<ControllerTest>();
        pad.showMoveAxis = true;
        Input.SetButton("bite", true);
        Input.SetAxis("moveX", 0.5f);
        Host.Frame();
        Assert.Contains("Bite/A Pressed", Host.Logs);
        Assert.Contains("Move Axis, Horiz: 0.5, Vert: 0", Host.Logs);

        // This caster is made before the ball exists, so it logs False; the second caster, made
        // after, logs True.
        new GameObject("Missing Caster").AddComponent<SphereCastTest>();
        var ball = new GameObject("Ball");
        ball.transform.position = new Vector3(0, 5, 1.8f);
        ball.AddComponent<SphereCollider>();
        new GameObject("Caster").AddComponent<SphereCastTest>();
        Assert.Equal(new[] { "False", "True" }, Host.Logs.TakeLast(2));

        var body = new GameObject("Motor Body");
        body.AddComponent<Rigidbody>();
        var movement = body.AddComponent<CharacterMotor>().movement;
        (movement.maxForwardSpeed, movement.maxSidewaysSpeed, movement.maxBackwardsSpeed) = (6, 5, 4);
        (movement.maxGroundAcceleration, movement.maxAirAcceleration, movement.gravity, movement.maxFallSpeed) = (30, 20, 10, 25);
        var up = body.AddComponent<MoveUp>();
        Host.Frame();
        // MoveUp's fields must hold the CharacterMotor movement values after one frame, in this
        // order.
        Assert.Equal(new float[] { 6, 5, 4, 30, 20, 10, 25 }, new[] { up.maxFSp, up.maxSSp, up.maxBSp, up.maxGAcc, up.maxAAcc, up.grav, up.maxFallSp });
    }
}
