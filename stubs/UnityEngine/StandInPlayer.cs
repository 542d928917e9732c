// Stand-in for the Unity player itself: the frame loop on a virtual clock (Awake/OnEnable/Start/
// Update/OnDisable/OnDestroy, coroutines, Invoke), Instantiate/Destroy, scene-style filling of
// public fields, and the driver that tests and the start program call (Reset, RegisterScene,
// RunFrame, RunSeconds, RunUntil, RunCoroutine, Host, Now).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class StandInPlayer
    {
        /// <summary>
        /// Each frame advances the clock by exactly this step, so 30 frames add one virtual second,
        /// whereas Unity's frame time varies with the real frame rate.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<(int frame, Action action)> later = new List<(int, Action)>();
        internal static double elapsed;
        internal static int frameCount;
        internal static DateTime startUtc = DateTime.UtcNow;
        private static MonoBehaviour host;

        internal sealed class Invocation { internal MonoBehaviour owner; internal string method; internal double at; internal float repeat; }
        private sealed class StandInHost : MonoBehaviour { }

        /// <summary>Virtual clock: the real UTC time at Reset plus the virtual seconds played since.</summary>
        public static DateTime Now => startUtc.AddSeconds(elapsed);

        /// <summary>A hidden MonoBehaviour (kept across scene loads) to run coroutines on, e.g. as the `mono` argument.</summary>
        public static MonoBehaviour Host
        {
            get
            {
                if (host == null)
                {
                    var g = new GameObject("StandInPlayer.Host") { sceneData = SceneData.DontDestroy };
                    host = g.AddComponent<StandInHost>();
                }
                return host;
            }
        }

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Told when a run ends (end of typed input, quit, or the next Reset).</summary>
        internal static event Action RunEnded;

        public static void Reset()
        {
            RunEnded?.Invoke();
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); later.Clear();
            ResetScenes();
            Resources.Clear();
            elapsed = 0; frameCount = 0; startUtc = DateTime.UtcNow; host = null; QuitRequested = false;
            Input.Clear();
            Advertisements.Advertisement.Clear();
            PlayerPrefs.Load();
        }

        /// <summary>Runs an action on a later frame (after that frame's Update and coroutines).</summary>
        public static void Later(Action action, int frames = 1) => later.Add((frameCount + frames, action));

        public static void RunFrame()
        {
            ApplySceneLoads();
            elapsed += FrameTime;
            frameCount++;
            Input.BeginFrame();
            // Start and Update are the only per-frame messages sent; FixedUpdate, LateUpdate and
            // OnGUI, which Unity sends each frame, never run here.
            RunStarts();
            // A script switched on during this pass gets its first Update on the next frame.
            foreach (MonoBehaviour mb in behaviours.Where(b => b.isActiveAndEnabled).ToList())
                if (mb.started && !mb.markedForDestroy && mb.isActiveAndEnabled) Call(mb, "Update");
            foreach (Invocation i in invokes.ToList())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (elapsed < i.at - 1e-6) continue;
                i.at += i.repeat;
                Call(i.owner, i.method);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var l in later.Where(l => l.frame <= frameCount).ToList()) { later.Remove(l); l.action(); }
            DestroyMarked();
            EndSceneFrame();
            Input.EndFrame();
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) RunFrame();
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            double end = elapsed + maxSeconds;
            while (!done())
            {
                if (elapsed >= end - 1e-6) return false;
                RunFrame();
            }
            return true;
        }

        /// <summary>Starts the routine on Host and plays frames until it ends; an exception it throws is rethrown here.</summary>
        public static bool RunCoroutine(IEnumerator routine, float maxSeconds = 600)
        {
            Coroutine c = Host.StartCoroutine(routine);
            bool finished = RunUntil(() => c.done, maxSeconds);
            if (c.error != null) ExceptionDispatchInfo.Capture(c.error).Throw();
            return finished;
        }

        // ---- lifecycle ----

        internal static void Added(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (!building) Attach(mb, true);
        }

        /// <summary>What a loaded scene does for a script: fills its fields, then Awake and OnEnable if active.</summary>
        internal static void Attach(MonoBehaviour mb, bool fill)
        {
            if (mb.destroyed) return;
            if (fill) FillFields(mb);
            mb.attached = true;
            Refresh(mb.gameObject);
        }

        /// <summary>After an active state changes: Awake the first time, OnEnable/OnDisable on each change.</summary>
        internal static void Refresh(GameObject g)
        {
            foreach (GameObject o in g.Subtree(true).ToList())
                foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!mb.attached || mb.destroyed) continue;
                    if (!mb.awoken && o.activeInHierarchy) { mb.awoken = true; Call(mb, "Awake"); }
                    bool on = mb.awoken && mb.isActiveAndEnabled;
                    if (on == mb.onState) continue;
                    mb.onState = on;
                    if (!on && !o.activeInHierarchy) mb.StopAllCoroutines();
                    Call(mb, on ? "OnEnable" : "OnDisable");
                }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 20; pass++)
            {
                var pending = behaviours.Where(mb => mb.awoken && !mb.started && !mb.markedForDestroy && mb.isActiveAndEnabled).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour mb in pending)
                {
                    if (mb.started) continue;
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Call(MonoBehaviour mb, string name)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, null);
                if (r is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e) => Console.WriteLine("Exception: " + e);

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) =>
            invokes.Add(new Invocation { owner = mb, method = method, at = elapsed + time, repeat = repeat });

        // ---- coroutines ----

        private static bool Ready(Coroutine c)
        {
            if (c.waitFor == null && c.yieldFrame < 0) return true;
            if (frameCount <= c.yieldFrame) return false;
            switch (c.waitFor)
            {
                case WaitForSeconds _: return elapsed >= c.resumeAt - 1e-6;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                // Every other yielded value, including null, WaitForEndOfFrame and
                // WaitForFixedUpdate, resumes at the next frame's coroutine pass, because
                // yieldFrame holds the current frame. Unity resumes WaitForEndOfFrame later in the
                // same frame.
                default: return true;
            }
        }

        /// <summary>Runs the coroutine until its next wait that is not over yet.</summary>
        internal static void Step(Coroutine c)
        {
            while (!c.done && Ready(c))
            {
                IEnumerator top = c.stack.Peek();
                c.waitFor = null; c.yieldFrame = -1;
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); c.error = e; c.done = true; return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.waitFor = y;
                c.yieldFrame = frameCount;
                if (y is WaitForSeconds w) c.resumeAt = elapsed + w.seconds;
            }
        }

        // ---- Destroy ----

        internal static void MarkDestroy(Object obj)
        {
            if (obj is null || obj.destroyed || obj is Transform) return;
            obj.markedForDestroy = true;
            if (obj is GameObject g) foreach (GameObject o in g.Subtree(true)) { o.markedForDestroy = true; foreach (Component c in o.components) c.markedForDestroy = true; }
            toDestroy.Add(obj);
        }

        private static void DestroyMarked()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (obj is GameObject g) DestroyNow(g);
                else if (obj is Component c) DestroyComponent(c);
            }
        }

        internal static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
            g.transform.parentT = null;
            foreach (GameObject o in g.Subtree(true).ToList())
                foreach (Component c in o.components.ToList()) DestroyComponent(c);
            foreach (GameObject o in g.Subtree(true).ToList()) { o.destroyed = true; objects.Remove(o); }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.onState) { mb.onState = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
                foreach (Coroutine x in coroutines.Where(x => x.owner == (object)mb)) x.done = true;
                coroutines.RemoveAll(x => x.owner == (object)mb);
                invokes.RemoveAll(x => x.owner == (object)mb);
            }
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject g = GameObjectOf(target);
            // The target's root is kept even when the target sits under a parent, whereas Unity
            // applies DontDestroyOnLoad only to root objects and only warns for a child.
            if (g != null) g.transform.root.gameObject.sceneData = SceneData.DontDestroy;
        }

        internal static GameObject GameObjectOf(Object o) => o is GameObject g ? g : (o as Component)?.gameObject;

        // ---- queries ----

        /// <summary>Objects of the loaded scenes (and DontDestroyOnLoad), root first, in creation order.</summary>
        public static IEnumerable<GameObject> RootObjects =>
            objects.Where(g => !g.destroyed && g.transform.parentT == null && !g.isAsset && g.sceneData != null && g != (object)host?.go).ToList();

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (GameObject root in RootObjects)
                foreach (GameObject g in root.Subtree(includeInactive))
                {
                    if (type.IsInstanceOfType(g)) yield return g;
                    foreach (Component c in g.components.Where(c => type.IsInstanceOfType(c) && !c.markedForDestroy).ToList())
                        yield return c;
                }
        }

        // ---- scene-style field filling ----

        private static bool Serialized(FieldInfo f) =>
            !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        private static IEnumerable<FieldInfo> ScriptFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) yield return f;
        }

        /// <summary>
        /// Null serialized fields get what a scene would have held: "" for strings, empty arrays/lists,
        /// the scene's instance of a script type (or a new object with one), a new child object named
        /// after the field for GameObject, Transform and engine component fields, a blank Sprite/AudioClip.
        /// </summary>
        private static void FillFields(MonoBehaviour mb)
        {
            foreach (FieldInfo f in ScriptFields(mb.GetType()))
            {
                if (f.GetValue(mb) != null) continue;
                object v = SceneValue(f.FieldType, f.Name, mb);
                if (v != null) f.SetValue(mb, v);
            }
        }

        private static object SceneValue(Type ft, string name, MonoBehaviour mb)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (typeof(Events.UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract) return Activator.CreateInstance(ft);
            if (ft == typeof(Sprite)) return new Sprite { name = name };
            if (ft == typeof(AudioClip)) return new AudioClip { name = name };
            if (ft == typeof(GameObject)) return Child(mb, name);
            if (typeof(Transform).IsAssignableFrom(ft)) return Child(mb, name).transform;
            if (ft.IsAbstract || !typeof(Component).IsAssignableFrom(ft)) return null;
            if (typeof(MonoBehaviour).IsAssignableFrom(ft) && ft.Assembly != typeof(MonoBehaviour).Assembly)
                return FindAll(ft, true).FirstOrDefault() ?? new GameObject(ft.Name).AddComponent(ft);
            return Child(mb, name).AddComponent(ft);
        }

        private static GameObject Child(MonoBehaviour mb, string name)
        {
            var g = new GameObject(name);
            g.transform.SetParent(mb.transform, false);
            return g;
        }

        // ---- Instantiate ----

        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = GameObjectOf(original);
            // Unity can also instantiate assets such as ScriptableObjects and materials, but this
            // stub accepts only a GameObject or a component on one.
            if (source == null) throw new ArgumentException("Only GameObjects and components can be instantiated here.");
            var map = new Dictionary<object, object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CloneTree(source, map, pairs);
            copy._name = source._name + "(Clone)";
            copy.sceneData = null;
            if (parent != null) copy.transform.SetParent(parent, false);
            else copy.sceneData = SceneForNew;
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            foreach (var (_, to) in pairs) if (to is MonoBehaviour mb) behaviours.Add(mb);
            foreach (var (_, to) in pairs) if (to is MonoBehaviour mb) Attach(mb, true);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src._name) { active = src.active, tag = src.tag };
            map[src] = g;
            foreach (Component c in src.components)
            {
                Component d = c is Transform ? g.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) { d.gameObject = g; g.components.Add(d); }
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (Transform t in src.transform.children.ToList())
            {
                GameObject child = CloneTree(t.gameObject, map, pairs);
                child.sceneData = null;
                child.transform.parentT = g.transform;
                g.transform.children.Add(child.transform);
            }
            return g;
        }

        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(engine || Serialized(f))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                // Each copy gets a new, empty event of the same type, so the original's listeners
                // are dropped, whereas Unity copies an event's persistent listeners set in the
                // editor.
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) nl.Add(CopyValue(x, map));
                    return nl;
                // Other reference values, such as instances of [Serializable] classes, end up
                // shared between the original and the copy rather than deep-copied as Unity does.
                // Value types are copied as usual.
                default: return v;
            }
        }
    }
}
