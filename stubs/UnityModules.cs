// Stand-in for Unity's UI, events, event system, scene management and Input System modules.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour { public Sprite sprite; public Color color = Color.white; }
    public class RawImage : Behaviour { public Texture texture; }
    /// <summary>
    /// Setting value here never clamps it to maxValue and there is no minValue, unlike Unity's
    /// Slider, which keeps value within its minimum and maximum.
    /// </summary>
    public class Slider : Behaviour { public float value, maxValue = 1; }
    public class Button : Behaviour { public UnityEvent onClick = new(); public bool interactable = true; }
}

namespace UnityEngine.Events
{
    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        Action calls;
        public void AddListener(Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T> : UnityEventBase
    {
        Action<T> calls;
        public void AddListener(Action<T> call) => calls += call;
        public void Invoke(T value) => calls?.Invoke(value);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject;
        void Awake() => current = this;
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene { public string name; public int buildIndex; }

    // Scenes are built by the builders the host registers, in build order.
    public static class SceneManager
    {
        public static Dictionary<string, Action> builders = new();
        internal static string loading;
        static Scene active;
        public static Scene GetActiveScene() => active;

        /// <summary>
        /// The builder runs at once, before this call returns, unlike Unity, whose LoadScene
        /// finishes loading in the next frame; a name with no builder throws KeyNotFoundException
        /// here.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                Roots(g => g.scene != "DontDestroyOnLoad").ForEach(Object.Destroy);
                active = new Scene { name = name, buildIndex = builders.Keys.ToList().IndexOf(name) };
            }
            loading = name;
            builders[name]();
            loading = null;
            Roots(g => g.scene == name).ForEach(Engine.Wake);
        }

        /// <summary>
        /// Roots are destroyed at once and nothing is returned, unlike Unity, whose
        /// UnloadSceneAsync unloads over later frames and returns an AsyncOperation.
        /// </summary>
        public static void UnloadSceneAsync(string name) => Roots(g => g.scene == name).ForEach(Object.Destroy);
        static List<GameObject> Roots(Func<GameObject, bool> which) => Engine.all.Where(g => g.transform.parent == null && which(g)).ToList();
    }
}

namespace UnityEngine.InputSystem
{
    // Enabled actions fire `started` when the host presses the key of their binding, such as "<Keyboard>/e".
    public class InputAction
    {
        static List<InputAction> enabled = new();
        string binding;
        public struct CallbackContext { }
        public event Action<CallbackContext> started;
        public InputAction(string name = null, string binding = null) => this.binding = binding;
        public void Enable() { if (!enabled.Contains(this)) enabled.Add(this); }
        public void Disable() => enabled.Remove(this);
        public static void Press(string key) => enabled.Where(a => a.binding == "<Keyboard>/" + key).ToList().ForEach(a => a.started?.Invoke(default));
    }
}
