// Stand-in for Unity's engine services (UnityEngine.dll): Time, Input, Screen, Application,
// Debug, GUI, Gizmos and RenderSettings; and Host, the one class Unity lacks, through which the
// example and the tests do what the Unity player would: run frames, clear the scene, make
// prefabs and send contacts, and read the log and the GUI draws.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        static double now, fixedNow;
        internal static double unscaled;

        public static float time => (float)now;
        public static float fixedTime => (float)fixedNow;
        public static float deltaTime { get; private set; }
        internal static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1;

        // A frame lasts the seconds the host gives it, one fixed step unless it says otherwise;
        // as many fixed steps run as fit in the time so far, none while timeScale is 0.
        internal static int Advance(float seconds)
        {
            unscaled += seconds;
            deltaTime = seconds * timeScale;
            now += deltaTime;
            int steps = 0;
            for (double f = fixedNow; f + fixedDeltaTime <= now + 1e-9; f += fixedDeltaTime) steps++;
            return steps;
        }

        internal static void FixedStep() => fixedNow += fixedDeltaTime;

        internal static void Reset()
        {
            now = fixedNow = unscaled = 0;
            deltaTime = 0;
            timeScale = 1;
        }
    }

    public static class Input
    {
        static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
        static readonly HashSet<string> pressed = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetButton(string buttonName) => buttons.TryGetValue(buttonName, out bool b) && b;

        // True in the frame after the button went down.
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        // Stand-in only: the host holds a button down or lets it go, and moves an axis.
        public static void SetButton(string buttonName, bool down)
        {
            if (down && !GetButton(buttonName)) pressed.Add(buttonName);
            buttons[buttonName] = down;
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame() => pressed.Clear();

        internal static void Reset()
        {
            buttons.Clear();
            pressed.Clear();
            axes.Clear();
        }
    }

    public static class Screen
    {
        public static int width => 1600;
        public static int height => 900;
        public static bool showCursor { get; set; } = true;
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; } = "";

        // The stand-in has no scenes to load: it records the level asked for.
        public static void LoadLevel(string name) => loadedLevelName = name;

        internal static void Reset() => loadedLevelName = "";
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(text);
            Host.Logs.Add(text);
        }
    }

    public enum ScaleMode { StretchToFill }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawTexture(Rect position, Texture image) => Host.Draws.Add((image, position));

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) =>
            DrawTexture(position, image);
    }

    // Editor drawing aids: the stand-in has no editor view to draw them in.
    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static Material skybox { get; set; }

        internal static void Reset()
        {
            fog = false;
            fogColor = default;
            fogDensity = 0;
            skybox = null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public static class Host
    {
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<(Texture texture, Rect rect)> Draws = new List<(Texture, Rect)>();

        // Runs count frames of the given length: a frame shorter than the fixed step may run no
        // FixedUpdate, a longer one several.
        public static void Frame(int count = 1, float seconds = 0.02f)
        {
            for (int i = 0; i < count; i++) Scene.Frame(seconds);
        }

        // Empties the scene and puts time, input, random numbers, the log and the settings back as at launch.
        public static void Clear()
        {
            Scene.Clear();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            RenderSettings.Reset();
            Random.seed = 0;
            GUI.color = Color.white;
            Screen.showCursor = true;
            Logs.Clear();
            Draws.Clear();
        }

        // A GameObject kept out of the scene, for Instantiate to copy. Objects put under it
        // become part of it.
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            prefab.isPrefab = true;
            Scene.objects.Remove(prefab);
            return prefab;
        }

        // What the physics engine hands to OnCollision... when the receiver touches other.
        public static Collision Contact(GameObject other) => new Collision(other);
    }
}
