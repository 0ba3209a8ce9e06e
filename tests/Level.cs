/*
 * Builds every scene object the gameplay tests use, in a single constructor, with the controller
 * kept inactive while its components are added and set up and only activated at the end. Textures,
 * clips and materials carry nothing but names, so a test identifies what the game code chose by
 * reading those names back. Play and GiveHealth are helpers for tests that start from a running
 * level, and both work on the objects the constructor made.
 */
using System.Linq;
using UnityEngine;

// The objects of a level scene, as the scene holds them: the game controller with its goals,
// GUI, scent view and sounds; the terrain and the object groups the scent view re-textures; the
// player, whose creature ChangeCharacter makes from the three creature prefabs.
public class Level
{
    public readonly GameObject controller, player, scentObjects, rocks;
    public readonly GoalFlags goals;
    public readonly PlayerGUI gui;
    public readonly TextureChange scent;
    public readonly AudioSource guiSfx, music;
    public readonly TerrainData terrain;
    public readonly GameObject[] creatures;

    /// <summary>
    /// The creature ChangeCharacter made is the player's first child.
    /// </summary>
    public GameObject Creature => player.transform.GetChild(0).gameObject;

    // Health, and the blood splatter the hurt player sees, on a creature's prefab.
    public HealthAndDefense GiveHealth(int creature)
    {
        // Components go on the prefab, so only creatures cloned after this call carry them.
        var health = creatures[creature].AddComponent<HealthAndDefense>();
        (health.maxHealth, health.amPlayer, health.takeDamageSound) = (100, true, Clip("ouch"));
        creatures[creature].AddComponent<GUISpatter>().spatter = new Texture2D(8, 8) { name = "spatter" };
        return health;
    }

    // Starts the level, dismisses the first tutorial and makes the creature the player's.
    public GameObject Play(int creature)
    {
        // Two frames start the level and show the first tutorial, and the one-frame pause press
        // dismisses it.
        Host.Frame(2);
        Input.SetButton("pause", true);
        Host.Frame();
        Input.SetButton("pause", false);
        // Creature 0 is the one the level starts with, so only other indices need a change.
        if (creature != 0) player.GetComponent<ChangeCharacter>().changeToCharacter(creature);
        Host.Frame();
        return Creature;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// Names run from "name 0" upward, e.g. Textures("ground", 2) gives "ground 0" and "ground 1".
    /// </summary>
    static Texture2D[] Textures(string name, int count) =>
        Enumerable.Range(0, count).Select(i => new Texture2D(8, 8) { name = name + " " + i }).ToArray();

    /// <summary>
    /// 2000 samples at 1000 Hz on one channel make a two-second clip.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 2000, 1, 1000, false, false);

    static GameObject CreaturePrefab(string name, bool rigidbodyMover)
    {
        GameObject prefab = Host.Prefab(name);
        prefab.AddComponent<Rigidbody>();
        // Only the Defensive prefab gets a RigidbodyMover, the component the tutorial and pause
        // tests see disabled and enabled.
        if (rigidbodyMover) prefab.AddComponent<RigidbodyMover>();
        else prefab.AddComponent<MoveForward>();
        prefab.AddComponent<AudioSource>();
        Child(prefab, "Body").AddComponent<SphereCollider>();
        return prefab;
    }

    public Level()
    {
        // Two splat prototypes and one detail prototype match the two ground and one grass
        // textures given to the scent view.
        terrain = new TerrainData
        {
            splatPrototypes = new[] { new SplatPrototype(), new SplatPrototype() },
            detailPrototypes = new[] { new DetailPrototype() },
        };
        new GameObject("Terrain").AddComponent<Terrain>().terrainData = terrain;
        rocks = new GameObject("Rocks");
        for (int i = 0; i < 2; i++)
            Child(rocks, "Rock " + i).AddComponent<MeshRenderer>().material = new Material("") { name = "rock" };
        new GameObject("AI Characters");
        scentObjects = new GameObject("ScentObjects");
        // The scent trail starts hidden, and switching to the scent view shows it.
        Child(scentObjects, "Trail").active = false;

        controller = new GameObject("GameController");
        // Keeping the controller inactive lets all its components be configured before any of them
        // becomes active.
        controller.active = false;
        goals = controller.AddComponent<GoalFlags>();
        gui = controller.AddComponent<PlayerGUI>();
        // Ten tutorial textures and three pause screens, one per creature.
        gui.messages = Textures("message", 10);
        gui.pauseScreens = Textures("pause screen", 3);
        gui.checkmark = Textures("checkmark", 1)[0];
        gui.continueButton = Textures("continue", 1)[0];
        scent = controller.AddComponent<TextureChange>();
        (scent.terrainDefault, scent.terrainScent) = (Textures("ground", 2), Textures("ground scent", 2));
        (scent.detailsDefault, scent.detailsScent) = (Textures("grass", 1), Textures("grass scent", 1));
        (scent.skyboxDefault, scent.skyboxScent) = (new Material("") { name = "sky" }, new Material("") { name = "sky scent" });
        (scent.rocksDefault, scent.rocksScent) = (Textures("rock", 1), Textures("rock scent", 1));
        (scent.treesDefault, scent.treesScent) = (Textures("tree", 1), Textures("tree scent", 1));
        (scent.mossDefault, scent.mossScent) = (Textures("moss", 1), Textures("moss scent", 1));
        (scent.cavePlatformsDefault, scent.cavePlatformsScent) = (Textures("platform", 1), Textures("platform scent", 1));
        GameObject sound = Child(controller, "SoundControl");
        SFXController sfx = sound.AddComponent<SFXController>();
        (sfx.goalComplete, sfx.charComplete) = (Clip("goal complete"), Clip("creature unlocked"));
        // Goal and unlock sounds are played on this source, which tests read as guiSfx.
        guiSfx = Child(sound, "GUI SFX").AddComponent<AudioSource>();
        MusicControl musicControl = sound.AddComponent<MusicControl>();
        (musicControl.fadeAmt, musicControl.maxVolume) = (0.1f, 1);
        music = Child(sound, "Music").AddComponent<AudioSource>();
        controller.active = true;

        // The array order gives each creature's index, the value goals.currentCreature holds.
        creatures = new[] { CreaturePrefab("Defensive", true), CreaturePrefab("Ribbonfish", false), CreaturePrefab("CaveDweller", false) };
        player = new GameObject("Player");
        player.AddComponent<EnvironmentFlags>();
        player.AddComponent<ChangeCharacter>().Characters = creatures;
    }
}
