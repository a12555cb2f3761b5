// Stand-in for the Unity engine (not Unity): objects, game objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object compares equal to null, as in Unity.
        static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        // Takes effect at the end of the frame.
        public static void Destroy(Object o) => Engine.destroyQueue.Add(o);

        public static void DontDestroyOnLoad(Object o) => ((o as GameObject) ?? ((Component)o).gameObject).kept = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        // Active objects only.
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Objects().SelectMany(g => g.components).OfType<T>().ToArray();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = (original as GameObject) ?? ((Component)(Object)original).gameObject;
            // The copy keeps the original's name, unlike Unity, which appends "(Clone)" to it.
            GameObject copy = source.Copy();
            Engine.roots.Add(copy);
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            if (copy.WakesNow)
            {
                Engine.Wake(copy);
            }
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // A new object belongs to the scene, as a root.
        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = Attach(new Transform());
            if (inScene)
            {
                Engine.roots.Add(this);
            }
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // Outside a scene load, Awake runs at once on the scene's active objects (not on prefabs).
        internal bool WakesNow => !Engine.loading && activeInHierarchy && Engine.roots.Contains(transform.root.gameObject);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && WakesNow)
            {
                Engine.Wake(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Components named by [RequireComponent] are added first, as the editor does.
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in require.types.Where(t => t != null && !components.Any(t.IsInstanceOfType)))
                {
                    AddComponent(needed);
                }
            }
            Component component = Attach((Component)Activator.CreateInstance(type));
            if (WakesNow)
            {
                Engine.Wake(this);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Matches the whole name only, unlike Unity's GameObject.Find, which also follows a path
        /// with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects().FirstOrDefault(g => g.name == name);

        // A copy out of the scene, with its children and components, field values copied.
        internal GameObject Copy()
        {
            var copy = new GameObject(name, false) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Skip(1))
            {
                copy.Attach(component.Clone());
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy().transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        // Self first, then the children in order; active objects only.
        public T[] GetComponentsInChildren<T>() => Engine.Objects(gameObject).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// Fields are copied shallowly, so a reference to another object in the same hierarchy
        /// still points into the original, where Unity's Instantiate redirects it to the matching
        /// copy.
        /// </summary>
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag: setting it calls no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => routine.done = true;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal long wakeFrame;
        internal double wakeTime;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Setting the parent keeps the local values; an object with no parent is a root of the scene.
        public Transform parent
        {
            get => parentTransform;
            // Unity's parent setter keeps the world position instead, so here a child placed under
            // a moved, rotated or scaled parent ends up somewhere else in the world.
            set
            {
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                else
                {
                    Engine.roots.Remove(gameObject);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                else
                {
                    Engine.roots.Add(gameObject);
                }
            }
        }

        internal Transform root => parentTransform == null ? this : parentTransform.root;
        internal Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
        public Quaternion rotation => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scale = parentTransform.lossyScale;
                localPosition = Vector3.Scale(new Vector3(1 / scale.x, 1 / scale.y, 1 / scale.z), Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position));
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // A direct child by name, inactive ones included.
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
        /// <summary>
        /// Like Find, this takes no slash path, unlike Unity's Transform.Find.
        /// </summary>
        public Transform FindChild(string name) => Find(name);

        // Moves along the object's own rotation, not scaled.
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    /// <summary>
    /// Keeps neither bound, unlike Unity's RangeAttribute, which exposes min and max.
    /// </summary>
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(Type type, Type type2 = null) { types = new[] { type, type2 }; }
    }
}
