// Stand-in for Unity's engine core (UnityEngine): objects, components, their lifecycle, coroutines and the clock.
// Unity can't run here: the host (example/) calls Engine.Tick each frame and this does what the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object => Engine.Instantiate(original, parent);
        /// <summary>
        /// Only a GameObject is destroyed, at once; a component gives null and nothing happens,
        /// whereas Unity destroys the component, later in the frame.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj as GameObject);
        public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).scene = "DontDestroyOnLoad";
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new();
        internal string scene = SceneManager.loading ?? SceneManager.GetActiveScene().name;
        public bool prefab;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !prefab && !destroyed && (transform.parent?.gameObject.activeInHierarchy ?? true);
        public Transform transform => (Transform)components[0];

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            components.Add(new RectTransform { gameObject = this });
            Engine.all.Add(this);
        }

        /// <summary>
        /// OnEnable is never called in this stub, unlike Unity; newly active objects only get
        /// Awake.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            if (!value) Engine.Disable(this);
            activeSelf = value;
            Engine.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        /// <summary>
        /// Inactive children are included, unlike Unity's GetComponentsInChildren, which skips them
        /// by default.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components).OfType<T>().ToArray();
        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        /// <summary>
        /// A single plain position, so a child does not move with its parent, unlike Unity, where
        /// position is world space and follows the parent.
        /// </summary>
        public Vector3 position;
        internal List<Transform> children = new();
        public Transform parent { get; private set; }
        public Transform root => parent?.root ?? this;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform { public Vector2 offsetMin, sizeDelta; }
    public class Behaviour : Component { public bool enabled = true; }
    public class ScriptableObject : Object { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        public static void print(object message) => Debug.Log(message);
        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            return Engine.Step(c);
        }
    }

    public class Coroutine { internal MonoBehaviour owner; internal IEnumerator routine; internal float wait; }
    public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }
    public class WaitForSecondsRealtime : WaitForSeconds { public WaitForSecondsRealtime(float seconds) : base(seconds) { } }

    // The frame loop Unity runs: the host calls Tick with each frame's seconds.
    public static class Engine
    {
        internal static List<GameObject> all = new();
        internal static List<Coroutine> coroutines = new();
        static Dictionary<(Type, string), MethodInfo> methods = new();

        public static void Tick(float seconds)
        {
            Time.deltaTime = seconds;
            foreach (var b in Live().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            // FixedUpdate runs once per frame with the frame's time, unlike Unity's fixed
            // timestep; LateUpdate is never called.
            foreach (var b in Live().Where(b => b.started)) { Call(b, "FixedUpdate"); Call(b, "Update"); }
            foreach (var c in coroutines.ToList())
                if (coroutines.Contains(c) && (c.wait -= seconds) <= 0) Step(c);
            DG.Tweening.Tween.Step(seconds);
        }

        static List<MonoBehaviour> Live() => all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awake && b.enabled).ToList();

        internal static Coroutine Step(Coroutine c)
        {
            // Only WaitForSeconds delays; any other yielded value, a nested Coroutine included,
            // resumes next frame, while Unity waits for that coroutine to finish.
            if (c.routine.MoveNext()) c.wait = c.routine.Current is WaitForSeconds w ? w.seconds : 0;
            else coroutines.Remove(c);
            return c;
        }

        static void Call(MonoBehaviour b, string name)
        {
            if (b.destroyed) return;
            if (!methods.TryGetValue((b.GetType(), name), out var m))
                methods[(b.GetType(), name)] = m = Find(b.GetType(), name);
            // Exceptions from script methods escape Tick and end the frame, unlike Unity, which
            // logs them and carries on.
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        static MethodInfo Find(Type t, string name) => t == typeof(MonoBehaviour) ? null
            : t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) ?? Find(t.BaseType, name);

        internal static void Wake(GameObject g)
        {
            if (SceneManager.loading != null || !g.activeInHierarchy) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => !b.awake).ToList()) { b.awake = true; Call(b, "Awake"); }
            foreach (var t in g.transform.children.ToList()) Wake(t.gameObject);
        }

        internal static void Disable(GameObject g)
        {
            foreach (var b in g.Tree().Where(x => x.activeInHierarchy).SelectMany(x => x.components).OfType<MonoBehaviour>().Where(b => b.awake && b.enabled).ToList())
                Call(b, "OnDisable");
        }

        internal static void Destroy(GameObject g)
        {
            if (g == null) return;
            Disable(g);
            foreach (var x in g.Tree().ToList())
            {
                foreach (var b in x.components.OfType<MonoBehaviour>().Where(b => b.awake).ToList()) Call(b, "OnDestroy");
                foreach (var c in x.components) c.destroyed = true;
                x.destroyed = true;
                all.Remove(x);
            }
            g.transform.SetParent(null);
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        // Clones the object and its children; fields that point inside the original point into the clone.
        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var g = Clone(original as GameObject ?? ((Component)(Object)original).gameObject, map);
            g.name += "(Clone)";
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
                        else if (f.GetValue(c) is Events.UnityEventBase e) f.SetValue(c, Activator.CreateInstance(e.GetType()));
            g.transform.SetParent(parent);
            Wake(g);
            return (T)map[original];
        }

        static GameObject Clone(GameObject g, Dictionary<Object, Object> map)
        {
            var n = new GameObject(g.name) { activeSelf = g.activeSelf };
            map[g] = n;
            map[g.transform] = n.transform;
            n.transform.position = g.transform.position;
            foreach (var c in g.components.Skip(1))
            {
                // A shallow copy, so a list field is shared between original and clone; Unity's
                // Instantiate gives the clone its own copy.
                var copy = c.Copy();
                copy.gameObject = n;
                if (copy is MonoBehaviour b) b.awake = b.started = false;
                n.components.Add(copy);
                map[c] = copy;
            }
            foreach (var t in g.transform.children) Clone(t.gameObject, map).transform.SetParent(n.transform);
            return n;
        }
    }

    public static class Time
    {
        static Stopwatch clock = Stopwatch.StartNew();
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime => deltaTime;
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static bool isPlaying => true;
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
        public static string persistentDataPath => Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Path.GetTempPath(), "Game")).FullName;
        public static NetworkReachability internetReachability { get; set; } = NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Resources
    {
        public static Dictionary<string, Object> assets = new();
        public static T Load<T>(string path) where T : Object => assets.GetValueOrDefault(path) as T;
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions options = new() { IncludeFields = true };
        /// <summary>
        /// System.Text.Json writes public fields and properties, while Unity's JsonUtility skips
        /// properties and also writes [SerializeField] private fields.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
}

namespace UnityEngine.Scripting { public class PreserveAttribute : System.Attribute { } }
namespace UnityEngine.Serialization { public class FormerlySerializedAsAttribute : System.Attribute { public FormerlySerializedAsAttribute(string oldName) { } } }
