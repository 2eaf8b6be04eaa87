// Stand-in for the Unity engine (not Unity's code): the player loop, scenes, time, input and the host's entry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's entry (not a Unity API): register scene builders, load a scene, run frames, give input.
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool loading;
        static int frame;
        internal static string pending_scene;
        public static int loads { get; private set; }
        internal static float clock;

        public static string scene { get; private set; }
        public static bool quit { get; internal set; }

        public static void Register(string name, Action builder) { builders[name] = builder; }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        public static void Press(KeyCode key) { Input.down.Add(key); }
        public static void ReadPrefsAgain() { PlayerPrefs.Forget(); }
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => o.activeInHierarchy); } }

        public static void Load(string name)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.dont_destroy).ToList())
                Object.DestroyImmediate(go);
            scene = name;
            loading = true;
            try { builders[name](); }
            finally { loading = false; }
            loads++;
            foreach (Component c in components.ToList()) Awaken(c);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
        }

        public static void Frame()
        {
            frame++;
            clock += FrameTime;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            foreach (Behaviour b in Live())
                if (!b.started && b.awoken)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine) ((MonoBehaviour)b).StartCoroutine(routine);
                }
            // FixedUpdate runs once per frame here whenever time runs, unlike Unity, which runs it
            // zero or more times a frame to match scaled time.
            if (Time.timeScale > 0) Send("FixedUpdate");
            Physics.Step();
            // No LateUpdate, OnEnable or OnDisable message is ever sent by this stub, unlike
            // Unity.
            Send("Update");
            foreach (Routine r in routines.ToList())
            {
                if (r.frame == frame || !routines.Contains(r)) continue;
                r.wait -= Time.deltaTime;
                if (r.wait <= 0) Step(r);
            }
            Input.down.Clear();
            if (pending_scene == null) return;
            string next = pending_scene;
            pending_scene = null;
            Load(next);
        }

        static List<Behaviour> Live()
        {
            return components.OfType<Behaviour>().Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();
        }

        static void Send(string message)
        {
            foreach (Behaviour b in Live())
                if (b.started && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, message);
        }

        internal static void Awaken(GameObject go)
        {
            foreach (Component c in go.components.ToList()) Awaken(c);
            foreach (Transform child in go.transform.children.ToList()) Awaken(child.gameObject);
        }

        static void Awaken(Component c)
        {
            if (loading || c.awoken || c.destroyed || !c.gameObject.activeInHierarchy) return;
            c.awoken = true;
            Call(c, "Awake");
        }

        internal static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo method)) return method;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && method == null; t = t.BaseType)
                method = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[(type, name, args)] = method;
        }

        // An exception in a message is printed and the frame goes on, as in the engine.
        internal static object Call(object target, string name, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), name, args.Length);
            try { return method == null ? null : method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
            public int frame;
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps, frame = frame };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine r)
        {
            bool more = false;
            try { more = r.steps.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); }
            if (!more) routines.Remove(r);
            else r.wait = r.steps.Current is WaitForSeconds w ? w.seconds : 0;
        }

        // Coroutines stop with their object.
        internal static void Stopped()
        {
            routines.RemoveAll(r => !r.owner || !r.owner.gameObject.activeInHierarchy);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Fixed at the frame step and read-only in this stub; Unity lets it be set.
        /// </summary>
        public static float fixedDeltaTime { get { return Engine.FrameTime; } }
        public static float timeScale = 1;
    }

    /// <summary>
    /// Only two key codes exist in this stub.
    /// </summary>
    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// An axis never set gives 0 in this stub, unlike Unity, which throws for an axis name that
        /// is not defined.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float value) ? value : 0; }
    }

    public static class Application
    {
        /// <summary>
        /// Only sets a flag here; Unity ends the player.
        /// </summary>
        public static void Quit() { Engine.quit = true; }
        /// <summary>
        /// Only prints the URL in this stub; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("Opening URL " + url); }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    // The stand-in loads a scene at once; an asynchronous load is made at the end of the frame
    // in which the caller first waits on isDone with activation allowed.
    public class AsyncOperation
    {
        readonly string scene;
        int asked_at = -1;
        public bool allowSceneActivation = true;
        internal AsyncOperation(string scene) { this.scene = scene; }

        public bool isDone
        {
            get
            {
                if (asked_at < 0 && allowSceneActivation) { asked_at = Engine.loads; Engine.pending_scene = scene; }
                return asked_at >= 0 && Engine.loads > asked_at;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) { Engine.pending_scene = name; }
        public static AsyncOperation LoadSceneAsync(string name) { return new AsyncOperation(name); }
    }
}
