// Stand-in for UnityEngine's services: Time, Input, Camera, Screen, Debug, Application, PlayerPrefs,
// Resources, SceneManager and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) {
            m_Type0 = requiredComponent;
        }
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode {
        Backspace = 8,
        Return = 13,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274
    }

    /// <summary>
    /// The left mouse button only; presses, releases and keys come from the host, one event a frame.
    /// </summary>
    public static class Input {
        internal static Queue<KeyValuePair<string, Vector3>> pending = new Queue<KeyValuePair<string, Vector3>>();
        internal static bool held, down, up;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static Queue<KeyCode> pendingKeys = new Queue<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; set; }

        public static bool GetMouseButton(int button) {
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button) {
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button) {
            return button == 0 && up;
        }

        public static bool GetKeyDown(KeyCode key) {
            return keysDown.Contains(key);
        }

        internal static void beginFrame() {
            down = up = false;
            keysDown.Clear();
            if (pendingKeys.Count > 0) {
                keysDown.Add(pendingKeys.Dequeue());
            }
            if (pending.Count > 0) {
                KeyValuePair<string, Vector3> e = pending.Dequeue();
                mousePosition = e.Value;
                if (e.Key == "down") {
                    down = held = true;
                } else if (e.Key == "up") {
                    up = true;
                    held = false;
                }
            }
        }

        internal static void reset() {
            pending.Clear();
            pendingKeys.Clear();
            keysDown.Clear();
            held = down = up = false;
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
        }
    }

    public static class Screen {
        public static int width = 800;
        public static int height = 600;
    }

    /// <summary>
    /// An orthographic camera: orthographicSize is half the view's height in world units.
    /// </summary>
    public class Camera : Behaviour {
        /// <summary>
        /// Starts at 300, where a new Unity camera starts at 5; with Screen.height 600,
        /// unitsPerPixel is 300 * 2 / 600 = 1, so one screen pixel maps to one world unit.
        /// </summary>
        public float orthographicSize = 300f;
        public float nearClipPlane = 0.3f;

        public static Camera main {
            get {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) {
                        return cam;
                    }
                }
                return null;
            }
        }

        private float unitsPerPixel {
            get { return orthographicSize * 2f / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            Vector3 offset = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
            return transform.position + transform.rotation * offset;
        }
    }

    public static class Debug {
        public static void Log(object message) {
            EngineHost.write(message == null ? "Null" : message.ToString());
        }

        /// <summary>
        /// A warning is printed as a plain Log line and not counted in EngineHost.errors; Unity
        /// records it under its own warning log type.
        /// </summary>
        public static void LogWarning(object message) {
            Log(message);
        }

        public static void LogError(object message) {
            EngineHost.errors.Add(message == null ? "Null" : message.ToString());
            Log(message);
        }

        public static void LogException(Exception exception) {
            LogError(exception.ToString());
        }
    }

    public static class Application {
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>
        /// Nothing is opened here: the address is recorded and printed.
        /// </summary>
        public static void OpenURL(string url) {
            openedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();

        private static T get<T>(string key, T defaultValue) {
            object v;
            return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return get(key, defaultValue); }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { }
    }

    /// <summary>
    /// Assets the host registers by name, then the placeholder files under the program's
    /// Resources folder (the name is the path without the extension).
    /// </summary>
    public static class Resources {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance) {
            Object asset;
            if (assets.TryGetValue(path, out asset)) {
                if (systemTypeInstance.IsInstanceOfType(asset)) {
                    return asset;
                }
                GameObject go = asset as GameObject;
                return go != null && typeof(Component).IsAssignableFrom(systemTypeInstance) ? go.GetComponent(systemTypeInstance) : null;
            }
            return loadFile(path, systemTypeInstance);
        }

        private static Object loadFile(string path, Type type) {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (!Directory.Exists(folder)) {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories)) {
                string relative = Path.GetRelativePath(folder, file).Replace('\\', '/');
                if (relative.Substring(0, relative.Length - Path.GetExtension(relative).Length) != path) {
                    continue;
                }
                if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) {
                    return null;
                }
                // Unlike Unity, which loads the file's contents and gives back the same asset on
                // later loads, this builds a new, empty instance of the type on each call, with
                // only its name taken from the file.
                Object asset = (Object)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileNameWithoutExtension(file);
                return asset;
            }
            return null;
        }
    }
}

namespace UnityEngine.SceneManagement {

    public struct Scene {
        public string name { get; internal set; }
    }

    public static class SceneManager {
        internal static string activeScene = "";

        /// <summary>
        /// The load happens at the end of the frame, through the builder the host registered.
        /// </summary>
        public static void LoadScene(string sceneName) {
            EngineHost.pendingScene = sceneName;
        }

        public static Scene GetActiveScene() {
            Scene scene = new Scene();
            scene.name = activeScene;
            return scene;
        }
    }
}
