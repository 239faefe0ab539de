// Stand-in for UnityEngine.GameObject: components, tag, activation and the scene-wide finds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public sealed class GameObject : Object {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfValue = true;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal bool keptOnLoad;
        private string tagValue = "Untagged";
        /// <summary>
        /// Any int is kept as the layer here, unlike Unity, which accepts only 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") {
        }

        public GameObject(string name) : this(name, false, true) {
        }

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)), true) {
            foreach (Type type in components) {
                if (GetComponent(type) == null) {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, bool rect, bool register) {
            this.name = name;
            attach(rect ? new RectTransform() : new Transform());
            isAsset = EngineHost.buildingAsset || !register;
            if (register && !EngineHost.buildingAsset) {
                EngineHost.sceneObjects.Add(this);
            }
        }

        public Transform transform {
            get { return (Transform)components[0]; }
        }

        public string tag {
            get { return tagValue; }
            // Any string is taken as a tag and null becomes Untagged, while Unity throws for a tag
            // not defined in the project.
            set { tagValue = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag) {
            return tagValue == tag;
        }

        public bool activeSelf {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy {
            get {
                if (isAsset || destroyed) {
                    return false;
                }
                for (Transform t = transform; t != null; t = t.parent) {
                    if (!t.gameObject.activeSelfValue) {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value) {
            if (value == activeSelfValue) {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy) {
                EngineHost.hierarchyActiveChanged(this, !was);
            }
        }

        internal void attach(Component c) {
            c.owner = this;
            if (c is Transform && components.Count > 0) {
                components[0] = c;
            } else {
                components.Add(c);
            }
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type) {
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true)) {
                if (GetComponent(req.m_Type0) == null) {
                    AddComponent(req.m_Type0);
                }
            }
            if (type == typeof(RectTransform)) {
                if (transform is RectTransform) {
                    return transform;
                }
                RectTransform rect = new RectTransform();
                transform.replaceWith(rect);
                attach(rect);
                return rect;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            if (!Cloner.isEngineType(type)) {
                Cloner.serializeDefaults(c);
            }
            attach(c);
            if (activeInHierarchy) {
                EngineHost.awaken(c);
            }
            return c;
        }

        public T GetComponent<T>() {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type) {
            foreach (Component c in components) {
                if (type.IsInstanceOfType(c) && !c.destroyed) {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() {
            return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type) {
            return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) {
            List<Component> found = new List<Component>();
            collect(type, includeInactive, found);
            return found.ToArray();
        }

        private void collect(Type type, bool includeInactive, List<Component> found) {
            if (!includeInactive && !activeInHierarchy && !isAsset) {
                return;
            }
            found.AddRange(GetComponents(type));
            foreach (Transform child in transform.childList) {
                child.gameObject.collect(type, includeInactive, found);
            }
        }

        /// <summary>
        /// Inactive parents are searched too, unlike Unity, whose default skips components on
        /// inactive objects.
        /// </summary>
        public T GetComponentInParent<T>() {
            for (Transform t = transform; t != null; t = t.parent) {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) {
                    return c;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName) {
            EngineHost.sendMessage(this, methodName, null, false);
        }

        public void SendMessage(string methodName, object value) {
            EngineHost.sendMessage(this, methodName, value, true);
        }

        /// <summary>
        /// Active objects only; a name with '/' is a path from a root object.
        /// </summary>
        public static GameObject Find(string name) {
            if (name.Contains("/")) {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject go in EngineHost.sceneObjects.ToArray()) {
                    if (go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy) {
                        Transform found = go.transform.Find(parts[1]);
                        if (found != null && found.gameObject.activeInHierarchy) {
                            return found.gameObject;
                        }
                    }
                }
                return null;
            }
            return EngineHost.sceneObjects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>
        /// An undefined tag just gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return EngineHost.sceneObjects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag) {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }
    }
}
