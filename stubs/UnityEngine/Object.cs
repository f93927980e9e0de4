// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform): a plain in-memory scene, run by Engine, that lets the game's
// scripts run without Unity. Only the members the game calls, behaving as Unity does where the game depends on it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool destroyed;
        string _name = string.Empty;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        /// <summary>Keeps a root object across Application.LoadLevel.</summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original); }

        /// <summary>As in Unity, a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null, bNull = b is null;
            if (aNull && bNull) return true;
            if (bNull) return a.destroyed;
            if (aNull) return b.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken, started, onEnabled;

        public bool enabled
        {
            get { return _enabled; }
            set { if (_enabled == value) return; _enabled = value; Engine.Refresh(this); }
        }

        public bool isActiveAndEnabled { get { return !destroyed && _enabled && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }

    public sealed class Coroutine { }

    public sealed class WaitForEndOfFrame { }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>There are no world coordinates here, so worldPositionStays changes nothing.</summary>
        public void SetParent(Transform parent, bool worldPositionStays) { Engine.Reparent(this, parent); }

        internal List<Transform> Siblings { get { return _parent != null ? _parent.children : Engine.rootTransforms; } }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public int GetSiblingIndex() { return Siblings.IndexOf(this); }

        /// <summary>Out-of-range indexes clamp, as in Unity.</summary>
        public void SetSiblingIndex(int index)
        {
            var list = Siblings;
            if (!list.Remove(this)) return;
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 sizeDelta { get; set; }
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool keepOnLoad;
        internal Func<GameObject> builder; // set on prefab assets only: Instantiate builds a fresh copy with it
        readonly RectTransform _transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true, true) { }

        internal GameObject(string name, bool active, bool inScene)
        {
            this.name = name;
            selfActive = active;
            // Every object here gets a RectTransform, so a cast to RectTransform always succeeds,
            // unlike Unity, where a plain new GameObject gets a Transform that is not a
            // RectTransform.
            _transform = new RectTransform { go = this };
            components.Add(_transform);
            if (inScene) Engine.rootTransforms.Add(_transform);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
        /// defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return selfActive; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && selfActive && (_transform._parent == null || _transform._parent.go.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Engine.RefreshTree(this);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        internal Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>Self first, then the children depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            // Inactive objects are searched too, unlike Unity, whose GetComponentInChildren<T>()
            // returns only components found on active objects.
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (var child in _transform.children)
            {
                found = child.go.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is Behaviour b) Engine.Register(b);
            return c;
        }

        /// <summary>Calls every behaviour's parameterless method of that name.</summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            // options is never read in this stub; in Unity, RequireReceiver logs an error when no
            // component has the method.
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.Call(mb, methodName);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var root in Engine.rootTransforms.ToArray())
            {
                var found = Find(root.go, tag);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject Find(GameObject go, string tag)
        {
            if (!go.activeInHierarchy) return null;
            if (go.tag == tag) return go;
            foreach (var child in go._transform.children)
            {
                var found = Find(child.go, tag);
                if (found != null) return found;
            }
            return null;
        }
    }
}
