// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with only the members that the game's scripts call. The frame loop
// that wakes and runs them is Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Destroys at the end of the frame, or t seconds of scaled time later.</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        /// <summary>Copies the object with its children and their components.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var added = new List<Component>();
            var copy = original.Copy(null, added);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            added.ForEach(Engine.ComponentAdded);
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object", params Type[] types)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
            foreach (var t in types) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
        }

        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() => components.Where(c => c).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type t) => components.FirstOrDefault(c => c && t.IsInstanceOfType(c));
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>This object's and its active descendants' components, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            void Walk(GameObject g)
            {
                if (!g.activeInHierarchy) return;
                found.AddRange(g.components.Where(c => c).OfType<T>());
                foreach (var child in g.transform.children) Walk(child.gameObject);
            }
            Walk(this);
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the component and those that its [RequireComponent] attributes name.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.type) == null) AddComponent(req.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            // Unity's serializer gives each serialized UnityEvent field an (empty) event.
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType == typeof(Events.UnityEvent) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null)
                    f.SetValue(c, new Events.UnityEvent());
            if (c is Transform t)
            {
                var old = transform;
                t.CopyFrom(old);
                components[0] = t;
                return t;
            }
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!Engine.Send(this, methodName, value)) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value = null)
        {
            bool received = false;
            for (var t = transform; t != null; t = t.parent) received |= Engine.Send(t.gameObject, methodName, value);
            if (!received) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        internal GameObject Copy(Transform parent, List<Component> added)
        {
            var copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, layer = layer, active = active };
            if (transform is RectTransform) copy.AddComponent<RectTransform>();
            copy.transform.CopyFrom(transform);
            copy.transform.SetParent(parent, false);
            foreach (var c in components.Skip(1).Where(c => c))
            {
                var clone = c.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                added.Add(clone);
            }
            foreach (var child in transform.children.ToArray()) child.gameObject.Copy(copy.transform, added);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public void SendMessageUpwards(string methodName, object value = null) => gameObject.SendMessageUpwards(methodName, value);

        internal virtual Component Clone()
        {
            // MemberwiseClone is a shallow copy. Lists, UnityEvents and references to objects
            // inside the copied hierarchy still point at the original's. Unity's Instantiate
            // copies serialized fields instead, and points references within the copied hierarchy
            // at the copies.
            var c = (Component)MemberwiseClone();
            c.destroyed = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabledCalled;

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
        public static void print(object message) => Debug.Log(message);

        internal override Component Clone()
        {
            var c = (MonoBehaviour)base.Clone();
            c.awoken = c.started = c.onEnabledCalled = false;
            return c;
        }
    }

    /// <summary>Position, rotation and scale, local and composed through the parents.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>
        /// This two-argument overload is internal here, while Unity's SetParent(Transform, bool) is
        /// public.
        /// </summary>
        internal void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            if (wasActive != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !wasActive);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>Moves along this transform's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        internal Vector3 TransformPoint(Vector3 p)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent == null ? local : parent.TransformPoint(local);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            var inParent = parent == null ? p : parent.InverseTransformPoint(p);
            var d = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(d.x / localScale.x, d.y / localScale.y, d.z / localScale.z);
        }

        internal virtual void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
            if (other.gameObject != gameObject) return;
            parentTransform = other.parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(other)] = this;
            children.AddRange(other.children);
            foreach (var c in children) c.parentTransform = this;
        }

        internal override Component Clone() => throw new InvalidOperationException("transforms are copied with their object");
    }

    /// <summary>A UI transform; the anchored position is the local position's x and y.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
