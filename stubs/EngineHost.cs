// Stand-in for the engine's player loop, for the host (the start program and the tests): it runs
// frames, feeds input, loads scenes through registered builders and registers prefabs and assets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

    public static class EngineHost {
        internal class PendingInvoke {
            public MonoBehaviour target;
            public string method;
            public float at;
        }

        internal static List<GameObject> sceneObjects = new List<GameObject>();
        internal static List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static string pendingScene;
        internal static bool buildingAsset;
        private static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        private static List<Component> deferredAwake;
        private static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static GameObject mouseTarget;

        /// <summary>Every line Debug.Log wrote, and every error logged.</summary>
        public static readonly List<string> log = new List<string>();
        public static readonly List<string> errors = new List<string>();
        /// <summary>When false, Debug.Log lines are kept but not printed.</summary>
        public static bool echo = true;

        internal static void write(string line) {
            log.Add(line);
            if (echo) {
                Console.WriteLine(line);
            }
        }

        /// <summary>
        /// Empties the scene, the saved prefs, the registries, the time and the input.
        /// </summary>
        public static void reset() {
            foreach (GameObject go in sceneObjects.ToArray()) {
                if (go.transform.parent == null) {
                    destroyNow(go);
                }
            }
            sceneObjects.Clear();
            invokes.Clear();
            destroys.Clear();
            sceneBuilders.Clear();
            Resources.assets.Clear();
            PlayerPrefs.DeleteAll();
            Application.openedURLs.Clear();
            Input.reset();
            log.Clear();
            errors.Clear();
            pendingScene = null;
            deferredAwake = null;
            mouseTarget = null;
            SceneManager.activeScene = "";
            Time.timeScale = 1f;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Physics2D.resetDefaults();
            Advertisements.Advertisement.reset();
            Store.StoreService.reset();
        }

        public static void registerScene(string name, Action build) {
            sceneBuilders[name] = build;
        }

        public static void registerResource(string name, Object asset) {
            Resources.assets[name] = asset;
        }

        /// <summary>
        /// Builds a prefab: an object outside the scene, with no lifecycle, found by
        /// Resources.Load under that name. Its root takes the name, as an asset's root does.
        /// </summary>
        public static GameObject prefab(string name, Func<GameObject> build) {
            bool was = buildingAsset;
            buildingAsset = true;
            try {
                GameObject go = build();
                go.name = name;
                registerResource(name, go);
                return go;
            } finally {
                buildingAsset = was;
            }
        }

        /// <summary>
        /// Builds objects as a scene load does: every Awake and OnEnable runs once all are built.
        /// </summary>
        public static void build(Action build) {
            bool outer = deferredAwake == null;
            if (outer) {
                deferredAwake = new List<Component>();
            }
            build();
            if (outer) {
                List<Component> all = deferredAwake;
                deferredAwake = null;
                foreach (Component c in all) {
                    if (!c.destroyed && c.gameObject.activeInHierarchy) {
                        awaken(c);
                    }
                }
            }
        }

        /// <summary>Loads a scene at once: the end-of-frame part of SceneManager.LoadScene.</summary>
        public static void loadScene(string name) {
            pendingScene = null;
            foreach (GameObject go in sceneObjects.ToArray()) {
                if (go.transform.parent == null && !go.keptOnLoad && !go.destroyed) {
                    destroyNow(go);
                }
            }
            SceneManager.activeScene = name;
            Action builder;
            if (sceneBuilders.TryGetValue(name, out builder)) {
                build(builder);
            }
        }

        public static void press(Vector2 screenPosition) {
            Input.pending.Enqueue(new KeyValuePair<string, Vector3>("down", screenPosition));
        }

        public static void moveMouse(Vector2 screenPosition) {
            Input.pending.Enqueue(new KeyValuePair<string, Vector3>("move", screenPosition));
        }

        public static void release(Vector2 screenPosition) {
            Input.pending.Enqueue(new KeyValuePair<string, Vector3>("up", screenPosition));
        }

        public static void pressKey(KeyCode key) {
            Input.pendingKeys.Enqueue(key);
        }

        public static void frames(int count, float dt = 1f / 60f) {
            for (int i = 0; i < count; i++) {
                frame(dt);
            }
        }

        public static void runFor(float seconds, float dt = 1f / 60f) {
            frames(Mathf.CeilToInt(seconds / dt - 0.001f), dt);
        }

        /// <summary>
        /// One frame: input, Start, FixedUpdate (while time runs), mouse messages, Start again for
        /// what those made or turned on, Update, coroutines, Invoke, LateUpdate, then destroys and a
        /// pending scene load.
        /// </summary>
        public static void frame(float dt = 1f / 60f) {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            // deltaTime is dt times timeScale with no upper bound, whereas Unity caps it at
            // Time.maximumDeltaTime.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.beginFrame();
            startPending();
            // FixedUpdate runs exactly once in each frame while time runs, whatever dt is, whereas
            // Unity runs it as many times as the fixed step fits into the elapsed time, which can
            // be zero or several in one frame.
            if (Time.timeScale > 0) {
                float delta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                callAll("FixedUpdate");
                Time.deltaTime = delta;
            }
            mouseMessages();
            startPending();
            callAll("Update");
            foreach (Component c in liveComponents()) {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.gameObject.activeInHierarchy) {
                    foreach (Coroutine co in mb.coroutines.ToArray()) {
                        if (co.ready) {
                            co.step();
                        }
                    }
                }
            }
            foreach (PendingInvoke pi in invokes.ToArray()) {
                if (pi.at <= Time.time && !pi.target.destroyed) {
                    invokes.Remove(pi);
                    callMessage(pi.target, pi.method);
                }
            }
            callAll("LateUpdate");
            foreach (KeyValuePair<Object, float> d in destroys.ToArray()) {
                if (d.Value <= Time.time) {
                    destroys.Remove(d);
                    destroyNow(d.Key);
                }
            }
            if (pendingScene != null) {
                loadScene(pendingScene);
            }
        }

        private static void startPending() {
            foreach (Component c in liveComponents()) {
                if (!c.started && c.awoken && isRunning(c)) {
                    c.started = true;
                    callMessage(c, "Start");
                }
            }
        }

        /// <summary>
        /// Only OnMouseDown, OnMouseDrag and OnMouseUp are sent here, while Unity also sends
        /// OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton.
        /// </summary>
        private static void mouseMessages() {
            if (Input.GetMouseButtonDown(0)) {
                mouseTarget = null;
                Camera cam = Camera.main;
                if (cam != null) {
                    Vector2 point = cam.ScreenToWorldPoint(Input.mousePosition);
                    Collider2D hit = Object.FindObjectsOfType<Collider2D>().LastOrDefault(c => c.enabled && c.OverlapPoint(point));
                    if (hit != null) {
                        mouseTarget = hit.gameObject;
                        mouseTarget.SendMessage("OnMouseDown");
                    }
                }
            } else if (Input.GetMouseButton(0) && mouseTarget != null) {
                mouseTarget.SendMessage("OnMouseDrag");
            }
            if (Input.GetMouseButtonUp(0) && mouseTarget != null) {
                mouseTarget.SendMessage("OnMouseUp");
                mouseTarget = null;
            }
        }

        private static List<Component> liveComponents() {
            List<Component> all = new List<Component>();
            foreach (GameObject go in sceneObjects.ToArray()) {
                if (!go.destroyed && go.activeInHierarchy) {
                    all.AddRange(go.components);
                }
            }
            return all;
        }

        private static bool isRunning(Component c) {
            Behaviour b = c as Behaviour;
            return !c.destroyed && c.gameObject.activeInHierarchy && (b == null || b.enabled);
        }

        private static void callAll(string message) {
            foreach (Component c in liveComponents()) {
                if (isRunning(c) && c.started) {
                    callMessage(c, message);
                }
            }
        }

        internal static void register(GameObject go) {
            go.isAsset = false;
            if (!sceneObjects.Contains(go)) {
                sceneObjects.Add(go);
            }
            foreach (Transform child in go.transform.childList) {
                register(child.gameObject);
            }
        }

        /// <summary>
        /// A new copy joins the scene (unless an asset is being built) and comes alive.
        /// </summary>
        internal static void bringAlive(GameObject root, bool inScene) {
            if (!inScene) {
                return;
            }
            register(root);
            if (root.activeInHierarchy) {
                hierarchyActiveChanged(root, true);
            }
        }

        internal static void awaken(Component c) {
            if (deferredAwake != null) {
                if (!deferredAwake.Contains(c)) {
                    deferredAwake.Add(c);
                }
                return;
            }
            if (!c.awoken) {
                c.awoken = true;
                callMessage(c, "Awake");
            }
            if (!c.destroyed && isRunning(c)) {
                callMessage(c, "OnEnable");
            }
        }

        internal static void hierarchyActiveChanged(GameObject go, bool active) {
            if (go.isAsset) {
                return;
            }
            foreach (Component c in go.components.ToArray()) {
                if (active) {
                    awaken(c);
                } else {
                    if (c.awoken && (!(c is Behaviour) || ((Behaviour)c).enabled)) {
                        callMessage(c, "OnDisable");
                    }
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) {
                        mb.StopAllCoroutines();
                    }
                }
            }
            foreach (Transform child in go.transform.childList.ToArray()) {
                if (child.gameObject.activeSelf) {
                    hierarchyActiveChanged(child.gameObject, active);
                }
            }
        }

        internal static void scheduleDestroy(Object obj, float at) {
            destroys.Add(new KeyValuePair<Object, float>(obj, at));
        }

        internal static void destroyNow(Object obj) {
            if (obj.destroyed) {
                return;
            }
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null) {
                foreach (Transform child in go.transform.childList.ToArray()) {
                    destroyNow(child.gameObject);
                }
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray()) {
                    destroyComponent(c, active);
                }
                go.transform.setParentRaw(null);
                go.destroyed = true;
                sceneObjects.Remove(go);
            } else if (comp != null) {
                // A Transform is left in place with nothing logged, whereas Unity logs an error
                // when asked to destroy a Transform component.
                if (comp is Transform) {
                    return;
                }
                destroyComponent(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject.components.Remove(comp);
            } else {
                obj.destroyed = true;
            }
        }

        private static void destroyComponent(Component c, bool active) {
            if (c.awoken && active && (!(c is Behaviour) || ((Behaviour)c).enabled)) {
                callMessage(c, "OnDisable");
            }
            if (c.awoken) {
                callMessage(c, "OnDestroy");
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) {
                mb.StopAllCoroutines();
                invokes.RemoveAll(i => i.target == mb);
            }
            c.destroyed = true;
        }

        /// <summary>
        /// The most derived method of that name, whatever its access, taking argCount arguments
        /// (or none when argCount is 1 and no one-argument form exists).
        /// </summary>
        internal static MethodInfo findMethod(Type type, string name, int argCount) {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType) {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (m.Name == name && m.GetParameters().Length == argCount) {
                        found = m;
                        break;
                    }
                }
            }
            if (found == null && argCount == 1) {
                found = findMethod(type, name, 0);
            }
            methods[key] = found;
            return found;
        }

        internal static void callMessage(Component c, string message) {
            MethodInfo m = findMethod(c.GetType(), message, 0);
            if (m != null) {
                invoke(m, c, null);
            }
        }

        /// <summary>
        /// When no component has the method, nothing is logged, whereas Unity's SendMessage by
        /// default logs an error for a message that has no receiver.
        /// </summary>
        internal static void sendMessage(GameObject go, string message, object value, bool hasValue) {
            if (!go.activeInHierarchy) {
                return;
            }
            foreach (Component c in go.components.ToArray()) {
                if (c.destroyed) {
                    continue;
                }
                MethodInfo m = findMethod(c.GetType(), message, hasValue ? 1 : 0);
                if (m != null) {
                    invoke(m, c, m.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
        }

        /// <summary>
        /// As in the engine, an exception in a script is logged and the frame goes on.
        /// </summary>
        private static void invoke(MethodInfo m, Component c, object[] args) {
            try {
                object result = m.Invoke(c, args);
                if (result is System.Collections.IEnumerator && c is MonoBehaviour) {
                    ((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)result);
                }
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
