// Stand-in for UnityEngine.Object: identity, destruction, Instantiate and the scene-wide finds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

    public class Object {
        [NonSerialized] internal bool destroyed;
        private string objectName = "";

        /// <summary>
        /// Here the name of a destroyed object can still be read and set; Unity throws a
        /// MissingReferenceException for either.
        /// </summary>
        public virtual string name {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString() {
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other) {
            return this == (other as Object);
        }

        public override int GetHashCode() {
            return RuntimeHelpers.GetHashCode(this);
        }

        private static bool isNull(Object o) {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b) {
            bool an = isNull(a), bn = isNull(b);
            if (an || bn) {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public static implicit operator bool(Object o) {
            return !isNull(o);
        }

        public static Object Instantiate(Object original) {
            return Cloner.instantiate(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent) {
            return Cloner.instantiate(original, parent, false, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            return Cloner.instantiate(original, null, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) {
            return Cloner.instantiate(original, parent, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        /// <summary>
        /// Takes effect at the end of the frame, or t seconds of scaled time later.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) {
            if (obj is Transform) {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            } else if (!isNull(obj)) {
                EngineHost.scheduleDestroy(obj, Time.time + t);
            }
        }

        public static void DestroyImmediate(Object obj) {
            if (!isNull(obj)) {
                EngineHost.destroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject;
            if (go == null && target is Component) {
                go = ((Component)target).gameObject;
            }
            if (go != null) {
                go.transform.root.gameObject.keptOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object FindObjectOfType(Type type) {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        /// <summary>
        /// Active objects of the loaded scenes only; prefabs and assets are not searched.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineHost.sceneObjects.ToArray()) {
                if (go.destroyed || !go.activeInHierarchy) {
                    continue;
                }
                if (type.IsInstanceOfType(go)) {
                    found.Add(go);
                }
                foreach (Component c in go.components) {
                    if (type.IsInstanceOfType(c) && !c.destroyed) {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }
    }

    /// <summary>
    /// Copies objects the way the engine's Instantiate does: whole GameObject trees, engine
    /// components with all their state, scripts with their serialized fields, references into the
    /// copied tree pointing at the copies.
    /// </summary>
    internal class Cloner {
        private static readonly Assembly engineAssembly = typeof(Object).Assembly;
        private readonly Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

        internal static Object instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation) {
            if (ReferenceEquals(original, null) || original.destroyed) {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Cloner cloner = new Cloner();
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) {
                Object copy = (Object)cloner.deepCopy(original, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root = cloner.cloneTree(source);
            root.name = source.name + "(Clone)";
            Transform t = root.transform;
            if (parent != null) {
                t.setParentRaw(parent);
                if (worldSpace && position == null) {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
            }
            if (position != null) {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            EngineHost.bringAlive(root, !EngineHost.buildingAsset && (parent == null || !parent.gameObject.isAsset));
            return original is GameObject ? root : (Object)cloner.map[original];
        }

        internal static bool isEngineType(Type type) {
            return type.Assembly == engineAssembly;
        }

        private GameObject cloneTree(GameObject source) {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform, false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelf;
            foreach (Component c in source.components) {
                if (c is Transform || c.destroyed) {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.childList) {
                GameObject childCopy = cloneTree(child.gameObject);
                childCopy.transform.setParentRaw(copy.transform);
            }
            if (source.transform.parent == null || !map.ContainsKey(source.transform.parent)) {
                copyComponents(source);
            }
            return copy;
        }

        private void copyComponents(GameObject source) {
            foreach (Component c in source.components) {
                if (!c.destroyed) {
                    copyFields(c, map[c], c.GetType());
                }
            }
            foreach (Transform child in source.transform.childList) {
                copyComponents(child.gameObject);
            }
        }

        private void copyFields(object from, object to, Type type) {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
                bool engineLevel = isEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsNotSerialized || !engineLevel && (f.IsInitOnly || !isSerialized(f) || !isSerializableValue(f.FieldType))) {
                        continue;
                    }
                    f.SetValue(to, copyValue(f.GetValue(from), engineLevel));
                }
            }
        }

        internal static bool isSerialized(FieldInfo f) {
            return !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);
        }

        internal static bool isSerializableValue(Type type) {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) {
                return true;
            }
            if (type.IsArray) {
                return isSerializableValue(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                return isSerializableValue(type.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract) {
                return false;
            }
            return isEngineType(type) || type.GetCustomAttribute<SerializableAttribute>() != null;
        }

        private object copyValue(object value, bool engine) {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) {
                return value;
            }
            object mapped;
            if (map.TryGetValue(value, out mapped)) {
                return mapped;
            }
            if (value is Object) {
                return value;
            }
            if (value is Delegate) {
                Delegate d = (Delegate)value;
                if (d.Target != null && map.TryGetValue(d.Target, out mapped)) {
                    return Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
                }
                return d;
            }
            Type type = value.GetType();
            if (type.IsValueType) {
                return type.IsPrimitive || isEngineType(type) ? value : deepCopy(value, engine);
            }
            if (value is Array) {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                map[value] = copy;
                for (int i = 0; i < source.Length; i++) {
                    copy.SetValue(copyValue(source.GetValue(i), engine), i);
                }
                return copy;
            }
            if (value is Events.UnityEventBase) {
                Events.UnityEventBase copy = (Events.UnityEventBase)Activator.CreateInstance(type, true);
                map[value] = copy;
                foreach (Delegate d in ((Events.UnityEventBase)value).persistentCalls) {
                    copy.persistentCalls.Add((Delegate)copyValue(d, true));
                }
                return copy;
            }
            if (value is IList && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                IList copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value) {
                    copy.Add(copyValue(item, engine));
                }
                return copy;
            }
            return deepCopy(value, engine);
        }

        private object deepCopy(object value, bool engine) {
            Type type = value.GetType();
            object copy = RuntimeHelpers.GetUninitializedObject(type);
            if (!type.IsValueType) {
                map[value] = copy;
            }
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsNotSerialized && t == typeof(Object)) {
                        continue;
                    }
                    f.SetValue(copy, copyValue(f.GetValue(value), engine));
                }
            }
            return copy;
        }

        /// <summary>
        /// What the engine gives a new script: null strings, arrays and lists of serialized fields
        /// become empty, serializable classes and UnityEvents are created; object references stay
        /// null.
        /// </summary>
        internal static void serializeDefaults(Component c) {
            for (Type t = c.GetType(); t != null && !isEngineType(t); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsInitOnly || !isSerialized(f) || f.GetValue(c) != null || !isSerializableValue(f.FieldType)) {
                        continue;
                    }
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) {
                        f.SetValue(c, "");
                    } else if (ft.IsArray) {
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    } else if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsValueType && ft.GetConstructor(Type.EmptyTypes) != null) {
                        f.SetValue(c, Activator.CreateInstance(ft));
                    }
                }
            }
        }
    }
}
