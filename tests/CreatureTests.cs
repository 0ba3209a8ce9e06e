/*
 * Drives creature, camera and environment components through simulated frames, input and hand-sent
 * physics messages, then checks the state they leave behind. Some tests build bare GameObjects.
 * Others equip a creature prefab from a Level and call level.Play, which returns the player's
 * creature carrying those components. Host.Frame advances frames, optionally with a given frame
 * time. Input sets buttons and axes, and SendMessage fires trigger and collision callbacks
 * directly. BodyOf and CaveDweller are shared helpers: one finds a creature's Body collider, the
 * other equips the cave dweller prefab before it is played.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CreatureTests : SceneTest
{
    /// <summary>
    /// Triggers and collisions are sent the SphereCollider on the creature's child named Body, not
    /// a collider on the root.
    /// </summary>
    static Collider BodyOf(GameObject creature) => creature.transform.FindChild("Body").GetComponent<SphereCollider>();

    [Fact]
    public void KeysAndAxesPushTurnAndStrafeTheCreature()
    {
        var fish = new GameObject("Fish");
        var fishBody = fish.AddComponent<Rigidbody>();
        var forward = fish.AddComponent<MoveForward>();
        (forward.speed, forward.acc) = (2, 50);
        Input.SetButton("w", true);
        Host.Frame(10);
        Assert.Equal(2, fishBody.velocity.z, 3);
        Assert.True(fish.transform.position.z > 0.3f);
        Input.SetButton("w", false);

        var turtle = new GameObject("Turtle");
        var shell = turtle.AddComponent<Rigidbody>();
        var mover = turtle.AddComponent<RigidbodyMover>();
        (mover.speed, mover.acc, mover.minSensitivity, mover.turnSlowDown) = (10, 20, 0.2f, 0.1f);
        shell.velocity = new Vector3(1, 0, 0);
        Input.SetButton("d", true);
        Host.Frame(5);
        Assert.Equal(10, turtle.transform.localEulerAngles.y, 2);
        Assert.Equal(Vector3.zero, shell.velocity);
        Input.SetButton("d", false);

        var crab = new GameObject("Crab");
        var crabBody = crab.AddComponent<Rigidbody>();
        var wasd = crab.AddComponent<WasdMovement>();
        (wasd.speed, wasd.acc, wasd.minSensitivity) = (5, 10, 0.2f);
        Input.SetButton("a", true);
        Host.Frame(5);
        Assert.Equal(-1, crabBody.velocity.x, 3);
        Assert.Equal(0, crabBody.velocity.z, 3);
        Input.SetButton("a", false);

        var diver = new GameObject("Diver");
        diver.AddComponent<Rigidbody>();
        var motor = diver.AddComponent<MoveForward>();
        // MyFPSInputController writes the move direction into MoveForward. The expected values
        // match the unit direction scaled by the squared input length: Horizontal 0.5 alone gives
        // (0.25, 0, 0), and both axes at 0.5 give length √0.5, squared 0.5.
        diver.AddComponent<MyFPSInputController>();
        Input.SetAxis("Horizontal", 0.5f);
        Host.Frame();
        Assert.Equal(new Vector3(0.25f, 0, 0), motor.inputMoveDirection);
        Input.SetAxis("Vertical", 0.5f);
        Host.Frame();
        // A normalized diagonal is not exact in floats, so a tolerance check is used.
        AssertNear(new Vector3(1, 0, 1).normalized * 0.5f, motor.inputMoveDirection);
    }

    [Fact]
    public void DeadZonesIgnoreSmallAxes()
    {
        var turtle = new GameObject("Turtle");
        var shell = turtle.AddComponent<Rigidbody>();
        var mover = turtle.AddComponent<RigidbodyMover>();
        (mover.speed, mover.acc, mover.minSensitivity, mover.turnSlowDown) = (10, 20, 0.2f, 0.1f);
        var eyes = new GameObject("Eyes").AddComponent<MouseLook>();
        (eyes.sensitivityX, eyes.sensitivityY, eyes.minimumY, eyes.maximumY, eyes.minSensitivity) = (3, 3, -30, 30, 0.2f);
        // Each axis magnitude here is 0.1, under the turtle's and the eyes' minSensitivity of 0.2.
        // Five frames are expected to leave no rotation and no velocity.
        Input.SetAxis("moveX", 0.1f);
        Input.SetAxis("moveY", 0.1f);
        Input.SetAxis("lookX", 0.1f);
        Input.SetAxis("lookY", -0.1f);
        Host.Frame(5);
        Assert.Equal(Vector3.zero, turtle.transform.localEulerAngles);
        Assert.Equal(Vector3.zero, shell.velocity);
        Assert.Equal(Vector3.zero, eyes.transform.localEulerAngles);
    }

    [Fact]
    public void TheLookAxisTurnsTheEyesAndThePitchIsClamped()
    {
        var eyes = new GameObject("Eyes");
        var look = eyes.AddComponent<MouseLook>();
        (look.sensitivityX, look.sensitivityY, look.minimumY, look.maximumY, look.minSensitivity) = (3, 10, -30, 25, 0.1f);
        Input.SetAxis("lookX", 1);
        Input.SetAxis("lookY", 1);
        Host.Frame(5);
        Assert.Equal(15, eyes.transform.localEulerAngles.y, 2);
        Assert.Equal(360 - 25, eyes.transform.localEulerAngles.x, 2);

        // The mouse gives a movement per frame: it turns the eyes once, whether the frame holds
        // two physics steps or none.
        Input.SetAxis("lookX", 0);
        Input.SetAxis("Mouse X", 1);
        Host.Frame(1, 0.04f);
        Input.SetAxis("Mouse X", 0);
        // Two more frames with Mouse X back at 0 show the earlier movement is not applied again.
        // Yaw goes from 15 to 18, then to 21: one sensitivityX of 3 per frame of mouse input,
        // whatever that frame's length.
        Host.Frame(2);
        Assert.Equal(18, eyes.transform.localEulerAngles.y, 2);
        Input.SetAxis("Mouse X", 1);
        Host.Frame(1, 0.01f);
        Input.SetAxis("Mouse X", 0);
        Host.Frame(2);
        Assert.Equal(21, eyes.transform.localEulerAngles.y, 2);
    }

    [Fact]
    public void SpeedSetsTheRushingSoundAndTheEyeEffects()
    {
        var eyes = new GameObject("Eyes");
        var camera = eyes.AddComponent<Camera>();
        var edges = eyes.AddComponent<EdgeDetectEffectNormals>();
        var blur = eyes.AddComponent<MotionBlur>();
        var glow = eyes.AddComponent<GlowEffect>();
        var fish = new GameObject("Ribbonfish(Clone)");
        var body = fish.AddComponent<Rigidbody>();
        // MoveForward's speed of 10 is the reference the expected effect values scale against.
        fish.AddComponent<MoveForward>().speed = 10;
        var rushing = Child(fish, "RushingSound").AddComponent<AudioSource>();
        var speed = fish.AddComponent<VelocityIncrease>();
        (speed.Eyes, speed.glowIntensity, speed.blurIntensity, speed.rushingSound) = (camera, 2, 0.5f, Clip("rush"));
        // At rest the rushing sound is already playing, but silent.
        Host.Frame();
        Assert.True(rushing.isPlaying);
        Assert.Equal(0, rushing.volume);

        // At speed 8, 8/10 of the MoveForward speed, glow 1.6 equals glowIntensity 2 × 0.8 and
        // blur 0.4 equals blurIntensity 0.5 × 0.8. Volume and edgesOnly are expected at 0.5 here
        // and back to 0 at speed 2.
        body.velocity = new Vector3(0, 0, 8);
        Host.Frame();
        Assert.Equal(0.5f, rushing.volume, 4);
        Assert.Equal(0.5f, edges.edgesOnly, 4);
        Assert.Equal(0.4f, blur.blurAmount, 4);
        Assert.Equal(1.6f, glow.glowIntensity, 4);
        body.velocity = new Vector3(0, 0, 2);
        Host.Frame();
        Assert.Equal(0, rushing.volume);
        Assert.Equal(0, edges.edgesOnly);
    }

    [Fact]
    public void CamerasShakeBobAndSwitch()
    {
        var shaken = new GameObject("Shaken Camera");
        shaken.transform.position = new Vector3(10, 0, 0);
        var shake = shaken.AddComponent<CameraShake>();
        (shake.shakeSize, shake.shakeTime) = (0.5f, 0.1f);
        Host.Frame();
        // The shake is started after one frame at rest. Two frames later x and y sit within
        // shakeSize 0.5 above the rest point.
        shake.startShake();
        Host.Frame(2);
        Vector3 p = shaken.transform.position;
        Assert.InRange(p.x, 10, 10.5f);
        Assert.InRange(p.y, 0, 0.5f);
        // Five frames on, the shake time is expected to have run out with the camera back exactly
        // at (10, 0, 0).
        Host.Frame(5);
        Assert.Equal(new Vector3(10, 0, 0), shaken.transform.position);

        // Each switcher gets its own three cameras. Button "Eyes1" enables only index 0 and
        // "Eyes3" only index 2.
        Camera[] ThreeEyes() => Enumerable.Range(0, 3).Select(i => new GameObject("Eyes " + i).AddComponent<Camera>()).ToArray();
        var switcher = new GameObject("Switcher").AddComponent<ChangeEyesWithButton>();
        switcher.EyesArray = ThreeEyes();
        var swimmer = new GameObject("Swimmer");
        swimmer.AddComponent<Rigidbody>();
        var eyeSwitcher = swimmer.AddComponent<EyeCameraSwitcher>();
        eyeSwitcher.EyesArray = ThreeEyes();
        Press("Eyes1");
        Assert.Equal(new[] { true, false, false }, switcher.EyesArray.Select(c => c.enabled));
        Assert.Equal(new[] { true, false, false }, eyeSwitcher.EyesArray.Select(c => c.enabled));
        Press("Eyes3");
        Assert.Equal(new[] { false, false, true }, switcher.EyesArray.Select(c => c.enabled));
        Assert.Equal(new[] { false, false, true }, eyeSwitcher.EyesArray.Select(c => c.enabled));

        var body = new GameObject("Body");
        body.AddComponent<CharacterController>();
        var eyes = new GameObject("Eyes").AddComponent<Camera>();
        body.AddComponent<ChangeEyes>().activeEyes = eyes;
        body.AddComponent<CameraBob>().bounceHeight = 0.5f;
        body.transform.position = new Vector3(0, 10, 0);
        // Two frames with the body at rest leave the eyes at the origin, not following the body up
        // to y 10.
        Host.Frame(2);
        Assert.Equal(Vector3.zero, eyes.transform.position);
        // Once the body moves, the eyes sit at its position plus a vertical bob of
        // sin(fixedTime·π)·0.5. The NotEqual guard keeps the check from passing with no bob at
        // all.
        body.transform.position = new Vector3(0, 10, 1);
        Host.Frame();
        float bob = Mathf.Sin(Time.fixedTime * Mathf.PI) * 0.5f;
        Assert.Equal(new Vector3(0, 10 + bob, 1), eyes.transform.position);
        Assert.NotEqual(0, bob);
    }

    // The cave dweller with its eyes, jump and lunge, as its prefab holds them.
    static (Camera eyes, Lunge lunge) CaveDweller(Level level)
    {
        // The cave dweller prefab sits at creatures[2]. Everything added here is added before
        // Play, so the spawned creature carries it.
        GameObject cave = level.creatures[2];
        GameObject eyes = Child(cave, "Eyes");
        var camera = eyes.AddComponent<Camera>();
        eyes.AddComponent<DepthOfField34>();
        eyes.AddComponent<BloomAndLensFlares>();
        eyes.AddComponent<MouseLook>();
        var jump = cave.AddComponent<JumpMovement>();
        (jump.jumpUp, jump.jumpForward, jump.biteDist) = (100, 50, 3);
        var lunge = cave.AddComponent<Lunge>();
        (lunge.eyes, lunge.lungeForce, lunge.retractForce, lunge.targetReached) = (camera, 500, 500, 0.3f);
        (lunge.lungeTimeCutoff, lunge.retractTimeCutoff) = (2, 2);
        (lunge.biteSound, lunge.missSound) = (Clip("bite", 0.1f), Clip("miss", 0.1f));
        return (camera, lunge);
    }

    [Fact]
    public void EnteringTheWaterTurnsOnJumpAndLungeAndSetsFogAndBloomFromTheDarkness()
    {
        var level = new Level();
        var (camera, _) = CaveDweller(level);
        // Brightness and fog are set on the prefab, between fully lit (inDark 0) and fully dark
        // (inDark 1).
        var bright = level.creatures[2].AddComponent<AdjustBrightness>();
        (bright.eyes, bright.intenseBright, bright.threshBright, bright.threshDark) = (camera, 2, 0.2f, 0.8f);
        var handling = level.creatures[2].AddComponent<EnvironmentHandling>();
        (handling.lightFogThickness, handling.darkFogThickness) = (0.01f, 0.05f);
        (handling.lightFogColor, handling.darkFogColor) = (Color.white, Color.black);
        GameObject me = level.Play(2);
        var flags = level.player.GetComponent<EnvironmentFlags>();
        // Out of the water, jump and lunge both start disabled.
        Assert.False(me.GetComponent<JumpMovement>().enabled || me.GetComponent<Lunge>().enabled);

        var pond = new GameObject("Pond").AddComponent<Underwater>();
        pond.gameObject.SendMessage("OnTriggerEnter", BodyOf(me));
        // With inDark at 0.5 every value is expected midway. Fog density 0.03 lies halfway between
        // 0.01 and 0.05, and fog red 0.5 halfway between white and black. Bloom intensity 1 is
        // half of intenseBright 2, and threshold 0.5 is halfway between 0.2 and 0.8. Half darkness
        // does not yet meet cave goal 0.
        flags.inDark = 0.5f;
        Host.Frame();
        Assert.True(me.GetComponent<JumpMovement>().enabled && me.GetComponent<Lunge>().enabled);
        Assert.True(RenderSettings.fog);
        Assert.Equal(0.03f, RenderSettings.fogDensity, 4);
        Assert.Equal(0.5f, RenderSettings.fogColor.r, 4);
        var bloom = GameObject.Find("Eyes").GetComponent<BloomAndLensFlares>();
        Assert.Equal(1, bloom.bloomIntensity, 4);
        Assert.Equal(0.5f, bloom.bloomThreshhold, 4);
        Assert.False(level.goals.creatureGoalsCave[0]);

        (flags.inDark, flags.environmentChanged) = (1, true);
        Host.Frame();
        Assert.True(level.goals.creatureGoalsCave[0]);

        // Leaving the pond disables both abilities again. The eyes stay parented to the creature.
        pond.gameObject.SendMessage("OnTriggerExit", BodyOf(me));
        Host.Frame();
        Assert.False(me.GetComponent<JumpMovement>().enabled || me.GetComponent<Lunge>().enabled);
        Assert.Same(me.transform, GameObject.Find("Eyes").transform.parent);
    }

    [Fact]
    public void BetweenTheCaveBlocksTheDarknessFollowsTheDistanceFromTheExit()
    {
        var player = new GameObject("Player");
        var flags = player.AddComponent<EnvironmentFlags>();
        var creature = Child(player, "CaveDweller(Clone)");
        var body = Child(creature, "Body").AddComponent<SphereCollider>();
        var passage = new GameObject("Cave Passage");
        var exit = Child(passage, "Exit");
        var entrance = Child(passage, "Entrance");
        // The exit block is at z 0 and the entrance at z 60, so the passage is 60 long.
        entrance.transform.position = new Vector3(0, 0, 60);
        foreach (var block in new[] { exit, entrance })
        {
            block.AddComponent<CaveTrigger>();
            // caveSide is true only for the entrance block.
            block.AddComponent<CaveInOutScript>().caveSide = block == entrance;
        }
        var cave = passage.AddComponent<EnterExitCave>();
        (cave.exitBlock, cave.entranceBlock) = (exit, entrance);
        creature.transform.position = new Vector3(0, 0, 10);
        Host.Frame();

        // Leaving the exit block starts distance tracking. At z 10, inDark is 10/60. At z 45 it
        // becomes 45/60 = 0.75.
        exit.SendMessage("OnTriggerExit", body);
        Host.Frame();
        Assert.Equal(10 / 60f, flags.inDark, 4);
        creature.transform.position = new Vector3(0, 0, 45);
        Host.Frame();
        Assert.Equal(0.75f, flags.inDark, 4);
        // Staying in the entrance block pins darkness at 1, and staying in the exit block pins it
        // at 0.
        entrance.SendMessage("OnTriggerStay", body);
        Host.Frame();
        Assert.Equal(1, flags.inDark);
        exit.SendMessage("OnTriggerStay", body);
        Host.Frame();
        Assert.Equal(0, flags.inDark);
    }

    [Fact]
    public void TheCaveDwellerJumpsWhenGroundedAndLungesToEatAFish()
    {
        var level = new Level();
        CaveDweller(level);
        GameObject me = level.Play(2);
        var sound = me.GetComponent<AudioSource>();
        var ground = new GameObject("Rock");
        Vector3 start = me.transform.position;
        var fish = new GameObject("WanderFish");
        fish.transform.position = start + new Vector3(0, 0, 2);
        fish.AddComponent<SphereCollider>();
        fish.AddComponent<Rigidbody>();

        // The ground contact makes the creature grounded. The bite lands in a frame too short for
        // a physics step, and the lunge still starts, switching MoveForward off.
        me.SendMessage("OnCollisionStay", Host.Contact(ground));
        Press("bite", 0.01f);   // a frame with no physics step
        Host.Frame(1, 0.01f);
        Assert.False(me.GetComponent<MoveForward>().enabled);
        Assert.True(me.transform.position.z > start.z);
        // Touching the fish mid-lunge destroys it (Unity's overloaded == reports true), meets cave
        // goal 1 and plays the bite clip.
        me.SendMessage("OnCollisionStay", Host.Contact(fish));
        Host.Frame();
        Assert.True(fish == null);
        Assert.True(level.goals.creatureGoalsCave[1]);
        Assert.Equal("bite", sound.clip.name);
        // Three frames later the creature is back at its start with MoveForward re-enabled.
        Host.Frame(3);
        Assert.Equal(start, me.transform.position);
        Assert.True(me.GetComponent<MoveForward>().enabled);

        Host.Frame(10);
        // With nothing in the way, the lunge carries past 2.5 forward within 13 frames. Twenty
        // frames later it has played the miss clip and retracted to the start.
        Press("bite");
        Host.Frame(13);
        Assert.True(me.transform.position.z > start.z + 2.5f);
        Host.Frame(20);
        Assert.Equal("miss", sound.clip.name);
        Assert.Equal(start, me.transform.position);

        // Without ground contact a jump does nothing. With contact, jumpUp 100 is expected to give
        // an upward velocity of 2 even in a frame with no physics step.
        me.SendMessage("OnCollisionExit", Host.Contact(ground));
        Press("jump");
        Host.Frame();
        Assert.Equal(Vector3.zero, me.rigidbody.velocity);
        me.SendMessage("OnCollisionStay", Host.Contact(ground));
        Press("jump", 0.01f);
        Host.Frame(1, 0.01f);
        Assert.Equal(2, me.rigidbody.velocity.y, 3);
    }

    [Fact]
    public void ALungeTooLongIsAbortedAndTheGroundIsRefused()
    {
        var level = new Level();
        var (_, lunge) = CaveDweller(level);
        // A cutoff of 0.1 aborts the lunge within seven frames: velocity zero, MoveForward back
        // on, miss clip played.
        lunge.lungeTimeCutoff = 0.1f;
        GameObject me = level.Play(2);
        Vector3 start = me.transform.position;
        me.SendMessage("OnCollisionStay", Host.Contact(new GameObject("Rock")));
        Press("bite");
        Host.Frame(7);
        Assert.Equal(Vector3.zero, me.rigidbody.velocity);
        Assert.True(me.GetComponent<MoveForward>().enabled);
        Assert.Equal("miss", me.GetComponent<AudioSource>().clip.name);

        // Idle, neither the point an aborted lunge aimed at nor the rock of another, touched as it
        // was aborted and after, starts a retract.
        me.transform.position = start + new Vector3(0, 0, 3);
        Host.Frame();
        Assert.Equal(Vector3.zero, me.rigidbody.velocity);
        var rock = new GameObject("Rock");
        // The rock sits 2 ahead, inside the lunge's reach.
        rock.transform.position = me.transform.position + new Vector3(0, 0, 2);
        rock.AddComponent<SphereCollider>();
        Press("bite");
        Host.Frame(6);
        me.SendMessage("OnCollisionStay", Host.Contact(rock));   // in the step before the lunge times out
        Host.Frame();
        me.SendMessage("OnCollisionStay", Host.Contact(rock));
        Host.Frame();
        Assert.Equal(Vector3.zero, me.rigidbody.velocity);
        // Removing the rock leaves the terrain object as the only thing ahead for the next bite.
        Object.Destroy(rock);

        // A target named Terrain is expected to be refused with a log message, and the creature
        // does not move.
        var terrain = new GameObject("Terrain");
        terrain.transform.position = me.transform.position + new Vector3(0, 0, 2);
        terrain.AddComponent<SphereCollider>();
        Press("bite");
        Host.Frame();
        Assert.Contains("We're not going to lunge at the ground, stupid.", Host.Logs);
        Assert.Equal(Vector3.zero, me.rigidbody.velocity);
    }

    [Fact]
    public void HoldingBothSpecialsDefendsAndTheBodyTurnsSpiky()
    {
        var level = new Level();
        level.GiveHealth(0);
        GameObject defensive = level.creatures[0];
        var eyes = Child(defensive, "Eyes");
        eyes.AddComponent<Vignetting>();
        var defend = defensive.AddComponent<DefendController>();
        (defend.eyes, defend.defendClip, defend.defendTexture, defend.defVignAmount) =
            (eyes.AddComponent<Camera>(), Clip("defend"), Texture("defend overlay"), 3);
        GameObject me = level.Play(0);
        var vignette = me.transform.FindChild("Eyes").GetComponent<Vignetting>();
        me.rigidbody.velocity = new Vector3(1, 0, 0);

        // Holding both special buttons starts defending: a looping defend clip, RigidbodyMover
        // off, velocity zeroed, vignette at defVignAmount 3 and the overlay drawn.
        Input.SetButton("specialLeft", true);
        Input.SetButton("specialRight", true);
        Host.Frame();
        Assert.True(me.GetComponent<HealthAndDefense>().defending);
        Assert.Equal("defend", me.audio.clip.name);
        Assert.True(me.audio.isPlaying && me.audio.loop);
        Assert.False(me.GetComponent<RigidbodyMover>().enabled);
        Assert.Equal(Vector3.zero, me.rigidbody.velocity);
        Assert.Equal(3, vignette.intensity);
        Assert.Contains("defend overlay", Drawn());
        // Releasing one button undoes all of it. The vignette moves to 9 and the overlay is no
        // longer drawn.
        Input.SetButton("specialLeft", false);
        Host.Frame();
        Assert.False(me.GetComponent<HealthAndDefense>().defending);
        Assert.False(me.audio.isPlaying);
        Assert.True(me.GetComponent<RigidbodyMover>().enabled);
        Assert.Equal(9, vignette.intensity);
        Assert.DoesNotContain("defend overlay", Drawn());

        var pather = new GameObject("Pather");
        var health = pather.AddComponent<HealthAndDefense>();
        pather.AddComponent<ParticleAnimator>();
        pather.AddComponent<ParticleRenderer>();
        Child(Child(pather, "Body"), "Calm(Clone)").AddComponent<MeshRenderer>();
        var changes = pather.AddComponent<DefendChanges>();
        (changes.greenMats, changes.standMats) = (new[] { new Material("") }, new[] { new Material("") });
        changes.calmModel = Host.Prefab("Calm");
        changes.calmModel.AddComponent<MeshRenderer>();
        changes.defendModel = Host.Prefab("Spiky");
        changes.defendModel.AddComponent<MeshRenderer>();
        // One frame runs before defending changes, so the component sees the calm state first.
        Host.Frame();
        // Defending swaps Body's model for a Spiky clone at scale 2. Calm restores a Calm clone,
        // and Body keeps a single child, so the swapped-out model is gone.
        health.defending = true;
        Host.Frame();
        Transform model = pather.transform.FindChild("Body").GetChild(0);
        Assert.Equal("Spiky(Clone)", model.name);
        Assert.Equal(new Vector3(2, 2, 2), model.localScale);
        health.defending = false;
        Host.Frame();
        Assert.Equal("Calm(Clone)", pather.transform.FindChild("Body").GetChild(0).name);
        Assert.Equal(1, pather.transform.FindChild("Body").childCount);
    }

    [Fact]
    public void DamageShowsTheSplatterAndDeathRespawnsThePlayerAtTheSpawnPoint()
    {
        var level = new Level();
        level.GiveHealth(0);
        var spawn = new GameObject("LVL2-PlayerSpawnPoint");
        spawn.transform.position = new Vector3(5, 0, 5);
        GameObject playerPrefab = Host.Prefab("Player");
        playerPrefab.AddComponent<EnvironmentFlags>();
        playerPrefab.AddComponent<ChangeCharacter>().Characters = level.creatures;
        Child(playerPrefab, "Placeholder");
        spawn.AddComponent<SpawnPoint>().playerObject = playerPrefab;
        var caveMouth = new GameObject("Cave Mouth").AddComponent<InCave>();
        GameObject me = level.Play(0);
        var health = me.GetComponent<HealthAndDefense>();
        var spatter = me.GetComponent<GUISpatter>();

        // 30 damage from 100 leaves 70 and plays the "ouch" clip. The spatter draws and fades, and
        // is hidden within 600 frames.
        health.dealDamage(30);
        Assert.Equal(70, health.totalHealth);
        Assert.Equal("ouch", me.audio.clip.name);
        Host.Frame(2);
        Assert.Contains("spatter", Drawn());
        Assert.True(spatter.alpha < 1);
        Host.Frame(600);
        Assert.False(spatter.showSpat);
        Assert.DoesNotContain("spatter", Drawn());

        // 80 more damage exceeds the remaining 70, so the creature dies. Two frames later the
        // player is gone and a new Player stands at the spawn point (5, 0, 5) with a Defensive
        // clone child.
        health.dealDamage(80);
        Assert.True(health.dead);
        Host.Frame(2);
        Assert.True(level.player == null);
        GameObject respawned = GameObject.Find("Player");
        Assert.Equal(new Vector3(5, 0, 5), respawned.transform.position);
        Assert.Equal("Defensive(Clone)", respawned.transform.GetChild(0).name);
        Assert.Equal(new Vector3(5, 0, 5), respawned.transform.GetChild(0).position);
        var flags = respawned.GetComponent<EnvironmentFlags>();
        Collider body = BodyOf(respawned.transform.GetChild(0).gameObject);
        // The cave mouth changes darkness at once, with no frame in between: 1 on enter, 0 on
        // exit.
        caveMouth.gameObject.SendMessage("OnTriggerEnter", body);
        Assert.Equal(1, flags.inDark);
        caveMouth.gameObject.SendMessage("OnTriggerExit", body);
        Assert.Equal(0, flags.inDark);
    }

    [Fact]
    public void TheHealIsCappedAtMaxHealth()
    {
        var level = new Level();
        var health = new GameObject("Pather").AddComponent<HealthAndDefense>();
        health.maxHealth = 100;
        Host.Frame();
        health.dealDamage(10);
        // From 100, 10 damage and a 25 heal would reach 115, but the total is capped at maxHealth
        // 100.
        health.healDamage(25);
        Assert.Equal(100, health.totalHealth);
    }

    [Fact]
    public void TheRibbonfishBitesPathersAndItsRivalsFinsAndSteersTowardThem()
    {
        var level = new Level();
        GameObject ribbon = level.creatures[1];
        level.GiveHealth(1);
        var bite = ribbon.AddComponent<TerrPreyCollide>();
        (bite.damageFromSpikes, bite.damageToPather) = (10, 25);
        (bite.eatPreySound, bite.noPreySound) = (Clip("eat"), Clip("nothing"));
        var steering = ribbon.AddComponent<RivalSteering>();
        (steering.minSensitivity, steering.rivalRange, steering.followSpeed) = (0.2f, 50, 5);
        var pather = new GameObject("Pather");
        var patherHealth = pather.AddComponent<HealthAndDefense>();
        patherHealth.maxHealth = 100;
        GameObject me = level.Play(1);
        var myHealth = me.GetComponent<HealthAndDefense>();
        var territorial = Child(Child(GameObject.Find("AI Characters"), "Territorials"), "Territorial");
        territorial.transform.position = new Vector3(0, 0, 20);
        var territorialHealth = territorial.AddComponent<HealthAndDefense>();
        territorialHealth.maxHealth = 100;
        Child(territorial, "Senses").AddComponent<Senses>().rivalArray = new[] { "Rival Fin" };
        var model = Child(Child(territorial, "Body"), "Model").AddComponent<MeshRenderer>();
        model.material = new Material("");
        var fin = Child(territorial, "Fin1");
        fin.transform.position = new Vector3(10, 0, 20);
        var finDamage = fin.AddComponent<FinDamage>();
        finDamage.healRate = 0.5f;
        Child(territorial, "Fin2").transform.position = new Vector3(-10, 0, 20);
        Host.Frame();

        // A bite held against the pather takes damageToPather 25 (100 → 75), plays "eat" and meets
        // ribbon goal 0.
        Input.SetButton("bite", true);
        me.SendMessage("OnCollisionStay", Host.Contact(pather));
        Assert.Equal(75, patherHealth.totalHealth);
        Assert.Equal("eat", me.audio.clip.name);
        Assert.True(level.goals.creatureGoalsRibbon[0]);
        // A defending pather takes nothing, and the biter loses damageFromSpikes 10 (100 → 90).
        patherHealth.defending = true;
        me.SendMessage("OnCollisionStay", Host.Contact(pather));
        Assert.Equal(75, patherHealth.totalHealth);
        Assert.Equal(90, myHealth.totalHealth);
        Input.SetButton("bite", false);
        // Ending contact is expected to clear the pather's predator count.
        me.SendMessage("OnCollisionExit", Host.Contact(pather));
        Assert.Equal(0, patherHealth.numPredators);

        // A collider named "Rival Fin", listed in the Senses rivalArray, hits the fin. The test
        // expects fin HP 2, a yellow model and territorial health 80. Thirty frames at healRate
        // 0.5 bring back 3 HP, blue and 100.
        fin.SendMessage("OnTriggerEnter", new GameObject("Rival Fin").AddComponent<SphereCollider>());
        Assert.Equal(2, finDamage.currHP);
        Assert.Equal(Color.yellow, model.material.color);
        Assert.Equal(80, territorialHealth.totalHealth);
        Host.Frame(30);
        Assert.Equal(3, finDamage.currHP);
        Assert.Equal(Color.blue, model.material.color);
        Assert.Equal(100, territorialHealth.totalHealth);

        // Facing is the cosine between the creature's forward and the direction to the fin. Five
        // frames of the triggers axis, with the fin within rivalRange 50, should raise it by more
        // than 0.05.
        float Facing() => Vector3.Dot(me.transform.forward, (fin.transform.position - me.transform.position).normalized);
        float before = Facing();
        Input.SetAxis("triggers", 1);
        Host.Frame(5);
        Assert.True(Facing() > before + 0.05f);
    }

    [Fact]
    public void LeavingTheWaterSlowsTheCreatureAndSplashes()
    {
        var level = new Level();
        Child(level.creatures[1], "RushingSound").AddComponent<AudioSource>().clip = Clip("rush");
        var water = new GameObject("Water").AddComponent<WaterSplash>();
        (water.enterWaterSound, water.exitWaterSound, water.waterSlowdown) = (Clip("splash in"), Clip("splash out"), 0.5f);
        GameObject me = level.Play(1);
        var rushing = me.transform.FindChild("RushingSound").GetComponent<AudioSource>();

        // Entering the water trigger plays "splash out". Exiting halves velocity by waterSlowdown
        // 0.5, from (4, 0, 2) to (2, 0, 1), and plays "splash in" with the rushing sound.
        water.gameObject.SendMessage("OnTriggerEnter", BodyOf(me));
        Assert.Equal("splash out", me.audio.clip.name);
        me.rigidbody.velocity = new Vector3(4, 0, 2);
        water.gameObject.SendMessage("OnTriggerExit", BodyOf(me));
        Assert.Equal(new Vector3(2, 0, 1), me.rigidbody.velocity);
        Assert.Equal("splash in", me.audio.clip.name);
        Assert.True(me.audio.isPlaying && rushing.isPlaying);
    }
}
