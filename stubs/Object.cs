// A plain stand-in for the Unity engine, not Unity: objects, components, transforms (translation
// only) and behaviours, with only the members that the scripts, the example and the tests call.
// The frames that call the behaviours' messages are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Gone => destroyed;

        // A destroyed object compares equal to null, as Unity's does
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.Gone, bNull = (object)b == null || b.Gone;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Copy(original, null, position);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Copy(original, parent, position);

        // A component is copied with its whole object, and the copy's component is returned
        static T Copy<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = source.Clone(parent, source.name + "(Clone)");
            if (position != null)
            {
                copy.transform.position = position.Value;
            }
            Engine.Wake(copy);
            return original is GameObject ? copy as T : copy.components[source.components.IndexOf(original as Component)] as T;
        }

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
            => Engine.Live(includeInactive).SelectMany(go => go.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Only Awake is sent here; Unity also sends OnEnable on activation and OnDisable on
            // deactivation.
            Engine.Wake(this);
        }

        // In the running scene: not destroyed, and not part of a prefab; active too unless asked
        internal bool Live(bool includeInactive)
        {
            Transform parent = transform.parent;
            return !destroyed && (includeInactive || activeSelf) && (parent == null ? !prefab : parent.gameObject.Live(includeInactive));
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                {
                    AddComponent(required.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.Live(false).FirstOrDefault(go => go.tag == tag);

        public static GameObject Find(string name) => Engine.Live(false).FirstOrDefault(go => go.name == name);

        internal GameObject Clone(Transform parent, string cloneName)
        {
            GameObject copy = new GameObject(cloneName) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.forward = transform.forward;
            foreach (Component component in components)
            {
                component.CopyTo(copy);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(copy.transform, child.gameObject.name);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool awoken, started;

        internal override bool Gone => destroyed || gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // This object's and its active children's, as Unity gives them by default
        public T[] GetComponentsInChildren<T>() => InChildren<T>(gameObject).ToArray();

        static IEnumerable<T> InChildren<T>(GameObject go)
            => go.activeSelf ? go.components.OfType<T>().Concat(go.transform.children.SelectMany(child => InChildren<T>(child.gameObject))) : Enumerable.Empty<T>();

        internal void CopyTo(GameObject go)
        {
            // MemberwiseClone makes a shallow copy, so a field that points at the original's own
            // objects or components still points at them in the copy; Unity remaps such references
            // to the copy's counterparts.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = go;
            copy.awoken = copy.started = false;
            go.components.Add(copy);
        }
    }

    public sealed class Transform : Component
    {
        internal Vector3 localPosition;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Forward is a plain field here, not derived from a rotation, so a parent's turning never
        /// changes a child's forward as it would in Unity.
        /// </summary>
        public Vector3 forward = new Vector3(0f, 0f, 1f);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        // The world position is kept when the parent changes
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);

        // Unity calls its messages whether they are public or private
        internal void Send(string message)
            => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}
