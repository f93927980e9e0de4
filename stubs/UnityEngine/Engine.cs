// Stand-in for the Unity player loop: the scene's roots, the life cycle messages (Awake, OnEnable, OnDisable,
// Start, Update, OnApplicationPause, OnApplicationQuit), Invoke, coroutines, end-of-frame Destroy and scene
// loading. The host (the example, or a test) fills Scenes, loads the first one and calls Frame once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Transform> rootTransforms = new List<Transform>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Routine> endOfFrame = new List<Routine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int frameCount;
        static bool paused;

        /// <summary>Which views (src/Resources/Prefabs/NAME.prefab) make up each scene, in order; the host fills it.</summary>
        public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>();

        /// <summary>What the game's scripts threw; Unity logs these and goes on, so does this stand-in.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static IList<Transform> Roots { get { return rootTransforms.ToArray(); } }

        /// <summary>Starts a fresh, empty world.</summary>
        public static void Reset()
        {
            foreach (var root in rootTransforms.ToArray()) MarkDestroyed(root.go);
            rootTransforms.Clear();
            behaviours.Clear();
            invokes.Clear();
            routines.Clear();
            endOfFrame.Clear();
            toDestroy.Clear();
            Errors.Clear();
            Scenes.Clear();
            frameCount = 0;
            paused = false;
            Time.time = 0;
            Application.targetFrameRate = -1;
            Application.loadedLevelName = string.Empty;
        }

        /// <summary>Runs one frame: Start, Update, due invokes, coroutines, end of frame, then pending destroys.
        /// A paused application is suspended: it runs no frame until it resumes.</summary>
        public static void Frame()
        {
            if (paused) return;
            frameCount++;
            Time.time += Time.deltaTime;
            foreach (var b in behaviours.ToArray())
            {
                if (b is MonoBehaviour mb && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (var b in behaviours.ToArray())
                if (b is MonoBehaviour mb && b.started && b.isActiveAndEnabled) Call(mb, "Update");
            foreach (var inv in invokes.ToArray())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.due > Time.time + 1e-4f) continue;
                if (inv.repeat < 0) invokes.Remove(inv);
                else inv.due += inv.repeat;
                Call(inv.owner, inv.method);
            }
            foreach (var r in routines.ToArray())
            {
                if (r.frame >= frameCount) continue;
                routines.Remove(r);
                Step(r);
            }
            var ends = endOfFrame.ToArray();
            endOfFrame.Clear();
            foreach (var r in ends) Step(r);
            var dead = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (var o in dead) DestroyNow(o);
        }

        public static void ApplicationPause(bool pause)
        {
            paused = pause;
            Broadcast("OnApplicationPause", pause);
        }

        public static void ApplicationQuit() { Broadcast("OnApplicationQuit"); }

        static void Broadcast(string message, params object[] args)
        {
            foreach (var b in behaviours.ToArray())
                if (b is MonoBehaviour mb && !mb.destroyed) Call(mb, message, args);
        }

        /// <summary>Runs host code (a tap, a typed text) the way Unity runs input: what it throws is logged.</summary>
        public static void Run(Action action)
        {
            try { action(); }
            catch (Exception e) { Log(e); }
        }

        static void Log(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        /// <summary>Calls a behaviour's method of that name (any visibility, declared on its class or a base class).</summary>
        internal static void Call(MonoBehaviour target, string name, params object[] args)
        {
            var method = Find(target.GetType(), name, args.Length);
            if (method == null) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Log(e.InnerException ?? e); }
        }

        static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
                }
            }
            methods[key] = found;
            return found;
        }

        internal static void Register(Behaviour b)
        {
            behaviours.Add(b);
            Refresh(b);
        }

        /// <summary>Sends Awake (first time active in the hierarchy), then OnEnable/OnDisable on a change.</summary>
        internal static void Refresh(Behaviour b)
        {
            if (b.destroyed) return;
            var mb = b as MonoBehaviour;
            if (!b.awoken && b.go.activeInHierarchy)
            {
                b.awoken = true;
                if (mb != null) Call(mb, "Awake");
            }
            if (!b.awoken) return;
            bool on = b.isActiveAndEnabled;
            if (on == b.onEnabled) return;
            b.onEnabled = on;
            if (mb != null) Call(mb, on ? "OnEnable" : "OnDisable");
        }

        internal static void RefreshTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var c in go.components.ToArray())
                if (c is Behaviour b) Refresh(b);
            foreach (var child in go.transform.children.ToArray()) RefreshTree(child.go);
        }

        internal static void Reparent(Transform t, Transform parent)
        {
            if (t.go.destroyed || t._parent == parent) return;
            t.Siblings.Remove(t);
            t._parent = parent;
            t.Siblings.Add(t);
            RefreshTree(t.go);
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.selfActive = false;
                RefreshTree(go);
                go.transform.Siblings.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.onEnabled && c is MonoBehaviour mb) { b.onEnabled = false; Call(mb, "OnDisable"); }
                c.destroyed = true;
                c.go.components.Remove(c);
                behaviours.Remove(c as Behaviour);
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components)
            {
                c.destroyed = true;
                if (c is Behaviour b) behaviours.Remove(b);
            }
            foreach (var child in go.transform.children) MarkDestroyed(child.go);
        }

        /// <summary>A prefab asset is built afresh, then activated, so Awake runs after all its fields are set.</summary>
        internal static T Instantiate<T>(T original) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source?.builder == null) throw new NotSupportedException("Only prefabs from Resources.Load can be instantiated here.");
            var copy = source.builder();
            copy.SetActive(true);
            if (original is GameObject) return (T)(Object)copy;
            return (T)(Object)copy.GetComponent(original.GetType());
        }

        /// <summary>Application.LoadLevel: every root not kept goes, then the scene's views come in order.</summary>
        internal static void LoadScene(string name)
        {
            if (!Scenes.TryGetValue(name, out var views)) throw new ArgumentException("No scene named " + name);
            foreach (var root in rootTransforms.ToArray())
                if (!root.go.keepOnLoad) DestroyNow(root.go);
            Application.loadedLevelName = name;
            foreach (var view in views)
                foreach (var root in Views.BuildScene("Prefabs/" + view)) root.SetActive(true);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + delay, repeat = repeat });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Step(new Routine { owner = owner, body = routine });
            return new Coroutine();
        }

        /// <summary>Runs a coroutine to its next yield: null waits for the next frame, WaitForEndOfFrame for this frame's end.</summary>
        static void Step(Routine r)
        {
            if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) return;
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Log(e); return; }
            if (!more) return;
            if (r.body.Current is WaitForEndOfFrame) endOfFrame.Add(r);
            else { r.frame = frameCount; routines.Add(r); }
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, repeat;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
        }
    }
}
