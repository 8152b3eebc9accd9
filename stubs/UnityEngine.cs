// Stand-in for the Unity engine: not Unity, only the members that the game's scripts and the start
// call. It runs the scripts the way the engine does (Awake, Start, Update, Invoke, coroutines,
// scene loads) on a fixed frame of 0.02 s of game time, and prints one line for each scene load,
// sound, URL and quit so that a run can be read. Engine is the host's side: the start registers
// each scene's builder there and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public static class Engine {
        public const double FrameTime = 0.02;
        /// <summary>The builder of each scene by name; the start supplies them.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>The objects of the loaded scene, with those kept by DontDestroyOnLoad.</summary>
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly SortedDictionary<string, int> Prefs = new SortedDictionary<string, int>();
        public static bool Quit;
        internal static string activeScene = "";
        internal static double time;
        internal static bool building;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static (string name, AsyncOperation operation)? pendingLoad;

        /// <summary>Makes the key down in the next frame.</summary>
        public static void Press(KeyCode key) => keys.Add(key);

        static IEnumerable<MonoBehaviour> Behaviours() =>
            Objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList());

        static bool Running(MonoBehaviour b) => b.gameObject.activeInHierarchy && b.enabled;

        /// <summary>One frame: Start, Update, due invokes, coroutines, then a scene load and destroys.</summary>
        public static void Frame() {
            time += FrameTime * Time.timeScale;
            Starts();
            foreach (var b in Behaviours())
                if (b.started && Running(b)) Call(b, "Update");
            foreach (var due in invokes.Where(i => i.due <= time + 1e-9).OrderBy(i => i.due).ToList()) {
                invokes.Remove(due);
                Call(due.owner, due.method);
            }
            foreach (var c in coroutines.ToList()) {
                if (c.routine.Current is AsyncOperation op && !op.isDone) continue;
                if (!Step(c.routine)) coroutines.Remove(c);
            }
            keys.Clear();
            if (pendingLoad is var (name, operation)) {
                pendingLoad = null;
                Load(name, operation);
                Starts();
            }
            foreach (var go in destroyed.ToList()) Remove(go);
            destroyed.Clear();
        }

        static void Starts() {
            foreach (var b in Behaviours())
                if (b.awoken && !b.started && Running(b)) { b.started = true; Call(b, "Start"); }
        }

        internal static bool Step(IEnumerator routine) {
            try { return routine.MoveNext(); }
            catch (Exception e) { Console.WriteLine("error " + e.Message); return false; }
        }

        static void Remove(GameObject go) {
            Objects.Remove(go);
            invokes.RemoveAll(i => i.owner.gameObject == go);
            coroutines.RemoveAll(c => c.owner.gameObject == go);
        }

        static void Load(string name, AsyncOperation operation) {
            if (!Scenes.TryGetValue(name, out var build)) {
                Console.WriteLine("error: scene '" + name + "' is not in the build");
                return;
            }
            var survivors = Objects.Where(o => o.dontDestroy).ToList();
            foreach (var go in Objects.Except(survivors).ToList()) Remove(go);
            activeScene = name;
            Console.WriteLine("scene " + name);
            building = true;
            try { build(); } finally { building = false; }
            foreach (var go in Objects.ToList()) Wake(go);
            foreach (var go in survivors)
                foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Call(b, "OnLevelWasLoaded");
            operation.isDone = true;
            operation.progress = 1f;
        }

        /// <summary>Awake for the behaviours of an active object, once each.</summary>
        internal static void Wake(GameObject go) {
            if (building || !go.activeInHierarchy || !Objects.Contains(go)) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
        }

        /// <summary>Calls a script's method by name, as the engine does its magic methods: private or
        /// public, with the one argument or none. An exception is logged and the game goes on.</summary>
        public static void Call(object target, string method, object arg = null) {
            var found = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1);
            if (found == null) return;
            try { found.Invoke(target, found.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Console.WriteLine("error " + e.InnerException); }
        }
    }

    public class Object {
        public string name { get; set; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in original.components.Where(c => !(c is Transform))) copy.components.Add(c.CopyTo(copy));
            Engine.Wake(copy);
            return copy;
        }

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject go) Engine.destroyed.Add(go);
        }

        /// <summary>The components of that type on the active objects, those kept by DontDestroyOnLoad too.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();

        public static void DontDestroyOnLoad(Object target) {
            if (target is GameObject go) go.dontDestroy = true;
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroy;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        /// <summary>A new object is put into the loaded scene.</summary>
        public GameObject(string name) {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            Engine.Objects.Add(this);
        }

        public bool activeInHierarchy => active;

        public void SetActive(bool value) {
            active = value;
            Engine.Wake(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public Component AddComponent(Type type) {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        /// <summary>Calls the method of that name on each of the object's behaviours.</summary>
        public void SendMessage(string methodName, object value) {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner) {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour b) b.awoken = b.started = false;
            return copy;
        }
    }

    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add((this, methodName, Engine.time + time));

        /// <summary>Runs the routine to its first yield now, and on later frames after that.</summary>
        public void StartCoroutine(IEnumerator routine) {
            if (Engine.Step(routine)) Engine.coroutines.Add((this, routine));
        }

        public static void print(object message) => Console.WriteLine(message);
    }

    public struct Vector3 { }

    public struct Quaternion { }

    public class Collider : Component { }

    public class Collision {
        public GameObject gameObject;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => Console.WriteLine("sound " + clip?.name);
    }

    public class Animator : Behaviour {
        public readonly SortedDictionary<string, int> integers = new SortedDictionary<string, int>();
        public void SetInteger(string name, int value) => integers[name] = value;
    }

    public class AsyncOperation {
        public float progress;
        internal bool isDone;
    }

    public enum KeyCode { Escape }

    public static class Input {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    public static class Time {
        public static float timeScale = 1f;
    }

    public static class PlayerPrefs {
        public static int GetInt(string key) => Engine.Prefs.TryGetValue(key, out var value) ? value : 0;
        public static void SetInt(string key, int value) => Engine.Prefs[key] = value;
        public static void DeleteAll() => Engine.Prefs.Clear();
    }

    public static class Application {
        /// <summary>The scene loads at the end of the frame; the operation is done then.</summary>
        public static AsyncOperation LoadLevelAsync(string name) {
            var operation = new AsyncOperation();
            Engine.pendingLoad = (name, operation);
            return operation;
        }

        public static void LoadLevel(string name) => LoadLevelAsync(name);

        public static void OpenURL(string url) => Console.WriteLine("url " + url);

        public static void Quit() {
            Console.WriteLine("quit");
            Engine.Quit = true;
        }
    }
}

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single }

    public struct Scene {
        public string name;
    }

    public static class SceneManager {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Application.LoadLevelAsync(sceneName);
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text;
    }

    public class Image : Component {
        public float fillAmount;
    }
}
