// Stand-in for what the Unity player does with a scene: it holds the scene's objects, sends the
// scripts their messages each frame (Awake, Start, FixedUpdate, Update, coroutines, OnGUI),
// copies objects for Instantiate and destroys them at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var found)) return found;
            MethodInfo m = null;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return messages[(type, name)] = m;
        }

        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Message(b.GetType(), name);
            if (m == null) return;
            // The script's exception is rethrown and ends the frame in this stub; Unity logs it
            // and goes on with the other scripts and the rest of the frame.
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.Cast<Transform>().SelectMany(t => Tree(t.gameObject)));

        // Wakes the scripts of a tree that has become live.
        internal static void Wake(GameObject root)
        {
            foreach (var g in Tree(root).Where(g => g.live).ToList())
                foreach (var c in g.components.ToList()) Awake(c);
        }

        // An object put under a prefab becomes part of the prefab; one put in the scene wakes.
        internal static void Reparented(GameObject g)
        {
            if (g.transform.root.gameObject.isPrefab)
                foreach (var o in Tree(g)) { o.isPrefab = true; objects.Remove(o); }
            else Wake(g);
        }

        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(original, null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            root.name = original.name + "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            Wake(root);
            return root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform from = source.transform, to = copy.transform;
            if (parent != null) { to.parent = parent; }
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            foreach (var c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in from) CloneTree(child.gameObject, to, map);
            copy.active = source.active;
            return copy;
        }

        // Copies what Unity would serialize: every field of the engine's own components, and
        // the public (or [SerializeField]) fields of scripts whose type Unity can serialize.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized) continue;
                    // A public readonly field of a script is still copied here; Unity does not
                    // serialize readonly fields, so its clone keeps the value the constructor or
                    // initializer gives.
                    if (!engine && !((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))) continue;
                    f.SetValue(to, Copy(f.GetValue(from), map));
                }
            }
        }

        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && Serializable(t.GetElementType()))
            || (t != typeof(object) && t.IsDefined(typeof(SerializableAttribute), false));

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map), i);
                    return copy;
            }
            Type t = value.GetType();
            if (t.IsValueType || t == typeof(string) || !t.IsDefined(typeof(SerializableAttribute), false)) return value;
            object fresh = Activator.CreateInstance(t, true);
            CopyFields(value, fresh, map);
            return fresh;
        }

        static List<MonoBehaviour> Running() =>
            objects.Where(g => g.live).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => !b.destroyed && b.enabled).ToList();

        static void Send(string message)
        {
            foreach (var b in Running())
                if (b.started && !b.destroyed && b.enabled) Call(b, message);
        }

        internal static void Frame(float seconds)
        {
            DestroyPending();   // what the host destroyed between frames
            frame++;
            foreach (var b in Running().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            int steps = Time.Advance(seconds);
            for (int i = 0; i < steps; i++)
            {
                Time.FixedStep();
                Send("FixedUpdate");
                foreach (var c in objects.Where(g => g.live).SelectMany(g => g.components).ToList())
                    if (!c.destroyed) c.Step(Time.fixedDeltaTime);
            }
            // No LateUpdate is sent in this stub; Unity sends it to running scripts after Update
            // and the coroutine steps.
            Send("Update");
            foreach (var co in coroutines.Where(c => c.frame < frame).ToList())
            {
                bool alive = co.owner != null && co.owner.gameObject.live;
                if (!alive || !co.routine.MoveNext()) coroutines.Remove(co);
            }
            Host.Draws.Clear();
            // OnGUI runs once a frame in this stub; Unity calls it at least twice a frame, for
            // layout and for repaint, and again for each input event.
            Send("OnGUI");
            DestroyPending();
            Input.EndFrame();
        }

        /// <summary>
        /// Objects are only marked destroyed and dropped here; Unity also sends OnDestroy to the
        /// scripts of each destroyed object.
        /// </summary>
        static void DestroyPending()
        {
            foreach (var o in pendingDestroy.ToList())
            {
                if (o is GameObject g)
                {
                    g.transform.Detach();
                    foreach (var d in Tree(g).ToList())
                    {
                        d.destroyed = true;
                        foreach (var c in d.components) c.destroyed = true;
                        objects.Remove(d);
                    }
                }
                else if (o is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            pendingDestroy.Clear();
        }

        internal static void Clear()
        {
            foreach (var g in objects) g.destroyed = true;
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
        }
    }
}
