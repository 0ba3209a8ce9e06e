using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine has one scene, one clock and one input: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene and builds what the scene would hold.
public abstract class SceneTest
{
    protected SceneTest() => Host.Clear();

    protected static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    protected static Texture2D Texture(string name) => new Texture2D(8, 8) { name = name };

    protected static AudioClip Clip(string name, float seconds = 1) =>
        AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false, false);

    // Holds a button for one frame, of the given length, then lets it go.
    protected static void Press(string button, float seconds = 0.02f)
    {
        Input.SetButton(button, true);
        Host.Frame(1, seconds);
        Input.SetButton(button, false);
    }

    // Unity's == on vectors allows for rounding.
    protected static void AssertNear(Vector3 expected, Vector3 actual) =>
        Assert.True(expected == actual, $"expected {expected.x} {expected.y} {expected.z}, got {actual.x} {actual.y} {actual.z}");

    protected static string[] Drawn() => Host.Draws.Select(d => d.texture.name).ToArray();
}
