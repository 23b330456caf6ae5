// Stand-in for the Unity engine (UnityEngine and its UI, SceneManagement and Analytics parts): only
// the members that the game's scripts call. The class Engine at the end is the engine's own part,
// which a host (the tests, the example) drives: it steps frames, sends physics messages, presses
// keys and builds the objects of each scene that is loaded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        public static void Destroy(GameObject obj) => Engine.Destroy(obj);

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.Scene.Where(go => go.activeSelf).SelectMany(go => go.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeSelf && component is MonoBehaviour script) script.Wake();
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            // Deactivating calls no OnDisable in this stub, unlike Unity, which calls it on each
            // enabled script; only activating wakes the scripts.
            if (value) foreach (var script in components.OfType<MonoBehaviour>().ToList()) script.Wake();
        }

        /// <summary>Calls the method of that name on each script, with the value if it takes one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no script has is skipped silently in this stub, unlike Unity,
            // which with its default options logs an error when no receiver is found.
            foreach (var script in components.OfType<MonoBehaviour>().ToList()) script.Call(methodName, value);
        }

        /// <summary>
        /// A tag that no active object carries gives null here whether it is defined or not, unlike
        /// Unity, which throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.Scene.FirstOrDefault(go => go.activeSelf && go.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() where T : Component
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found) return found;
            return null;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub: setting it calls neither OnEnable nor OnDisable, which
        /// Unity's enabled property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (enabled && gameObject.activeSelf) Call("OnEnable");
        }

        internal void Call(string method, object value = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;
        public Vector3 forward => rotation.forward;

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    /// <summary>Holds only the direction it faces, all that the scripts use of a rotation.</summary>
    public struct Quaternion
    {
        Vector3 facing;
        internal Vector3 forward => facing.magnitude > 0 ? facing.normalized : new Vector3(0, 0, 1);

        public static Quaternion LookRotation(Vector3 forward) => new Quaternion { facing = forward };
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(value, min), max);
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// The result is never max itself in this stub, since NextDouble stays below 1, unlike
        /// Unity's float Range, which includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        /// <summary>
        /// Values live only in memory for one run in this stub, unlike Unity, which writes them to
        /// disk so that they last between sessions.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class QualitySettings
    {
        internal static int level = 1;
        public static int GetQualityLevel() => level;
        /// <summary>
        /// Three levels, 0 to 2, are fixed in this stub and the second argument is ignored, unlike
        /// Unity, whose levels come from the project's quality settings.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = Mathf.Clamp(index, 0, 2);
    }

    public static class Application
    {
        public static string companyName = "DefaultCompany";
        public static string productName = "New Game";

        /// <summary>
        /// Nothing is opened in this stub: the URL is only logged and recorded in Engine.Opened,
        /// unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
            Engine.Opened.Add(url);
        }
    }

    public enum KeyCode { Space }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject;
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Animator : Component
    {
        public string trigger;
        public void SetTrigger(string name) => trigger = name;
    }

    public class Sprite : Object { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SerializeField : Attribute { }

    /// <summary>The engine's own part: what a host does in place of the engine and its scenes.</summary>
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public bool realtime;
            public double until;
            public int frame;
        }

        internal static readonly List<GameObject> Scene = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<GameObject> toDestroy = new List<GameObject>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static SceneManagement.Scene activeScene;
        static int frameCount, pendingLoad = -1;
        static double scaledTime, realTime;
        static bool inFrame;

        /// <summary>The scene names in build order.</summary>
        public static string[] BuildOrder = new string[0];
        /// <summary>Called with each loaded scene's name: the host creates its objects.</summary>
        public static Action<string> SceneLoaded;
        /// <summary>What Application.OpenURL and Analytics.CustomEvent were given.</summary>
        public static readonly List<string> Opened = new List<string>(), Events = new List<string>();

        /// <summary>A new start of the engine: no objects, no scene, nothing recorded.</summary>
        public static void Reset()
        {
            foreach (var go in Scene.ToList()) Remove(go);
            routines.Clear();
            toDestroy.Clear();
            pressed.Clear();
            keysDown.Clear();
            inFrame = false;
            Opened.Clear();
            Events.Clear();
            BuildOrder = new string[0];
            SceneLoaded = null;
            activeScene = default;
            pendingLoad = -1;
            scaledTime = realTime = 0;
            Time.timeScale = 1;
            QualitySettings.level = 1;
            Advertisements.Advertisement.ready.Clear();
        }

        /// <summary>The key counts as pressed down during the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        /// <summary>Runs one frame that lasts the given real seconds.</summary>
        public static void Frame(float seconds = 0.02f)
        {
            inFrame = true;
            frameCount++;
            keysDown.UnionWith(pressed);
            pressed.Clear();
            Time.deltaTime = seconds * Time.timeScale;
            scaledTime += Time.deltaTime;
            realTime += seconds;
            // FixedUpdate runs once each frame here, however long the frame is, unlike Unity,
            // which runs it on its fixed timestep, zero or more times a frame.
            foreach (var method in new[] { "Start", "FixedUpdate", "Update" }) Each(method);
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && r.frame < frameCount && (r.realtime ? realTime : scaledTime) >= r.until) Step(r);
            Each("LateUpdate");
            keysDown.Clear();
            inFrame = false;
            foreach (var go in toDestroy) Remove(go);
            toDestroy.Clear();
            if (pendingLoad >= 0) Load(pendingLoad);
        }

        /// <summary>Runs frames until the given real seconds have passed.</summary>
        public static void Run(float seconds, float frame = 0.02f)
        {
            for (var end = realTime + seconds - 1e-6; realTime < end;) Frame(frame);
        }

        static void Each(string method)
        {
            foreach (var script in Scene.ToList().SelectMany(go => go.components.OfType<MonoBehaviour>().ToList()))
            {
                if (!script || !script.enabled || !script.gameObject.activeSelf) continue;
                if (method == "Start" ? script.started : !script.started) continue;
                script.started = true;
                script.Call(method);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) =>
            Step(new Routine { owner = owner, body = body });

        static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.owner || !r.owner.gameObject.activeSelf || !r.body.MoveNext()) return;
            var wait = r.body.Current;
            r.realtime = wait is WaitForSecondsRealtime;
            r.until = wait is WaitForSeconds w ? scaledTime + w.seconds
                : wait is WaitForSecondsRealtime rt ? realTime + rt.seconds : 0;
            r.frame = frameCount;
            routines.Add(r);
        }

        internal static void Destroy(GameObject go)
        {
            if (inFrame) toDestroy.Add(go);
            else Remove(go);
        }

        static void Remove(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            Scene.Remove(go);
        }

        internal static void Load(int buildIndex)
        {
            pendingLoad = inFrame ? buildIndex : -1;
            if (inFrame) return;
            foreach (var go in Scene.ToList()) Remove(go);
            activeScene = new SceneManagement.Scene { name = BuildOrder[buildIndex], buildIndex = buildIndex };
            Debug.Log("Scene loaded: " + activeScene.name);
            SceneLoaded?.Invoke(activeScene.name);
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Setting value here neither clamps it to maxValue nor raises a change event, as Unity's
    /// Slider does, and maxValue starts at 0 rather than Unity's 1.
    /// </summary>
    public class Slider : Component
    {
        public float value, maxValue;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => Engine.activeScene;

        public static void LoadScene(string sceneName)
        {
            var index = Array.IndexOf(Engine.BuildOrder, sceneName);
            if (index < 0) Debug.Log("Scene '" + sceneName + "' couldn't be loaded: it is not in the build order");
            else Engine.Load(index);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.BuildOrder.Length)
                Debug.Log("Scene " + sceneBuildIndex + " couldn't be loaded: it is not in the build order");
            else Engine.Load(sceneBuildIndex);
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Nothing is sent in this stub: the event is only logged and recorded in Engine.Events,
        /// unlike Unity Analytics, which sends it to its service.
        /// </summary>
        public static void CustomEvent(string customEventName)
        {
            Debug.Log("Analytics event: " + customEventName);
            Engine.Events.Add(customEventName);
        }
    }
}
