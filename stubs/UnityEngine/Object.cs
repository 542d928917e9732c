// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour, Transform and RectTransform:
// the object hierarchy of the headless stand-in player. No scene or prefab ships, so a missing
// child (Transform.Find) or component (GetComponent) is made on demand, as the scene would have held it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal string _name = "";
        [NonSerialized] internal bool destroyed, markedForDestroy;

        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && destroyed);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => StandInPlayer.Clone(original, null);
        /// <summary>
        /// Destroying a Transform is silently ignored here (MarkDestroy returns at once), whereas
        /// Unity logs an error and then ignores it.
        /// </summary>
        public static void Destroy(Object obj) => StandInPlayer.MarkDestroy(obj);
        public static void DontDestroyOnLoad(Object target) => StandInPlayer.KeepOnLoad(target);
        public static T FindObjectOfType<T>() where T : Object => StandInPlayer.FindAll(typeof(T), false).OfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => StandInPlayer.FindAll(typeof(T), false).OfType<T>().ToArray();
        public static Object FindObjectOfType(Type type) => StandInPlayer.FindAll(type, false).FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true, isAsset;
        [NonSerialized] internal SceneManagement.SceneData sceneData;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            _name = name;
            // Every object gets a RectTransform, whereas Unity gives one only to UI objects. A
            // plain Transform is never made here.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            sceneData = StandInPlayer.SceneForNew;
            StandInPlayer.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null ? !isAsset : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            StandInPlayer.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) StandInPlayer.Added(mb);
            return c;
        }

        internal Component Existing(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.markedForDestroy);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        /// <summary>
        /// A missing concrete component is added to this object and returned, unlike Unity's
        /// GetComponent, which returns null. Only abstract and interface types can still give null.
        /// </summary>
        public Component GetComponent(Type type)
        {
            Component c = Existing(type);
            if (c != null || type.IsAbstract || type.IsInterface) return c;
            return AddComponent(type);
        }

        internal IEnumerable<GameObject> Subtree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform t in transform.children.ToList())
                foreach (GameObject g in t.gameObject.Subtree(includeInactive)) yield return g;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        /// <summary>Active objects first, then inactive ones; when none has it, it is added to this object.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            // Unity, by contrast, skips inactive children unless includeInactive is true, and
            // returns null when nothing matches.
            foreach (GameObject g in Subtree(includeInactive).Concat(Subtree(true)))
            {
                Component c = g.Existing(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return GetComponent<T>();
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Subtree(includeInactive).SelectMany(g => g.components).Where(c => !c.markedForDestroy).OfType<T>().ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go.transform;
        public override string name { get => go._name; set => go._name = value; }
        /// <summary>
        /// Any string is compared as it is, whereas Unity reports an error for a tag that is not
        /// defined in the project.
        /// </summary>
        public bool CompareTag(string tag) => go.tag == tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (go != null) StandInPlayer.Refresh(go); }
        }
        public bool isActiveAndEnabled => _enabled && go.activeInHierarchy;
    }

    /// <summary>Position is the parent's position plus the local one (no rotation or scale is applied).</summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root => parentT == null ? this : parentT.root;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }
        public Vector3 eulerAngles
        {
            get => parentT == null ? localEulerAngles : parentT.eulerAngles + localEulerAngles;
            set => localEulerAngles = parentT == null ? value : value - parentT.eulerAngles;
        }

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            SceneManagement.SceneData scene = root.go.sceneData;
            if (parentT != null) parentT.children.Remove(this);
            parentT = parent;
            if (parent != null) parent.children.Add(this);
            go.sceneData = parent == null ? scene : null;
            if (worldPositionStays) position = world;
            StandInPlayer.Refresh(go);
        }

        /// <summary>Finds a child by name or "a/b" path; a missing one is made, as the scene would have held it.</summary>
        public Transform Find(string path)
        {
            // Unity's Transform.Find returns null for a missing child instead of creating one.
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.children.FirstOrDefault(c => c.go._name == part && !c.go.markedForDestroy);
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    next.SetParent(t, false);
                }
                t = next;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
