// Stand-in for Unity's built-in components (UnityEngine): physics without dynamics (box raycasts
// and trigger/collision checks), the camera's perspective projection, and plain holders for the
// animator, particles, renderers, audio and the attributes. Nothing is drawn, played or simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal IEnumerable<Vector3> Corners() =>
            from sx in new[] { -0.5f, 0.5f } from sy in new[] { -0.5f, 0.5f } from sz in new[] { -0.5f, 0.5f }
            select transform.TransformPoint(center + Vector3.Scale(size, new Vector3(sx, sy, sz)));
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePosition = 14,
    }

    /// <summary>Holds its settings; AddForce changes the velocity and nothing moves the body.</summary>
    public class Rigidbody : Component
    {
        public float drag;
        public bool isKinematic, useGravity = true;
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        public void AddForce(Vector3 force) => velocity += force * Engine.fixedDeltaTime;
    }

    public class Collision
    {
        internal Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static BoxCollider[] Live() => Engine.objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c && c.enabled).ToArray();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity);

        /// <summary>The nearest enabled box in front of the ray, within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (var box in Live().Where(b => b.gameObject.layer != 2))
            {
                var o = box.transform.InverseTransformPoint(ray.origin) - box.center;
                var d = box.transform.InverseTransformPoint(ray.origin + ray.direction) - box.center - o;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z, da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                    float half = (axis == 0 ? box.size.x : axis == 1 ? box.size.y : box.size.z) / 2;
                    if (Math.Abs(da) < 1e-9f) { miss = Math.Abs(oa) > half; continue; }
                    float t1 = (-half - oa) / da, t2 = (half - oa) / da;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (miss || near > far || near < 0 || near > best) continue;
                best = near;
                hitInfo = new RaycastHit { collider = box };
            }
            return hitInfo.collider != null;
        }

        /// <summary>After each fixed step: enter, stay and exit messages for overlapping boxes where
        /// a Rigidbody is on one side; collisions get OnCollisionEnter.</summary>
        internal static void Step()
        {
            var live = Live();
            var bounds = live.ToDictionary(c => (Collider)c, c => c.Corners().ToArray());
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    Collider a = live[i], b = live[j];
                    var ra = a.attachedRigidbody;
                    var rb = b.attachedRigidbody;
                    if (a.gameObject == b.gameObject || (ra == null && rb == null) || ra == rb) continue;
                    if (Overlap(bounds[a], bounds[b])) now.Add((a, b));
                }
            foreach (var pair in now)
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                if (trigger) Notify(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter", false);
                else if (!touching.Contains(pair)) Notify(pair, "OnCollisionEnter", true);
            }
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1.isTrigger | p.Item2.isTrigger))
                if (live.Contains(pair.Item1) && live.Contains(pair.Item2)) Notify(pair, "OnTriggerExit", false);
            touching = now;
        }

        static bool Overlap(Vector3[] a, Vector3[] b)
        {
            bool Apart(Func<Vector3, float> axis) => a.Max(axis) < b.Min(axis) || b.Max(axis) < a.Min(axis);
            return !Apart(v => v.x) && !Apart(v => v.y) && !Apart(v => v.z);
        }

        static void Notify((Collider a, Collider b) pair, string message, bool collision)
        {
            void To(Collider self, Collider other)
            {
                object arg = collision ? new Collision { collider = other } : (object)other;
                var targets = new[] { self.gameObject, self.attachedRigidbody?.gameObject }.Where(g => g != null).Distinct();
                foreach (var g in targets) Engine.Send(g, message, arg);
            }
            To(pair.a, pair.b);
            To(pair.b, pair.a);
        }
    }

    /// <summary>A perspective camera: screen and viewport points to world points and rays.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public int pixelWidth = 1080, pixelHeight = 1920;

        public static Camera main => Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = (float)Math.Tan(fieldOfView * Math.PI / 360.0), aspect = (float)pixelWidth / pixelHeight;
            var local = new Vector3((p.x / pixelWidth * 2 - 1) * h * aspect * p.z, (p.y / pixelHeight * 2 - 1) * h * p.z, p.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            var near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(near, near - transform.position);
        }

        public Ray ViewportPointToRay(Vector3 p) => ScreenPointToRay(new Vector3(p.x * pixelWidth, p.y * pixelHeight, 0));
    }

    /// <summary>Holds parameters, speed and the last state played; no clips run.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;
        public string playing;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) ? (int)v : 0;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0f;
        public void Play(string stateName, int layer, float normalizedTime) => playing = stateName;
    }

    /// <summary>Holds the emission module's enabled flag; no particles are simulated.</summary>
    public class ParticleSystem : Component
    {
        bool emitting = true;
        public EmissionModule emission => new EmissionModule { system = this };

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : default;
    }

    public class Renderer : Component
    {
        Material own;
        public bool enabled = true;
        public Material material { get => own ??= new Material(); set => own = value; }
    }

    public class MeshRenderer : Renderer { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Sprite : Object { }

    public enum AndroidActivityIndicatorStyle { Large }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
    }

    /// <summary>Editor drawing: nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public sealed class SerializeField : Attribute { }
}
