// Stand-in for the Unity engine (not Unity's code): animator, audio, renderers, prefs, resources, logging, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // What the controller asset holds: its states, their behaviours and clip events; copies share it.
        public Dictionary<string, AnimatorState> states = new Dictionary<string, AnimatorState>();
        [NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] string current;
        public float speed = 1;

        public AnimatorState State(string name)
        {
            if (!states.ContainsKey(name)) states[name] = new AnimatorState();
            return states[name];
        }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float value) ? value : 0; }
        public void ResetTrigger(string name) { triggers.Remove(name); }

        /// <summary>
        /// This stub runs every enter and exit callback, and sends every event, at once inside
        /// Play. Unity instead runs them during later animator updates and fires events at their
        /// clip times.
        /// </summary>
        public void Play(string state)
        {
            if (current != null) foreach (var b in State(current).behaviours) b.OnStateExit(this, new AnimatorStateInfo(), 0);
            current = state;
            foreach (var b in State(state).behaviours) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
            foreach (string method in State(state).events) SendMessage(method);
        }

        void Update()
        {
            if (current != null) foreach (var b in State(current).behaviours) b.OnStateUpdate(this, new AnimatorStateInfo(), 0);
        }
    }

    public class AnimatorState
    {
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public List<string> events = new List<string>();
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, playOnAwake = true;
        [NonSerialized] float end;
        public void Play() { end = Engine.clock + clip.length; }
        public bool isPlaying { get { return clip != null && Engine.clock < end; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 5;
        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }
        /// <summary>
        /// withChildren is ignored here, unlike Unity, which also plays or stops child systems when
        /// it is true.
        /// </summary>
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
    }

    public class Camera : Behaviour { }
    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
        public TextAsset(string text) { this.text = text; }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// This stub draws nothing.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogError(object message) { Log("Error: " + message); }
        public static void LogException(Exception e) { Log(e); }
    }

    // Ints in a file beside the program, read at first use, written on Save.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> prefs;
        static string file { get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); } }

        static Dictionary<string, int> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = !File.Exists(file) ? new Dictionary<string, int>() : File.ReadAllLines(file)
                        .Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out int value) ? value : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        /// <summary>
        /// Nothing is written unless Save or DeleteAll is called, unlike Unity, which also saves
        /// preferences when the application quits.
        /// </summary>
        public static void Save() { File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value)); }
        internal static void Forget() { prefs = null; }
    }

    // Clips are the .wav files in Resources/<path> beside the program, named by the file.
    public static class Resources
    {
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder, "*.wav").OrderBy(f => f).Select(f => new AudioClip
            {
                name = Path.GetFileNameWithoutExtension(f),
                length = (new FileInfo(f).Length - 44) / (float)BitConverter.ToInt32(File.ReadAllBytes(f), 28)
            }).OfType<T>().ToArray();
        }
    }

    public class SerializeField : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
