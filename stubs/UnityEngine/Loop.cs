// Stand-in for Unity's player loop, UnityEngine.Time, UnityEngine.Input, KeyCode and SceneManagement.SceneManager (engine
// stand-in; plain, draws nothing). EngineHost is the host API that play/ and the tests drive (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>
        /// In this stub every frame advances time by this fixed 1/45 s, unlike Unity, where
        /// deltaTime follows the measured length of each frame.
        /// </summary>
        public const float FrameTime = 1f / 45f;
        public static string ResourcesPath = "Resources";
        public static string PersistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin", "persistent");
        public static string DataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin", "data");
        public static string StreamingAssetsPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin", "data", "StreamingAssets");

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingScene;
        internal static int frame;
        internal static double time, realtime;

        internal sealed class Timer { internal MonoBehaviour target; internal string method; internal double due; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded: it is not registered.");
            pendingScene = name;
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < n; i++) Step();
        }

        // One frame: Start, Update, coroutines, Invoke, LateUpdate, OnGUI, WaitForEndOfFrame, destroys, scene load.
        public static void Step()
        {
            WWW.WaitForRequests();
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            realtime += FrameTime;
            Input.BeginFrame();

            behaviours.RemoveAll(b => b.destroyed);
            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour b in list)
            {
                if (b.destroyed || b.started || !b.awoken || !b.enabledSelf || !b.go.activeState) continue;
                b.started = true;
                if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            Physics.TriggerPass();
            Each(list, "Update");

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.yieldFrame >= frame) continue;
                bool ready = co.wait switch
                {
                    WaitForSeconds _ => time >= co.resumeAt - 1e-6,
                    WaitForSecondsRealtime _ => realtime >= co.resumeAt - 1e-6,
                    WWW w => w.isDone,
                    WaitUntil u => u.predicate(),
                    WaitForEndOfFrame _ => false,
                    Coroutine _ => false,
                    _ => true,
                };
                if (ready) Resume(co);
            }

            foreach (Timer t in invokes.ToArray())
            {
                if (t.target.destroyed) { invokes.Remove(t); continue; }
                if (time < t.due - 1e-6) continue;
                invokes.Remove(t);
                MethodInfo m = FindMessage(t.target.GetType(), t.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + t.target.GetType().Name + "." + t.method + " couldn't be called.");
                else Invoke(t.target, m, null);
            }

            Each(list, "LateUpdate");
            Each(list, "OnGUI");

            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.wait is WaitForEndOfFrame) Resume(co);

            DestroyPending();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (GameObject go in objects.ToArray())
                    if (!go.destroyed && go.transform.parentT == null && !go.keepOnLoad) DestroyNow(go, true);
                scenes[name]();
            }
        }

        static void Each(MonoBehaviour[] list, string message)
        {
            foreach (MonoBehaviour b in list)
                if (!b.destroyed && b.started && b.enabledSelf && b.go.activeState) Send(b, message);
        }

        // Sends OnApplicationFocus(hasFocus) to every active behaviour.
        public static void Focus(bool hasFocus)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.awoken && b.go.activeState) Send(b, "OnApplicationFocus", hasFocus);
        }

        public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);

        public static void SetMouse(Vector3 position, bool down)
        {
            Input.mousePosition = position;
            if (down && !Input.held) Input.pendingDown = true;
            if (!down && Input.held) Input.pendingUp = true;
            Input.held = down;
        }

        static void Drop(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        // Objects that join the scene (new objects, copies): they get messages and are found by Find.
        internal static void AddToScene(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
            foreach (Component c in go.components)
                if (c is MonoBehaviour b) behaviours.Add(b);
            foreach (Transform child in go.transform.children) AddToScene(child.go);
        }

        internal static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject go) DestroyNow(go, true);
                else if (o is Component c) DestroyComponent(c);
                else o.destroyed = true;
            }
        }

        static void DestroyNow(GameObject go, bool top)
        {
            if (top && go.activeState)
            {
                // OnDisable for the whole tree first, as a deactivation.
                go.activeSelfFlag = false;
                go.RefreshActive();
            }
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.go, false);
            if (top) go.transform.SetParentRaw(null);
            objects.Remove(go);
            Drop(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b && b.awoken && c.go.activeState)
            {
                if (b.enabledSelf) Send(b, "OnDisable");
                b.StopAllCoroutines();
            }
            if (c is MonoBehaviour d && d.awoken) Send(d, "OnDestroy");
            c.go.components.Remove(c);
            c.destroyed = true;
        }

        // Runs a coroutine until its next yield and notes what it waits for.
        internal static void Resume(Coroutine co)
        {
            while (!co.done)
            {
                if (co.owner.destroyed || !co.owner.go.Live) { co.Stop(); return; }
                object current;
                try
                {
                    if (!co.routine.MoveNext()) { Finish(co); return; }
                    current = co.routine.Current;
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    Finish(co);
                    return;
                }
                if (co.done) return;
                co.wait = current;
                co.yieldFrame = frame;
                co.child = null;
                if (current is WaitForSeconds ws) co.resumeAt = time + ws.seconds;
                else if (current is WaitForSecondsRealtime wr) co.resumeAt = realtime + wr.seconds;
                else if (current is IEnumerator nested)
                {
                    co.child = new Coroutine { owner = co.owner, routine = nested, methodName = co.methodName };
                    co.wait = co.child;
                    coroutines.Add(co.child);
                    Resume(co.child);
                }
                if (co.wait is Coroutine other)
                {
                    if (!other.done) { other.waiters.Add(co); return; }
                    continue;
                }
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            foreach (Coroutine w in co.waiters.ToArray())
                if (!w.done && w.wait == co) Resume(w);
        }

        // Unity messages: by name, public or not, declared on the class or a base class.
        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMessage(Type type, string name, int args)
        {
            if (messageCache.TryGetValue((type, name, args), out MethodInfo found)) return found;
            MethodInfo best = null, none = null;
            for (Type t = type; t != null && best == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == args) { best = m; break; }
                    if (n == 0 && none == null) none = m;
                }
            best = best ?? none;
            return messageCache[(type, name, args)] = best;
        }

        internal static object Send(Component target, string message, object arg = null)
        {
            MethodInfo m = FindMessage(target.GetType(), message, arg == null ? 0 : 1);
            return m == null ? null : Invoke(target, m, arg);
        }

        // An exception in a message is logged, as Unity does, and the frame goes on.
        internal static object Invoke(Component target, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
                return null;
            }
        }
    }

    public static class Time
    {
        static float scale = 1f;
        public static float deltaTime { get; internal set; } = EngineHost.FrameTime;
        public static float time => (float)EngineHost.time;
        /// <summary>
        /// Here this is the frame count times FrameTime, not wall-clock time as in Unity, so it
        /// advances only when Step runs.
        /// </summary>
        public static float realtimeSinceStartup => (float)EngineHost.realtime;
        public static float timeScale { get => scale; set => scale = value < 0f ? 0f : value; }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Holds only a few of Unity's key codes, each with the same number Unity gives it.
        /// </summary>
        None = 0, Escape = 27,
        A = 97, D = 100, E = 101, K = 107, M = 109, N = 110, Q = 113, R = 114, S = 115, V = 118, W = 119,
    }

    // Answers from the host API (EngineHost.PressKey, SetMouse). No touches.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool held, pendingDown, pendingUp;
        static bool down, up;

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// This stub never reports a touch, unlike Unity on touch devices.
        /// </summary>
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// This stub tracks only button 0, while Unity also reports the right and middle buttons as
        /// 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        internal static void BeginFrame()
        {
            keys.Clear();
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
            down = pendingDown; up = pendingUp;
            pendingDown = pendingUp = false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the frame: destroys every root object not kept by DontDestroyOnLoad, then builds the scene.
        public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
    }
}
