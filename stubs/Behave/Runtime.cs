// Replacement of Behave's runtime (Behave.Runtime): the tree base that generated trees derive
// from, the agent interface, results and handler delegates, resources and the debugger registry.
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Behave.Runtime
{
    public enum BehaveResult { Running, Success, Failure }

    public delegate BehaveResult TickForward(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public delegate BehaveResult TickForwardShort(Tree sender);
    public delegate BehaveResult TickForwardProperty();
    public delegate void ResetForward(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public delegate void ResetForwardShort(Tree sender);
    public delegate void ResetForwardProperty(BehaveResult value);

    // What a tree runs for: ticks and resets of the nodes that have no handler of their own.
    public interface IAgent
    {
        BehaveResult Tick(Tree sender, bool init);
        void Reset(Tree sender);
    }

    public abstract class Tree
    {
        public abstract int ActiveContext { get; }
        public abstract float Frequency { get; }
        public abstract int ActiveID { get; }
        public abstract int LastTicked { get; }
        public abstract int LastTickedAction { get; set; }
        public abstract int LastTickedDecorator { get; set; }
        public abstract float LastTickTime { get; }
        public abstract string Name { get; }
        public abstract int ActiveComponent { get; }
        public abstract bool TickInit { get; }
        public abstract bool DebugAvailable { get; }
        public abstract object AssetData { get; }
        public abstract object ActiveAssetComponent { get; }
        public abstract object ActiveReferenceTree { get; }

        public abstract BehaveResult Tick(IAgent agent, Tree sender, object data);
        public abstract void Reset(IAgent agent, Tree sender, object data);
        public abstract BehaveResult TickAgent(IAgent agent, int id, bool init, Tree sender, string stringParameter, float floatParameter, object data);
        public abstract void ResetAgent(IAgent agent, int id, Tree sender, string stringParameter, float floatParameter, object data);
        public abstract void SetInitForward(int id, TickForward init);
        public abstract void SetInitForward(int id, TickForwardShort init);
        public abstract void SetTickForward(int id, TickForward tick);
        public abstract void SetTickForward(int id, TickForwardShort tick);
        public abstract void SetTickForward(int id, TickForwardProperty tick);
        public abstract void SetResetForward(int id, ResetForward reset);
        public abstract void SetResetForward(int id, ResetForwardShort reset);
        public abstract void SetResetForward(int id, ResetForwardProperty reset);
        public abstract void ReflectForwards(object target);
        public abstract void ResetForwards();

        // Readies the tree for the agent it is made for: no handler is bound until one is set
        // or reflected.
        protected void Init(IAgent agent) => ResetForwards();
    }

    public static class Resources
    {
        public static void Log(string message) => UnityEngine.Debug.Log(message);

        public static void LogError(string message) => UnityEngine.Debug.Log(message);

        public static float Time => UnityEngine.Time.time;

        // The bytes of a manifest resource of the assembly, or null when it has none by that name.
        public static byte[] GetByteResource(string name, Assembly assembly)
        {
            using Stream stream = assembly.GetManifestResourceStream(name);
            if (stream == null) return null;
            using var bytes = new MemoryStream();
            stream.CopyTo(bytes);
            return bytes.ToArray();
        }
    }

    // The registry of running trees that Behave's debugger window shows; the stand-in has no
    // window, so an update of a tree's progress shows nothing.
    public static class Debugging
    {
        static readonly ConditionalWeakTable<Tree, IAgent> trees = new ConditionalWeakTable<Tree, IAgent>();

        public static void Register(Tree tree, IAgent agent) => trees.AddOrUpdate(tree, agent);

        public static void Unregister(Tree tree) => trees.Remove(tree);

        public static void Update(Tree tree) { }
    }
}
