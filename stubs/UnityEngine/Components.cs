// Stand-in for Unity's built-in components and assets (UnityEngine.dll): rigid bodies, audio,
// renderers and materials, cameras and lights, particles, terrain, and the physics queries
// against sphere colliders. Nothing is drawn or heard: these hold the values the scripts set.
using System;
using System.Linq;

namespace UnityEngine
{
    // No gravity and no collisions: each fixed step applies the forces and moves the body.
    public sealed class Rigidbody : Component
    {
        Vector3 force;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool freezeRotation { get; set; }

        public void AddForce(Vector3 f) => force += f;
        public void AddRelativeForce(Vector3 f) => force += transform.rotation * f;

        internal override void Step(float dt)
        {
            // The force becomes velocity as if the body's mass were 1, while Unity's AddForce
            // divides the force by the Rigidbody's mass.
            velocity += force * dt;
            force = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    public class Collider : Component
    {
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
                return null;
            }
        }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    // Its velocity is how far its object moved over the last fixed step.
    public sealed class CharacterController : Collider
    {
        Vector3 last;
        bool seen;

        public Vector3 velocity { get; private set; }

        internal override void Step(float dt)
        {
            Vector3 now = transform.position;
            // Unity's CharacterController reports the velocity of its last Move call. Here any
            // change of position counts, however it was made, and the first step reports zero.
            velocity = seen ? (now - last) / dt : Vector3.zero;
            last = now;
            seen = true;
        }
    }

    public sealed class Collision
    {
        internal Collision(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity) =>
            SphereCast(origin, 0, direction, out hitInfo, distance);

        // Tests the swept sphere against the scene's sphere colliders; one that already holds
        // the origin is not hit, as in Unity.
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (var s in Scene.objects.Where(g => g.live).SelectMany(g => g.components.OfType<SphereCollider>()).ToList())
            {
                if (s.destroyed) continue;
                Vector3 c = s.transform.position, scale = s.transform.lossyScale;
                float r = s.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
                float reach = r + radius;
                Vector3 oc = c - origin;
                if (oc.sqrMagnitude <= reach * reach) continue;
                float along = Vector3.Dot(oc, d);
                float miss2 = oc.sqrMagnitude - along * along;
                if (miss2 > reach * reach) continue;
                float t = along - (float)Math.Sqrt(reach * reach - miss2);
                if (t < 0 || t > distance || t >= best) continue;
                best = t;
                Vector3 normal = (origin + d * t - c).normalized;
                hitInfo = new RaycastHit { point = c + normal * r, distance = t, collider = s };
            }
            return best < float.PositiveInfinity;
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    // A clip that does not loop stops by itself once it has played for its length.
    public sealed class AudioSource : Behaviour
    {
        bool playing;
        double startedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;

        public bool isPlaying => playing && clip != null && (loop || Time.unscaled - startedAt < clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Time.unscaled;
        }

        public void Stop() => playing = false;
    }

    public class Texture : Object { }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public sealed class Material : Object
    {
        /// <summary>
        /// The contents are ignored here, while Unity builds the material's shader from this text.
        /// </summary>
        public Material(string contents) { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    // Reading materials gives this renderer its own copies of them, as in Unity.
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool instanced;

        public bool enabled { get; set; } = true;

        public Material[] sharedMaterials
        {
            get => (Material[])shared.Clone();
            set { shared = (Material[])value.Clone(); instanced = false; }
        }

        public Material[] materials
        {
            get
            {
                if (!instanced) shared = shared.Select(m => m == null ? null : new Material(m)).ToArray();
                instanced = true;
                return (Material[])shared.Clone();
            }
            set => sharedMaterials = value;
        }

        public Material material
        {
            get => materials.FirstOrDefault();
            set => sharedMaterials = new[] { value };
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class ParticleRenderer : Renderer { }

    public sealed class ParticleAnimator : Component
    {
        public Color[] colorAnimation { get; set; } = new Color[0];
    }

    public sealed class Camera : Behaviour { }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public sealed class SplatPrototype
    {
        public Texture2D texture { get; set; }
        internal SplatPrototype Copy() => (SplatPrototype)MemberwiseClone();
    }

    public sealed class DetailPrototype
    {
        public Texture2D prototypeTexture { get; set; }
        internal DetailPrototype Copy() => (DetailPrototype)MemberwiseClone();
    }

    // Its prototype arrays are handed out and taken in as copies, as in Unity.
    public sealed class TerrainData : Object
    {
        SplatPrototype[] splats = new SplatPrototype[0];
        DetailPrototype[] details = new DetailPrototype[0];

        public SplatPrototype[] splatPrototypes
        {
            get => splats.Select(s => s.Copy()).ToArray();
            set => splats = value.Select(s => s.Copy()).ToArray();
        }

        public DetailPrototype[] detailPrototypes
        {
            get => details.Select(d => d.Copy()).ToArray();
            set => details = value.Select(d => d.Copy()).ToArray();
        }

        // Rebuilds render data from the prototypes: the stand-in renders nothing.
        public void RefreshPrototypes() { }
    }

    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }

        public static Terrain activeTerrain =>
            Scene.objects.Where(g => g.live).SelectMany(g => g.components.OfType<Terrain>()).FirstOrDefault(t => t.enabled);

        // Sends changed terrain data to the renderer: the stand-in renders nothing.
        public void Flush() { }
    }

    public class ScriptableObject : Object { }
}
