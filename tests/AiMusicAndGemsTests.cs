/*
 * Exercises the creature AI, music and gem scripts inside a simulated scene. Each test builds
 * GameObjects by hand, sets the fields an inspector would set, activates them and steps frames
 * with Host.Frame, then asserts on positions, colours, health, flags and clip names. Contacts are
 * produced by sending OnTriggerEnter, OnTriggerStay or OnTriggerExit messages with a chosen
 * collider. The static helpers build the objects the tests share: swimmers, node groups and whole
 * pather and territorial prefabs. Host.Clear wipes the scene so one test can run several separate
 * scenarios in turn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test method builds its own scene from scratch, so no test depends on another's objects.
/// </summary>
public class AiMusicAndGemsTests : SceneTest
{
    /// <summary>
    /// Gives any creature the movement setup the AI scripts drive; the predator, prey, pather and
    /// territorial builders all reuse it.
    /// </summary>
    static MovementFunctions Swimmer(GameObject creature)
    {
        // Tests read creature.rigidbody.velocity later, so each swimmer needs this body.
        creature.AddComponent<Rigidbody>();
        // The tuple that follows sets acc 5, speed 3, atTargetDist 0.5, slowDownDist 1 and
        // rotationMultiplier 10; callers may then raise slowDownDist on the returned component.
        var move = creature.AddComponent<MovementFunctions>();
        (move.acc, move.speed, move.atTargetDist, move.slowDownDist, move.rotationMultiplier) = (5, 3, 0.5f, 1, 10);
        return move;
    }

    // An inactive swimmer at (0, 1, 0) with the sphere its AI colours by its state; it wakes once
    // the AI's inspector values are set.
    static MeshRenderer SwimmerWithSphere(GameObject creature, string sphereName)
    {
        creature.active = false;
        creature.transform.position = new Vector3(0, 1, 0);
        Swimmer(creature);
        // The sphere is a named child of the creature, and that name decides which sense the AI
        // looks up, for example SensorySphere for prey and Sphere for the predator.
        var sphere = Child(creature, sphereName).AddComponent<MeshRenderer>();
        // A material is set so that later asserts can compare sphere.material.color.
        sphere.material = new Material("");
        return sphere;
    }

    /// <summary>
    /// Builds a parent object with one child named Node per point; the result serves as a WanderAI
    /// nodeGroup, a PathAI path entry or a territory.
    /// </summary>
    static GameObject Nodes(string name, params Vector3[] points)
    {
        var group = new GameObject(name);
        // Each child gets its own world position; with no points the group is empty.
        foreach (var p in points) Child(group, "Node").transform.position = p;
        return group;
    }

    // Puts a simple AI's creature within atTargetDist of its target, short of the exact point,
    // runs a frame and asserts that a new target is picked; returns it.
    static Vector3 ArriveAndPick(MonoBehaviour ai)
    {
        // Reads the private currentTarget field by reflection; if the AI has no such field,
        // GetField returns null and GetValue throws.
        var field = ai.GetType().GetField("currentTarget", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        var target = (Vector3)field.GetValue(ai);
        // Sets the creature 0.3 along x from the target, which is inside the 0.5 atTargetDist that
        // Swimmer sets but not on the point itself.
        ai.transform.position = target + new Vector3(0.3f, 0, 0);
        Host.Frame();
        var picked = (Vector3)field.GetValue(ai);
        // One frame at that spot must have replaced the target.
        Assert.True(picked != target);
        return picked;
    }

    /// <summary>
    /// Reuses a SphereCollider the object already has, so repeated trigger messages for one object
    /// carry the same collider.
    /// </summary>
    static Collider ColliderOf(GameObject g) => g.GetComponent<SphereCollider>() ?? g.AddComponent<SphereCollider>();

    [Fact]
    public void CreaturesSwimToAPointHungryPreyEatsAndRoamersDetourAroundObstacles()
    {
        // The first scenario has no AI, only direct SwimToTarget calls on a plain swimmer at the
        // origin.
        var swimmer = new GameObject("Swimmer");
        MovementFunctions move = Swimmer(swimmer);
        var target = new Vector3(6, 0, 0);
        Host.Frame();
        // The target is 6 units away, so the first call reports not yet arrived.
        Assert.False(move.SwimToTarget(target));
        Host.Frame();
        // A dot product above 0.99 means facing within about 8 degrees of +x, the direction of the
        // target.
        Assert.True(Vector3.Dot(swimmer.transform.forward, Vector3.right) > 0.99f);
        Assert.True(swimmer.rigidbody.velocity.x > 0);
        // Calls SwimToTarget once per frame, for up to 500 frames, until it returns true.
        for (int i = 0; i < 500 && !move.SwimToTarget(target); i++) Host.Frame();
        // Arrival is judged against the 0.5 atTargetDist.
        Assert.True(Vector3.Distance(swimmer.transform.position, target) <= 0.5f);

        var food = new GameObject("FoodPoint");
        food.transform.position = new Vector3(0, 1, 5);
        var prey = new GameObject("Prey");
        // The prey starts at (0, 1, 0), 5 units from the FoodPoint at (0, 1, 5).
        SwimmerWithSphere(prey, "SensorySphere");
        var hungry = prey.AddComponent<BasicPreyAI>();
        (hungry.newTargetDist, hungry.hungerInc, hungry.hungerLevel) = (2, 1, 80);
        // With hungerLevel 80 and hungerInc 1, the prey is woken; the loop then waits up to 500
        // frames for its hunger to reach 0.
        prey.active = true;
        for (int i = 0; i < 500 && hungry.hungerLevel > 0; i++) Host.Frame();
        Assert.Equal(0, hungry.hungerLevel);
        // Hunger falling to exactly 0 must coincide with the prey being within 1 unit of the food.
        Assert.True(Vector3.Distance(prey.transform.position, food.transform.position) < 1);

        // The protagonist sits 7 units from the predator's start along z.
        var protagonist = new GameObject("Protagonist");
        protagonist.transform.position = new Vector3(0, 1, -6);
        var predator = new GameObject("Predator");
        MeshRenderer sphere = SwimmerWithSphere(predator, "Sphere");
        var chaser = predator.AddComponent<BasicPredatorAI>();
        (chaser.senseFood, chaser.feedingDist, chaser.newTargetDist) = (true, 1, 2);
        predator.active = true;
        // senseFood is on, so after 60 frames the predator must have the sphere colour the test
        // expects and have moved toward the protagonist.
        Host.Frame(60);
        Assert.Equal(Color.yellow, sphere.material.color);
        // Starting at z 0, a z below -2 means more than 2 units of travel toward the protagonist
        // at z -6.
        Assert.True(predator.transform.position.z < -2);

        var grazer = new GameObject("Grazer");
        SwimmerWithSphere(grazer, "SensorySphere");
        var wanderer = grazer.AddComponent<BasicPreyAI>();
        (wanderer.newTargetDist, wanderer.hungerInc) = (2, 1);
        grazer.active = true;
        Host.Frame();
        // Hunger must already have risen in the first frame.
        float hunger = wanderer.hungerLevel;
        Assert.True(hunger > 0);
        // The new wander target picked on arrival lies above y 0.
        Assert.True(ArriveAndPick(wanderer).y > 0);
        // Hunger does not change across the frame in which the target was picked.
        Assert.Equal(hunger, wanderer.hungerLevel);
        // The territory is centred at (14, 3, 0) with scale 6 on each axis.
        var territory = new GameObject("Territory");
        (territory.transform.position, territory.transform.localScale) = (new Vector3(14, 3, 0), new Vector3(6, 6, 6));
        (chaser.senseFood, chaser.territoryObject) = (false, territory);
        // With senseFood off and a territory set, the predator's next target must lie within 3,
        // half the territory scale, of its centre.
        Assert.True(Vector3.Distance(ArriveAndPick(chaser), territory.transform.position) <= 3);

        Host.Clear();
        // Seeding with 7 makes the two draws below repeatable.
        Random.seed = 7;
        Vector3 final = Random.insideUnitSphere * 10, detour = Random.onUnitSphere;
        var obstacle = new GameObject("Obstacle");
        // The obstacle sits 2 units out along the direction of final, inside the collideDist of 3
        // set below.
        obstacle.transform.position = final.normalized * 2;
        obstacle.AddComponent<SphereCollider>();
        var roamer = new GameObject("Roamer");
        // The roamer is created inactive so the reseed can happen before its script starts drawing
        // random values.
        roamer.active = false;
        var roam = roamer.AddComponent<RoamingWithCollision>();
        (roam.atTargetDist, roam.newTargetDist, roam.adjustTargetDist) = (0.1f, 10, 1);
        (roam.collideDist, roam.speed, roam.rotationMultiplier) = (3, 1, 50);
        // Reseeding with 7 makes the roamer draw the same sequence as the draws above, so final
        // and detour are the values its script will get.
        Random.seed = 7;
        roamer.active = true;
        Host.Frame();
        // The roamer has not moved after its first frame.
        Assert.Equal(Vector3.zero, roamer.transform.position);
        Host.Frame(5);
        // Five frames later it must sit near one tenth of the detour direction, not on the way
        // toward final.
        AssertNear(detour * 0.1f, roamer.transform.position);
    }

    [Fact]
    public void HungerThresholdsDecideBetweenWanderingAndSeekingFood()
    {
        // The food point exists but is never reached here; only the state choice is checked.
        new GameObject("FoodPoint").transform.position = new Vector3(0, 1, 5);
        var prey = new GameObject("Prey");
        MeshRenderer sphere = SwimmerWithSphere(prey, "SensorySphere");
        var hungry = prey.AddComponent<BasicPreyAI>();
        (hungry.newTargetDist, hungry.hungerInc, hungry.hungerLevel) = (2, 0.1f, 70);
        // hungerLevel starts at 70 with hungerInc 0.1, so one frame takes it just past 70.
        prey.active = true;
        Host.Frame();
        Assert.Equal(Color.green, sphere.material.color);
        // The sphere was still green in the frame where hunger passed 70.
        Assert.True(hungry.hungerLevel > 70);
        // The colour changes to blue only on the frame after hunger passed 70.
        Host.Frame();
        Assert.Equal(Color.blue, sphere.material.color);

        // A second scenario in a fresh scene with a level playing.
        Host.Clear();
        new Level().Play(0);
        var pather = new GameObject("Pather");
        var patherHealth = pather.AddComponent<HealthAndDefense>();
        patherHealth.maxHealth = 100;
        var hunter = new GameObject("Antagonist");
        // The hunter sits on the only node of its hunting ground, so wandering does not move it
        // away.
        hunter.transform.position = new Vector3(0, 0, -1);
        Swimmer(hunter);
        hunter.AddComponent<WanderAI>().nodeGroup = Nodes("Hunting Ground", new Vector3(0, 0, -1));
        var predator = hunter.AddComponent<WanderingPredator>();
        (predator.hunger, predator.hungerMax, predator.hungerIncrement, predator.preyArr) = (49.95f, 50, 0.01f, new[] { "Pather" });
        var sense = Child(hunter, "Sense").AddComponent<WanderingPredatorSense>();
        // Hunger starts 0.05 under hungerMax with an increment of 0.01, so the bite has to wait.
        Host.Frame();
        // Delivers the pather's collider to the predator's sense by message, as physics would on
        // overlap.
        sense.gameObject.SendMessage("OnTriggerStay", ColliderOf(pather));
        // After five frames in total the pather is still at full health.
        Host.Frame(4);
        Assert.Equal(100, patherHealth.totalHealth);
        // Three frames later the bite has taken 10 health.
        Host.Frame(3);
        Assert.Equal(90, patherHealth.totalHealth);
    }

    [Fact]
    public void WanderersIdleAtNodesPredatorsBiteSensedPreyAndTheAttackZoneSendsOneAfterThePlayer()
    {
        // GiveHealth(0) prepares the level before the player is spawned by Play further down.
        var level = new Level();
        level.GiveHealth(0);
        var wanderer = new GameObject("WanderFish");
        Swimmer(wanderer);
        var mesh = wanderer.AddComponent<MeshRenderer>();
        mesh.material = new Material("");
        var wander = wanderer.AddComponent<WanderAI>();
        (wander.nodeGroup, wander.idleTime, wander.attemptTime) = (Nodes("Reef", new Vector3(4, 0, 0)), 0.5f, 10);
        // Colours the wanderer's mesh by its WanderAI state; the loops below wait on yellow and
        // then green.
        wanderer.AddComponent<TestWanderScript>();

        // The attack zone is given this parent and finds the predator among its children.
        var antagonists = new GameObject("Antagonists");
        var hunter = Child(antagonists, "Antagonist");
        Swimmer(hunter).slowDownDist = 20;   // no drag: it turns round under the slow-down push
        hunter.AddComponent<WanderAI>().nodeGroup = Nodes("Hunting Ground", new Vector3(0, 0, 8));
        var predator = hunter.AddComponent<WanderingPredator>();
        (predator.hunger, predator.hungerMax, predator.preyArr) = (50, 50, new[] { "Pather" });
        var sense = Child(hunter, "Sense").AddComponent<WanderingPredatorSense>();
        // The pather sits between the hunter at the origin and its single node at z 8.
        var pather = new GameObject("Pather");
        pather.transform.position = new Vector3(0, 0, 4);
        var patherHealth = pather.AddComponent<HealthAndDefense>();
        patherHealth.maxHealth = 100;
        var zone = new GameObject("DefensiveFoodGoalTrigger").AddComponent<PredatorAttackZone>();
        zone.antags = antagonists;
        // Play returns the player object, used for its body collider and health.
        GameObject me = level.Play(0);

        // Waits up to 300 frames for the wanderer to show yellow at its single node.
        for (int i = 0; i < 300 && mesh.material.color != Color.yellow; i++) Host.Frame();
        // While idle at the node, the wanderer is fully stopped and within atTargetDist 0.5 of (4,
        // 0, 0).
        Assert.Equal(Vector3.zero, wanderer.rigidbody.velocity);
        Assert.True(Vector3.Distance(wanderer.transform.position, new Vector3(4, 0, 0)) <= 0.5f);
        bool pickedAgain = false;
        // The flag stays true once green appears in any of the 40 frames, after the 0.5 idleTime.
        for (int i = 0; i < 40; i++) { Host.Frame(); pickedAgain |= mesh.material.color == Color.green; }
        Assert.True(pickedAgain);

        sense.gameObject.SendMessage("OnTriggerStay", ColliderOf(pather));
        // Stops at the first drop from 100.
        for (int i = 0; i < 300 && patherHealth.totalHealth == 100; i++) Host.Frame();
        Assert.Equal(90, patherHealth.totalHealth);
        // The bite costs the pather 10 health and takes the predator's hunger from 50 to 30.
        Assert.Equal(30, predator.hunger);

        // The player's Body collider in the zone sets the override on the predator and marks the
        // zone as followed at once, without a frame.
        zone.gameObject.SendMessage("OnTriggerStay", me.transform.FindChild("Body").GetComponent<SphereCollider>());
        Assert.True(predator.playerOverride && zone.beingFollowed);
        var myHealth = me.GetComponent<HealthAndDefense>();
        // Waits up to 500 frames for the sent predator to bite the player.
        for (int i = 0; i < 500 && myHealth.totalHealth == 100; i++) Host.Frame();
        Assert.Equal(90, myHealth.totalHealth);
        // After that one bite, both flags are cleared again.
        Assert.False(predator.playerOverride || zone.beingFollowed);

        // Marks the first two defensive goals as done, so this pass should complete the third.
        level.goals.creatureGoalsDefensive[0] = level.goals.creatureGoalsDefensive[1] = true;
        // The player is defending this time, which the goal loop below waits on.
        myHealth.defending = true;
        Host.Frame();
        zone.gameObject.SendMessage("OnTriggerStay", me.transform.FindChild("Body").GetComponent<SphereCollider>());
        for (int i = 0; i < 500 && !level.goals.creatureGoalsDefensive[2]; i++) Host.Frame();
        // Completing the third defensive goal unlocks the second creature and plays the clip of
        // that name on the GUI sound source.
        Assert.True(level.goals.creaturesUnlocked[1]);
        Assert.Equal("creature unlocked", level.guiSfx.clip.name);
    }

    [Fact]
    public void TheAttackZoneCoolsDownAfterThePlayerLeaves()
    {
        // Only the parent and its child predator matter here; the hunter needs no body or
        // movement.
        var antagonists = new GameObject("Antagonists");
        var hunter = Child(antagonists, "Antagonist").AddComponent<WanderingPredator>();
        hunter.enabled = false;
        var zone = new GameObject("Zone").AddComponent<PredatorAttackZone>();
        (zone.antags, zone.coolDown) = (antagonists, 1);
        // The collider sits on a Body child of an object named like an instantiated Defensive
        // prefab.
        var body = Child(new GameObject("Defensive(Clone)"), "Body").AddComponent<SphereCollider>();
        // Sixty frames run before the first entry.
        Host.Frame(60);
        // The first entry sets the override on the predator.
        zone.gameObject.SendMessage("OnTriggerStay", body);
        Assert.True(hunter.playerOverride);
        zone.gameObject.SendMessage("OnTriggerExit", body);
        // Ten frames after the exit, a new entry must not start a chase under a coolDown of 1.
        Host.Frame(10);
        zone.gameObject.SendMessage("OnTriggerStay", body);
        Assert.False(zone.beingFollowed);
        // Sixty frames after the exit, a new entry starts a chase again.
        Host.Frame(50);
        zone.gameObject.SendMessage("OnTriggerStay", body);
        Assert.True(zone.beingFollowed);
    }

    /// <summary>
    /// Builds, once, the prefab that both the placed pather and the spawn point's respawns come
    /// from; path is the node groups the PathAI walks.
    /// </summary>
    static GameObject PatherPrefab(GameObject[] path)
    {
        // Host.Prefab gives a prefab object, not a live creature; the test instantiates it
        // afterwards.
        GameObject pather = Host.Prefab("Pather");
        Swimmer(pather).slowDownDist = 10;   // no drag: it turns round under the slow-down push
        pather.AddComponent<AudioSource>();
        pather.AddComponent<HealthAndDefense>().maxHealth = 100;
        pather.AddComponent<ParticleAnimator>();
        pather.AddComponent<ParticleRenderer>();
        // The calm model already under Body is what DefendChanges swaps for the spiky one.
        Child(Child(pather, "Body"), "Calm(Clone)").AddComponent<MeshRenderer>();
        var changes = pather.AddComponent<DefendChanges>();
        (changes.greenMats, changes.standMats) = (new[] { new Material("") }, new[] { new Material("") });
        (changes.calmModel, changes.defendModel) = (Host.Prefab("Calm"), Host.Prefab("Spiky"));
        changes.calmModel.AddComponent<MeshRenderer>();
        changes.defendModel.AddComponent<MeshRenderer>();
        pather.AddComponent<PathAI>().pathObject = path;
        pather.AddComponent<DefendSounds>().warnClip = Clip("warning");
        pather.AddComponent<DefendingPather>().scaredTime = 1;
        // The sense treats only objects named Ribbonfish(Clone) as enemies and lists no friends.
        var sense = Child(pather, "SensoryCapsule").AddComponent<DefensiveSense>();
        (sense.friendArray, sense.enemyArray) = (new string[0], new[] { "Ribbonfish(Clone)" });
        return pather;
    }

    [Fact]
    public void PathersCrawlTheirPathRaiseSpikesWhenMenacedAndRespawnOnTheSamePath()
    {
        var level = new Level();
        // Node A is at x 3 and node B at x 6 on the path.
        GameObject[] path = { Nodes("Node A", new Vector3(3, 0, 0)), Nodes("Node B", new Vector3(6, 0, 0)) };
        GameObject prefab = PatherPrefab(path);
        // The pather must be a child of this clan object, since the respawn is looked up as the
        // clan's first child.
        var clan = Child(GameObject.Find("AI Characters"), "Pathers");
        // Instantiate at the origin, short of both nodes.
        var pather = (GameObject)Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        pather.name = "Pather";
        pather.transform.parent = clan.transform;
        // Set on the live copy only, not on the prefab.
        pather.GetComponent<DefendChanges>().inClan = true;
        var spawn = new GameObject("LVL2-DefenderSpawnPoint");
        spawn.transform.position = new Vector3(0, 0, -5);
        // The spawn point rebuilds the pather from the same prefab at (0, 0, -5).
        spawn.AddComponent<DefenderSpawn>().defObject = prefab;
        level.Play(0);

        // Waits up to 600 frames for the pather to come near node B.
        for (int i = 0; i < 600 && pather.transform.position.x < 5.5f; i++) Host.Frame();
        Assert.True(pather.transform.position.x >= 5.5f);
        // Then waits up to 600 more frames for it to come back near node A.
        for (int i = 0; i < 600 && pather.transform.position.x > 3.5f; i++) Host.Frame();
        Assert.True(pather.transform.position.x <= 3.5f);
        // After the turn, the pather's own path array begins with node B.
        Assert.Same(path[1], pather.GetComponent<PathAI>().pathObject[0]);

        // The enemy name is on the parent and the collider on its Body child, as the sense's
        // enemyArray expects.
        var ribbonfish = Child(new GameObject("Ribbonfish(Clone)"), "Body").AddComponent<SphereCollider>();
        pather.transform.FindChild("SensoryCapsule").gameObject.SendMessage("OnTriggerStay", ribbonfish);
        // Two frames are enough for the spikes and the warning to take effect.
        Host.Frame(2);
        Assert.True(pather.GetComponent<HealthAndDefense>().defending);
        Assert.Equal("warning", pather.audio.clip.name);
        Assert.True(pather.audio.isPlaying);
        Assert.Equal("Spiky(Clone)", pather.transform.FindChild("Body").GetChild(0).name);

        // Kept to check that the respawn shares this exact array.
        GameObject[] walked = pather.GetComponent<PathAI>().pathObject;
        // 200 is twice maxHealth 100.
        pather.GetComponent<HealthAndDefense>().dealDamage(200);
        Host.Frame();
        // A destroyed Unity object compares equal to null.
        Assert.True(pather == null);
        // With the original gone, the clan's only child is the respawned pather.
        GameObject respawned = clan.transform.GetChild(0).gameObject;
        Assert.Equal("Pather", respawned.name);
        Assert.Equal(new Vector3(0, 0, -5), respawned.transform.position);
        // The respawn gets the very same path array instance, not a copy.
        Assert.Same(walked, respawned.GetComponent<PathAI>().pathObject);
    }

    /// <summary>
    /// Builds the territorial prefab that both the placed fish and its spawn point use; territory
    /// serves as its node group, active territory and loser territory.
    /// </summary>
    static GameObject TerritorialPrefab(GameObject territory)
    {
        GameObject fish = Host.Prefab("Territorial");
        Swimmer(fish);
        fish.AddComponent<SphereCollider>();
        fish.AddComponent<AudioSource>();
        fish.AddComponent<HealthAndDefense>().maxHealth = 100;
        // idleTime 0.5 and attemptTime 10 give the fish time at its single territory node.
        var wanderAI = fish.AddComponent<WanderAI>();
        (wanderAI.nodeGroup, wanderAI.idleTime, wanderAI.attemptTime) = (territory, 0.5f, 10);
        var wander = fish.AddComponent<TerritorialWander>();
        (wander.scaredTime, wander.challengeTime, wander.pursueTime, wander.fleePercent, wander.fleeMult) = (0.1f, 0.5f, 0.5f, 30, 1);
        (wander.rotSpeed, wander.postureWait, wander.keepDistance, wander.hissSound) = (5, 100, 1, Clip("hiss"));
        (wander.activeTerritory, wander.loserTerritory) = (territory, territory);
        // TerritorialChanges swaps the Body child between the calm and posture models and sets
        // textures.
        var changes = fish.AddComponent<TerritorialChanges>();
        (changes.calmModel, changes.postureModel) = (Host.Prefab("Calm"), Host.Prefab("Posture"));
        changes.calmModel.AddComponent<MeshRenderer>().material = new Material("");
        changes.postureModel.AddComponent<MeshRenderer>().material = new Material("");
        (changes.redTextures, changes.standTextures) = (new[] { new Material("") }, new[] { new Material("") });
        // The calm model already under Body is the child that gets swapped.
        Child(Child(fish, "Body"), "Calm(Clone)").AddComponent<MeshRenderer>().material = new Material("");
        var fin = Child(fish, "Fin1");
        fin.AddComponent<MeshRenderer>();
        fin.AddComponent<FinDamage>();
        Child(fish, "Fin2").AddComponent<MeshRenderer>();
        // Rivals are recognised only by the name Rival.
        var senses = Child(fish, "Senses");
        senses.AddComponent<MeshRenderer>();
        var sense = senses.AddComponent<Senses>();
        (sense.friendArray, sense.enemyArray, sense.preyArray, sense.rivalArray) = (new string[0], new string[0], new string[0], new[] { "Rival" });
        return fish;
    }

    [Fact]
    public void TerritorialsPostureAtRivalsFleeWhenInjuredRespawnAndTheLonePlayerIsKing()
    {
        var level = new Level();
        // A single node at z 8 is the whole territory.
        GameObject territory = Nodes("Territory", new Vector3(0, 0, 8));
        GameObject prefab = TerritorialPrefab(territory);
        var fish = (GameObject)Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        fish.name = "Territorial";
        // Respawns appear at (20, 0, 0).
        var spawn = new GameObject("LVL2-TerritorialSpawnPoint");
        spawn.transform.position = new Vector3(20, 0, 0);
        spawn.AddComponent<TerritorialSpawn>().terrObject = prefab;
        var zone = new GameObject("Territory Zone");
        var musicZone = zone.AddComponent<MusicZone>();
        (musicZone.charToActivate, musicZone.trackToPlay, musicZone.happyTrack, musicZone.scaryTrack) = ("Ribbonfish(Clone)", Clip("zone"), Clip("happy"), Clip("scary"));
        var triggers = zone.AddComponent<TerritoryTriggers>();
        GameObject me = level.Play(1);
        // After 80 frames the fish must have moved more than 0.5 toward its node.
        Host.Frame(80);
        Assert.True(fish.transform.position.z > 0.5f);

        var rival = new GameObject("Rival");
        rival.transform.position = new Vector3(0, 0, 3);
        var rivalHealth = rival.AddComponent<HealthAndDefense>();
        Child(rival, "Fin1");
        Child(rival, "Fin2");
        var senses = fish.transform.FindChild("Senses").gameObject;
        // The rival's collider reaches the fish's Senses by message.
        senses.SendMessage("OnTriggerStay", ColliderOf(rival));
        Host.Frame(2);
        var wander = fish.GetComponent<TerritorialWander>();
        Assert.True(wander.posturing);
        // Posturing counts the fish as one predator on the rival.
        Assert.Equal(1, rivalHealth.numPredators);
        Assert.Equal("hiss", fish.audio.clip.name);
        Assert.Equal("Posture(Clone)", fish.transform.FindChild("Body").GetChild(0).name);
        // Fin1 must have moved to the fixed expected local position.
        AssertNear(new Vector3(0.5418f, 0.052f, -0.12f), fish.transform.FindChild("Fin1").localPosition);

        // Health set to 20 of maxHealth 100, under the fleePercent of 30 on the wander script.
        fish.GetComponent<HealthAndDefense>().totalHealth = 20;
        senses.SendMessage("OnTriggerStay", ColliderOf(rival));
        Host.Frame(2);
        // The fish stops posturing, releases the rival and returns to its calm model.
        Assert.False(wander.posturing);
        Assert.Equal(0, rivalHealth.numPredators);
        Assert.Equal("Calm(Clone)", fish.transform.FindChild("Body").GetChild(0).name);

        Collider myBody = me.transform.FindChild("Body").GetComponent<SphereCollider>();
        // The player entering alone sets the second ribbon goal and the happy track.
        zone.SendMessage("OnTriggerEnter", myBody);
        Assert.True(level.goals.creatureGoalsRibbon[1]);
        Assert.Equal("happy", musicZone.trackToPlay.name);
        // The fish enters and the player leaves, so the fish is left as king with the scary track.
        zone.SendMessage("OnTriggerEnter", ColliderOf(fish));
        zone.SendMessage("OnTriggerExit", myBody);
        Assert.Same(fish, triggers.king);
        Assert.Equal("scary", musicZone.trackToPlay.name);

        // The territorial dies with the player inside: another part of the player is no second
        // entry, and the player is king.
        zone.SendMessage("OnTriggerEnter", myBody);
        // 100 equals maxHealth, enough to destroy the fish.
        fish.GetComponent<HealthAndDefense>().dealDamage(100);
        Host.Frame();
        Assert.True(fish == null);
        Host.Frame();
        zone.SendMessage("OnTriggerEnter", Child(me, "Tail").AddComponent<SphereCollider>());
        Assert.Same(me, triggers.king);
        Assert.Equal("happy", musicZone.trackToPlay.name);
        // The respawned fish is found by name at the spawn point and keeps the same territory as
        // its nodeGroup.
        GameObject respawned = GameObject.Find("Territorial");
        Assert.Equal(new Vector3(20, 0, 0), respawned.transform.position);
        Assert.Same(territory, respawned.GetComponent<WanderAI>().nodeGroup);
    }

    [Fact]
    public void MusicFadesCrossFadesFollowsZonesAndChasesAndTheControllerSwitchesSets()
    {
        // Level 1 setup, with the second creature as the player.
        var level = new Level();
        level.GiveHealth(1);
        // TenseOnFollow supplies the chase track played while the player has predators.
        level.creatures[1].AddComponent<TenseOnFollow>().chaseMusic = Clip("chase", 100);
        var zone = new GameObject("Music Zone").AddComponent<MusicZone>();
        (zone.charToActivate, zone.trackToPlay) = ("Ribbonfish(Clone)", Clip("zone", 100));
        var sets = new GameObject("Music Controller");
        // Three AudioSources, each on its own child, in Track1 to Track3 order.
        AudioSource[] tracks = Enumerable.Range(1, 3).Select(i => Child(sets, "Track" + i).AddComponent<AudioSource>()).ToArray();
        var controller = sets.AddComponent<MusicController>();
        controller.maxVolume = 1;
        controller.ribbonTracks = new[] { Clip("ribbon 1", 100), Clip("ribbon 2", 100), Clip("ribbon 3", 100) };
        // The SoundControl child of the level's controller drives the level's music source.
        GameObject me = level.Play(1);
        var control = level.controller.transform.FindChild("SoundControl").GetComponent<MusicControl>();
        AudioSource music = level.music;

        control.PlayTrack(Clip("calm", 100));
        // The new track starts faded down to 0.1 after one frame.
        Host.Frame();
        Assert.Equal(0.1f, music.volume, 4);
        // Eleven frames in, it is at full volume 1.
        Host.Frame(10);
        Assert.Equal(1, music.volume);
        // A new request fades out the old track before switching.
        control.PlayTrack(Clip("tense", 100));
        Host.Frame(10);
        Assert.Equal("calm", music.clip.name);
        // Ten frames after the request, the old clip is still on at half volume.
        Assert.Equal(0.5f, music.volume, 3);
        // Fifteen frames later the new clip has taken over and is playing.
        Host.Frame(15);
        Assert.Equal("tense", music.clip.name);
        Assert.True(music.isPlaying);

        Collider body = me.transform.FindChild("Body").GetComponent<SphereCollider>();
        // Entering the zone records its track on the player's EnvironmentFlags.
        zone.gameObject.SendMessage("OnTriggerEnter", body);
        Assert.Equal("zone", level.player.GetComponent<EnvironmentFlags>().inMusicZone.name);
        Host.Frame(30);
        Assert.Equal("zone", music.clip.name);
        // A zone for another creature leaves this zone's music alone.
        var caveZone = new GameObject("Cave Music Zone").AddComponent<MusicZone>();
        (caveZone.charToActivate, caveZone.trackToPlay) = ("CaveDweller(Clone)", Clip("cave", 100));
        Host.Frame();
        // The cave zone's charToActivate does not match the player's character.
        caveZone.gameObject.SendMessage("OnTriggerStay", body);
        Host.Frame(30);
        Assert.Equal("zone", level.player.GetComponent<EnvironmentFlags>().inMusicZone.name);
        Assert.True(music.isPlaying && music.volume == 1);
        // One predator on the player switches the music to the chase track within 60 frames.
        me.GetComponent<HealthAndDefense>().numPredators = 1;
        Host.Frame(60);
        Assert.Equal("chase", music.clip.name);
        // With no predators, the zone track returns within 60 frames.
        me.GetComponent<HealthAndDefense>().numPredators = 0;
        Host.Frame(60);
        Assert.Equal("zone", music.clip.name);
        // Back in the zone while its music fades out: it fades in again and stays.
        zone.gameObject.SendMessage("OnTriggerExit", body);
        // Two frames into the fade-out, the player comes back.
        Host.Frame(2);
        zone.gameObject.SendMessage("OnTriggerEnter", body);
        Host.Frame(30);
        Assert.True(music.isPlaying && music.volume == 1);
        // Leaving for good: after 30 frames the music has stopped.
        zone.gameObject.SendMessage("OnTriggerExit", body);
        Host.Frame(30);
        Assert.False(music.isPlaying);

        // Loads the three ribbon tracks into the three sources, with only the first audible.
        controller.StartCharMusic(1);
        Assert.Equal(new[] { "ribbon 1", "ribbon 2", "ribbon 3" }, tracks.Select(t => t.clip.name));
        Assert.Equal(new float[] { 1, 0, 0 }, tracks.Select(t => t.volume));
        Assert.All(tracks, t => Assert.True(t.isPlaying));
        // FadeInto(2) targets the third source, counting from zero; after UpdateTrack only that
        // source is still playing.
        controller.FadeInto(2);
        controller.UpdateTrack();
        Assert.Equal(new[] { false, false, true }, tracks.Select(t => t.isPlaying));
    }

    [Fact]
    public void GemsFadeThroughTheirColoursAndTheirLightsFollow()
    {
        // A Fade object is present in the scene alongside the gem fader.
        new GameObject("Fader").AddComponent<Fade>();
        var gems = new GameObject("Gems");
        var lights = new GameObject("Gem Lights");
        // Two gems and two lights, paired by child index.
        for (int i = 0; i < 2; i++)
        {
            Child(gems, "Gem " + i).AddComponent<MeshRenderer>().material = new Material("");
            Child(lights, "Light " + i).AddComponent<Light>();
        }
        var fade = new GameObject("Gem Fader").AddComponent<FadeGems>();
        (fade.gemColors, fade.gems, fade.gemLights, fade.fadeTime) = (new[] { Color.red, Color.blue }, gems, lights, 0.2f);
        // The asserts follow the second gem and its light.
        Material gem = gems.transform.GetChild(1).GetComponent<MeshRenderer>().material;
        Light light = lights.transform.GetChild(1).GetComponent<Light>();

        // The first frame shows the first colour, red.
        Host.Frame();
        Assert.Equal(Color.red, gem.color);
        Host.Frame(5);
        // Five frames on, the blue channel is near halfway toward the second colour.
        Assert.InRange(gem.color.b, 0.4f, 0.6f);
        Color now = gem.color;
        // The light shows the colour the gem had one frame earlier.
        Host.Frame();
        Assert.Equal(now, light.color);
        // Ten more frames later, red is back near halfway.
        Host.Frame(10);
        Assert.InRange(gem.color.r, 0.3f, 0.7f);   // fading back to red
    }
}
