// The start: does what the Unity player would do with the game's scenes, and no more. It builds
// the main menu and presses "select", then builds a small level and sends one goal trigger.
using System;
using System.Linq;
using UnityEngine;

// Makes a new GameObject and hangs it under the parent's transform, so a script can later find it
// by that name among the parent's children.
static GameObject Child(GameObject parent, string name)
{
    var child = new GameObject(name);
    child.transform.parent = parent.transform;
    return child;
}

static Texture2D Texture(string name) => new Texture2D(64, 64) { name = name };
// Makes a mono clip at 44100 samples a second, so the clip's length comes back as the number of
// seconds asked for. For example, 2 seconds gives 88200 samples, and 88200 / 44100 = 2.
static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false, false);
// Lists the names of the textures drawn so far. Every texture here is named through Texture, so
// the output shows which menu image, tutorial or pause screen was drawn.
static string Drawn() => string.Join(", ", Host.Draws.Select(d => d.texture.name));

// The main menu scene.
var menu = new GameObject("Main Menu");
var menuMusic = Child(menu, "Music").AddComponent<AudioSource>();
Child(menu, "SFX").AddComponent<AudioSource>();
var mainMenu = menu.AddComponent<MainMenu>();
mainMenu.menuOptions = new bool[2];
mainMenu.arrow = Texture("arrow");
mainMenu.menuBack = Texture("menu background");
mainMenu.creditsBack = Texture("credits");
mainMenu.backgroundMusic = Clip("menu music", 120);
mainMenu.switchSound = Clip("switch", 0.2f);
mainMenu.selectSound = Clip("select", 0.3f);
mainMenu.arrowBaseHeight = 420;
mainMenu.arrowSpaceOffset = 140;
mainMenu.selectionCooldown = 0.25f;
Host.Frame(5);
Console.WriteLine($"Main menu: drew {Drawn()}; music playing: {menuMusic.isPlaying}");
// The button is held for exactly one Host.Frame call and released before anything else runs, so
// only that frame sees it pressed.
Input.SetButton("select", true);
Host.Frame();
Input.SetButton("select", false);
Console.WriteLine($"Select on Start: level loading \"{Application.loadedLevelName}\"; music playing: {menuMusic.isPlaying}");

// A small level: the game controller, the player with a defensive creature, and the nest.
Host.Clear();
var controller = new GameObject("GameController");
var goals = controller.AddComponent<GoalFlags>();
var gui = controller.AddComponent<PlayerGUI>();
// These are ten tutorial textures and three pause screens, named by their index, so Drawn() shows
// which one of each was used.
gui.messages = Enumerable.Range(0, 10).Select(i => Texture("tutorial " + i)).ToArray();
gui.pauseScreens = Enumerable.Range(0, 3).Select(i => Texture("pause screen " + i)).ToArray();
gui.checkmark = Texture("checkmark");
gui.continueButton = Texture("continue");
var soundControl = Child(controller, "SoundControl");
var sfx = soundControl.AddComponent<SFXController>();
sfx.goalComplete = Clip("goal complete", 2);
sfx.charComplete = Clip("creature unlocked", 3);
var guiSfx = Child(soundControl, "GUI SFX").AddComponent<AudioSource>();
var music = soundControl.AddComponent<MusicControl>();
music.fadeAmt = 0.01f;
music.maxVolume = 1;
Child(soundControl, "Music").AddComponent<AudioSource>();

var player = new GameObject("Player");
player.AddComponent<EnvironmentFlags>();
var defensive = Host.Prefab("Defensive");
defensive.AddComponent<Rigidbody>();
defensive.AddComponent<RigidbodyMover>();
// The collider sits on a child named Body and not on the prefab's root, so the trigger on the
// later line must look that child up.
Child(defensive, "Body").AddComponent<SphereCollider>();
// Instantiate returns an Object, so the result is cast back to GameObject. The copy starts at (10,
// 0, 5), and the template itself stays out of the level.
var creature = (GameObject)UnityEngine.Object.Instantiate(defensive, new Vector3(10, 0, 5), Quaternion.identity);
creature.transform.parent = player.transform;

var nest = new GameObject("Nest");
nest.AddComponent<SphereCollider>().radius = 3;
nest.AddComponent<DefensiveNestGoal>();

Host.Frame(3);
Console.WriteLine($"Level start: drew {Drawn()}; time scale {Time.timeScale}");
Input.SetButton("pause", true);
Host.Frame();
Input.SetButton("pause", false);
Host.Frame();
Console.WriteLine($"Tutorial dismissed: time scale {Time.timeScale}");

// The trigger is sent by hand rather than waiting for contact. The receiver gets the Body
// collider, whose attachedRigidbody walks up the parents to the Rigidbody on the creature.
nest.SendMessage("OnTriggerEnter", creature.transform.FindChild("Body").GetComponent<SphereCollider>());
// The clip on guiSfx is read without a null check, so this line needs the trigger above to have
// set a clip on the GUI SFX source.
Console.WriteLine($"{creature.name} touched the nest: nest goal done: {goals.creatureGoalsDefensive[0]}; " +
    $"sound: {guiSfx.clip.name} (playing: {guiSfx.isPlaying})");
Host.Frame(2);
Console.WriteLine($"Tutorial drawn: {Drawn()}");
