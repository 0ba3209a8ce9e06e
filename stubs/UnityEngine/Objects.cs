// Stand-in for Unity's object model (UnityEngine.dll): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Scripts get their messages from the Scene below, as from Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool destroyed;

        public virtual string name { get => m_name; set => m_name = value; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Casts to GameObject, so a component passed in throws in this stub; Unity also accepts a
        /// component, clones its whole GameObject and returns the matching component of the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Scene.Instantiate((GameObject)original, position, rotation);

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj != null) Scene.pendingDestroy.Add(obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        bool m_active = true;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Scene.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool active
        {
            get => m_active;
            set
            {
                if (m_active == value) return;
                m_active = value;
                if (value) Scene.Wake(this);
            }
        }

        // Live: in the scene, and this object and its parents active.
        internal bool live
        {
            get
            {
                if (isPrefab || destroyed) return false;
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.m_active) return false;
                return true;
            }
        }

        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();
        public AudioSource audio => GetComponent<AudioSource>();

        /// <summary>
        /// Compares the whole string with a name, so a path such as "a/b" finds nothing in this
        /// stub; Unity's GameObject.Find also accepts a '/'-separated path.
        /// </summary>
        public static GameObject Find(string name) =>
            Scene.objects.FirstOrDefault(g => g.name == name && g.live);

        internal Component GetComponent(Type type) =>
            components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public Component GetComponent(string type) =>
            components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (live) Scene.Awake(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            components.Add(c);
        }

        /// <summary>
        /// A method no script declares is skipped silently, and inactive objects still get the
        /// message; Unity logs an error for a message with no receiver and sends nothing to
        /// inactive objects.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                Scene.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;
        public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }
        public Rigidbody rigidbody => m_gameObject.rigidbody;
        public Renderer renderer => m_gameObject.renderer;
        public AudioSource audio => m_gameObject.audio;

        public T GetComponent<T>() where T : Component => m_gameObject.GetComponent<T>();
        public Component GetComponent(string type) => m_gameObject.GetComponent(type);

        // What the engine does with this component on each fixed step.
        internal virtual void Step(float dt) { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this only flips the flag in this stub; Unity also calls OnEnable or OnDisable
        /// when it changes.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class Coroutine
    {
        internal readonly IEnumerator routine;
        internal readonly MonoBehaviour owner;
        internal readonly int frame = Scene.frame;   // a routine started this frame next steps in the next
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs the routine to its first yield now, then one step a frame after Update.
        public Coroutine StartCoroutine_Auto(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            // What the routine yields is ignored, so every later step comes one frame after the
            // last; Unity waits for a yielded WaitForSeconds, another coroutine and the like.
            if (routine.MoveNext()) Scene.coroutines.Add(co);
            return co;
        }
    }

    public sealed class Transform : Component, IEnumerable
    {
        Transform m_parent;
        readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        Quaternion m_localRotation = Quaternion.identity;
        // Unity normalises a rotation when it is set: a zero quaternion becomes the identity.
        public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value.Normalized(); }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => m_parent;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                m_parent?.children.Remove(this);
                m_parent = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
                localScale = value == null ? s : Divide(s, value.lossyScale);
                Scene.Reparented(gameObject);
            }
        }

        internal Transform root => m_parent == null ? this : m_parent.root;

        internal Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => m_parent == null ? localPosition
                : m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, localPosition);
            set => localPosition = m_parent == null ? value
                : Divide(Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position), m_parent.lossyScale);
        }

        public Quaternion rotation
        {
            get => m_parent == null ? localRotation : m_parent.rotation * localRotation;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public int childCount => children.Count;
        public int GetChildCount() => children.Count;
        public Transform GetChild(int index) => children[index];

        // A direct child by name, or a path of names separated by '/'.
        public Transform FindChild(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_parent)
                if (t == parent) return true;
            return false;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal void Detach()
        {
            m_parent?.children.Remove(this);
            m_parent = null;
        }

        static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
    }
}
