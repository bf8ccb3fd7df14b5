// Stand-in for the Unity player loop: not Unity. Engine is this stand-in's own API (the host and the
// tests step frames with it); it calls the scripts' lifecycle messages by name, runs Invoke and
// coroutines, loads the scenes the host registered and destroys objects at the end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string sceneToLoad;
        static bool building;

        /// <summary>Runs before the scripts' Update each frame (EasyTouch's gesture detection).</summary>
        public static event Action EarlyUpdate;
        /// <summary>Runs after the scripts' Update each frame (DOTween's tweens).</summary>
        public static event Action LateTick;
        public static bool QuitRequested { get; internal set; }
        public static string CurrentScene { get; private set; }

        internal class InvokeEntry { public MonoBehaviour target; public string method; public float at, repeat; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Loads a registered scene now, as the player does with the first scene.</summary>
        public static void LoadFirstScene(string name)
        {
            sceneToLoad = name;
            DoSceneLoad();
        }

        /// <summary>Marks an object built by the host as an asset (a prefab): outside the scene, no lifecycle.</summary>
        public static T MakeAsset<T>(T o) where T : Object
        {
            GameObject g = o as GameObject ?? (o as Component)?.gameObject;
            if (g != null)
                foreach (var t in Subtree(g.transform)) { t.gameObject.isAsset = true; objects.Remove(t.gameObject); }
            return o;
        }

        public static void RunSeconds(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n && !QuitRequested; i++) Step();
        }

        public static void Step()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            foreach (var b in Live()) if (!b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            Safe(EarlyUpdate);
            if (Time.timeScale > 0)
            {
                // Unity runs FixedUpdate zero or more times a frame on its own fixed step (0.02 s
                // by default); this stub runs it exactly once per stepped frame and skips it when
                // timeScale is 0.
                foreach (var b in Live()) if (b.started && b.isActiveAndEnabled) Send(b, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime * Time.timeScale);
            }
            foreach (var b in Live()) if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            RunInvokes();
            RunCoroutines();
            Safe(LateTick);
            foreach (var b in Live()) if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            FlushDestroy();
            if (sceneToLoad != null) DoSceneLoad();
            Input.EndFrame();
        }

        /// <summary>Destroys everything and starts a new world at time 0 (for tests).</summary>
        public static void Reset()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear(); destroyQueue.Clear();
            sceneToLoad = null; CurrentScene = null; QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
        }

        static MonoBehaviour[] Live() => behaviours.Where(b => !b.destroyed).ToArray();

        internal static void Safe(Action a)
        {
            if (a == null) return;
            foreach (Action d in a.GetInvocationList())
                try { d(); } catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", (e.StackTrace ?? "").Split('\n').Take(4)));
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out var mi)) return mi;
            for (Type t = type; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[key] = mi;
        }

        internal static object Call(MonoBehaviour b, MethodInfo mi, object[] args)
        {
            try { return mi.Invoke(b, args); }
            catch (Exception e) { LogException(e); return null; }
        }

        internal static void Send(MonoBehaviour b, string message, object arg = null)
        {
            MethodInfo mi = FindMethod(b.GetType(), message, arg == null ? 0 : 1);
            if (mi != null) Call(b, mi, arg == null ? null : new[] { arg });
        }

        internal static IEnumerable<Transform> Subtree(Transform t) => new[] { t }.Concat(t.children.ToList().SelectMany(Subtree));

        internal static void Added(MonoBehaviour m)
        {
            behaviours.Add(m);
            if (!building && !m.gameObject.isAsset && m.gameObject.activeInHierarchy) Wake(m);
        }

        static void Wake(MonoBehaviour m)
        {
            if (m.destroyed || m.gameObject.isAsset) return;
            if (!m.awoken) { m.awoken = true; Send(m, "Awake"); }
            if (m.enabled && m.gameObject.activeInHierarchy) Send(m, "OnEnable");
        }

        // Awake and OnEnable for every script in an active hierarchy, parents first.
        internal static void Awaken(GameObject root)
        {
            if (building || root.isAsset || !root.activeInHierarchy) return;
            foreach (var t in Subtree(root.transform).Where(t => t.gameObject.activeInHierarchy).ToList())
                foreach (var m in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Wake(m);
        }

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            if (!building && !g.isAsset) Changed(g.transform, g, nowActive);
        }

        static void Changed(Transform t, GameObject g, bool nowActive)
        {
            if (t.gameObject != g && !t.gameObject.activeSelf) return;
            foreach (var m in t.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (nowActive) Wake(m);
                else
                {
                    if (m.awoken && m.enabled) Send(m, "OnDisable");
                    foreach (var c in coroutines.Where(c => c.owner == m)) c.stopped = true;
                }
            }
            foreach (var child in t.children.ToList()) Changed(child, g, nowActive);
        }

        /// <summary>Runs a builder of assets or scene objects: no lifecycle messages until it ends.</summary>
        public static void Build(Action build)
        {
            bool was = building;
            building = true;
            try { build(); } finally { building = was; }
        }

        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }

        static void FlushDestroy()
        {
            var queue = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (var o in queue) if (o) DestroyNow(o);
        }

        static void DestroyNow(Object o)
        {
            if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour m && m.awoken)
                {
                    if (m.enabled && m.gameObject.activeInHierarchy) Send(m, "OnDisable");
                    Send(m, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject g = o as GameObject ?? (o as Transform).gameObject;
            var all = Subtree(g.transform).ToList();
            foreach (var t in all)
                foreach (var m in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (m.awoken && m.enabled && t.gameObject.activeInHierarchy) Send(m, "OnDisable");
            foreach (var t in all)
                foreach (var m in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (m.awoken) Send(m, "OnDestroy");
            g.transform.parent?.children.Remove(g.transform);
            foreach (var t in all)
            {
                t.gameObject.destroyed = true;
                foreach (var comp in t.gameObject.components) comp.destroyed = true;
                objects.Remove(t.gameObject);
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            else sceneToLoad = name;
        }

        static void DoSceneLoad()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) if (g) DestroyNow(g);
            CurrentScene = name;
            int first = objects.Count;
            Build(scenes[name]);
            foreach (var g in objects.Skip(first).Where(g => g.transform.parent == null).ToList()) Awaken(g);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            if (FindMethod(target.GetType(), method, 0) == null)
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
            else invokes.Add(new InvokeEntry { target = target, method = method, at = Time.time + delay, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToList())
            {
                if (!i.target) { invokes.Remove(i); continue; }
                if (Time.time < i.at || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                Call(i.target, FindMethod(i.target.GetType(), i.method, 0), null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, methodName = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
                if (!c.stopped && c.owner && c.ready()) Advance(c);
            coroutines.RemoveAll(c => c.stopped || !c.owner);
        }

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0 && !c.stopped)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); c.stopped = true; return; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.ready = Readiness(y);
                return;
            }
            c.stopped = true;
        }

        static Func<bool> Readiness(object y)
        {
            switch (y)
            {
                case WaitForSeconds w: { float at = Time.time + w.seconds; return () => Time.time >= at; }
                case WaitForSecondsRealtime w: { float at = Time.unscaledTime + w.seconds; return () => Time.unscaledTime >= at; }
                case WWW www: return () => www.isDone;
                case Coroutine other: return () => other.stopped;
                // Any other yielded value, null included, resumes on the next frame; Unity resumes
                // WaitForEndOfFrame later in the same frame instead.
                default: return () => true;
            }
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Read-only and equal to one frame here; Unity lets scripts set fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime => Engine.FrameTime;
        public static float timeScale = 1;
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameTime;
            unscaledTime += unscaledDeltaTime;
            // Unity's deltaTime follows the real frame time; here every frame lasts exactly
            // FrameTime, 1/60 s, so at timeScale 0.5 deltaTime is about 0.00833 and Time.time
            // advances half as fast as unscaledTime.
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; frameCount = 0; timeScale = 1; }
    }

    public enum KeyCode
    {
        /// <summary>
        /// These values simply count up from 0, while Unity's KeyCode uses fixed codes (Backspace
        /// is 8, Space is 32, A is 97), so casting a KeyCode to int gives different numbers in this
        /// stub.
        /// </summary>
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    /// <summary>Mouse or finger and keys. Engine queues events with Queue*; each takes one frame.</summary>
    public static class Input
    {
        static readonly Queue<Action> pending = new Queue<Action>();
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int b) => down[b];
        public static bool GetMouseButtonUp(int b) => up[b];
        public static bool GetMouseButton(int b) => held[b];
        public static bool GetKeyDown(KeyCode k) => keysDown.Contains(k);

        public static void QueueDown(float x, float y, int button = 0) => pending.Enqueue(() => { mousePosition = new Vector3(x, y, 0); down[button] = held[button] = true; });
        public static void QueueMove(float x, float y) => pending.Enqueue(() => mousePosition = new Vector3(x, y, 0));
        public static void QueueUp(int button = 0) => pending.Enqueue(() => { held[button] = false; up[button] = true; });
        public static void QueueKey(KeyCode k) => pending.Enqueue(() => keysDown.Add(k));

        internal static void BeginFrame() { if (pending.Count > 0) pending.Dequeue()(); }
        internal static void EndFrame() { Array.Clear(down, 0, 3); Array.Clear(up, 0, 3); keysDown.Clear(); }
        internal static void Reset() { pending.Clear(); Array.Clear(held, 0, 3); EndFrame(); mousePosition = Vector3.zero; }
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, Android, IPhonePlayer }
    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Application
    {
        static string dataPath;
        /// <summary>Set by the environment variable PERSISTENT_DATA_PATH, else ./persistent; a test may set it.</summary>
        public static string persistentDataPath
        {
            get
            {
                dataPath ??= Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? System.IO.Path.GetFullPath("persistent");
                System.IO.Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }
        /// <summary>
        /// Always Android here; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Neither targetFrameRate nor QualitySettings.vSyncCount changes frame timing in this
        /// stub: each Step is one 1/60 s frame whatever they hold.
        /// </summary>
        public static int targetFrameRate = -1;
        /// <summary>
        /// Unity shuts the player down; here it only logs and sets QuitRequested, which ends
        /// RunSeconds early, while Step still runs frames if called.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here, whatever orientation is set; Unity reports the actual screen
        /// size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static ScreenOrientation orientation = ScreenOrientation.AutoRotation;
    }

    public static class QualitySettings { public static int vSyncCount = 1; }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The stand-in's own: the host registers each asset that a Unity build's Resources folder holds.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset.name == null) asset.name = path.Substring(path.LastIndexOf('/') + 1);
            assets[path] = Engine.MakeAsset(asset);
        }

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var a) ? a as T : null;
        public static T[] LoadAll<T>(string path) where T : Object =>
            assets.Where(p => p.Key == path || p.Key.StartsWith(path + "/")).Select(p => p.Value).OfType<T>().ToArray();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
