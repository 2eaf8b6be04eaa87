// Stand-in for the Unity engine (not Unity's code): objects, components and their hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string object_name;
        [NonSerialized] internal bool destroyed;

        public virtual string name { get { return object_name; } set { object_name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component))
                CopyFields(pair.Key, pair.Value, map);
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            Engine.Awaken(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? typeof(RectTransform) : typeof(Transform));
            copy.active_self = source.active_self;
            copy.tag = source.tag;
            copy.transform.parent = parent;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        // Copies what the engine would serialize; references inside the copied hierarchy point to the copies.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly;
                    if (!serialized || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object value = f.GetValue(from);
                    if (value is Object[] array)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] != null && map.ContainsKey(copy[i])) copy[i] = map[copy[i]];
                        value = copy;
                    }
                    else if (value is Object o && map.ContainsKey(o)) value = map[o];
                    // Values other than Objects, lists included, are shared by reference with the
                    // original here, and public readonly fields are copied, whereas Unity's
                    // serialization gives the copy its own values and skips readonly fields.
                    f.SetValue(to, value);
                }
        }

        /// <summary>
        /// Destroys at once in this stub, unlike Unity, which delays destruction until the end of
        /// the current frame.
        /// </summary>
        public static void Destroy(Object obj) { DestroyImmediate(obj); }

        /// <summary>
        /// No OnDestroy message is sent to destroyed behaviours in this stub, unlike Unity.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                // A Transform is removed here like any other component, though Unity refuses to
                // destroy one.
                var component = (Component)obj;
                component.gameObject.components.Remove(component);
                Engine.components.Remove(component);
                obj.destroyed = true;
                return;
            }
            foreach (Transform child in go.transform.children.ToList()) DestroyImmediate(child.gameObject);
            go.transform.parent = null;
            foreach (Component c in go.components.ToList()) DestroyImmediate(c);
            Engine.objects.Remove(go);
            go.destroyed = true;
            Engine.Stopped();
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.components.OfType<T>().Where(c => (c as Component).gameObject.activeInHierarchy).ToArray();
        }

        /// <summary>
        /// A component argument throws an invalid cast here, unlike Unity, which keeps the
        /// component's whole game object.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { ((GameObject)obj).dont_destroy = true; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active_self = true;
        internal bool dont_destroy;
        /// <summary>
        /// Any string is accepted here; Unity throws when a tag that is not defined is set.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = (Transform)Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        internal Component Attach(Component c)
        {
            c.game_object = this;
            components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        public bool activeSelf { get { return active_self; } }
        public bool activeInHierarchy { get { return active_self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active_self == value) return;
            active_self = value;
            if (value) Engine.Awaken(this);
            else Engine.Stopped();
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                if (!components.Any(c => r.type.IsInstanceOfType(c))) AddComponent(r.type);
            Component component = Attach((Component)Activator.CreateInstance(type, true));
            Engine.Awaken(this);
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy) return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public void SendMessage(string method)
        {
            var receivers = components.OfType<MonoBehaviour>().Where(m => Engine.Find(m.GetType(), method, 0) != null).ToList();
            if (receivers.Count == 0) Debug.LogError("SendMessage " + method + " has no receiver!");
            foreach (MonoBehaviour m in receivers) Engine.Call(m, method);
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject game_object;
        [NonSerialized] internal bool awoken, started;

        public GameObject gameObject { get { return game_object; } }
        public Transform transform { get { return game_object.transform; } }
        public override string name { get { return game_object.name; } set { game_object.name = value; } }
        public string tag { get { return game_object.tag; } set { game_object.tag = value; } }
        public T GetComponent<T>() { return game_object.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return game_object.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return game_object.GetComponentsInChildren<T>(); }
        public void SendMessage(string method) { game_object.SendMessage(method); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(string method) { StartCoroutine((IEnumerator)Engine.Call(this, method)); }

        public void StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            else Engine.StartRoutine(this, routine);
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
