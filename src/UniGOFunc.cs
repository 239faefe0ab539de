using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers over the GameObject hierarchy.
/// </summary>
public static class UniGOFunc {

    /// <summary>
    /// The nearest of t and its ancestors that holds a component of the given type, or null.
    /// </summary>
    public static Transform getParent(Transform t, Type type) {
        while (t != null) {
            if (t.GetComponent(type) != null) return t;
            t = t.parent;
        }
        return null;
    }

    /// <summary>
    /// Active objects carrying any of the tags, each listed once.
    /// </summary>
    public static GameObject[] getAllGameObjectbyTags(string[] tags) {
        List<GameObject> result = new List<GameObject>();
        if (tags == null) return result.ToArray();
        foreach (string tag in tags) {
            foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag)) {
                if (!result.Contains(go)) result.Add(go);
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// Every descendant of go (not go itself), depth first, inactive ones included.
    /// </summary>
    public static GameObject[] getAllChildren(GameObject go) {
        List<GameObject> result = new List<GameObject>();
        addChildren(go.transform, result);
        return result.ToArray();
    }

    private static void addChildren(Transform t, List<GameObject> result) {
        for (int i = 0; i < t.childCount; i++) {
            Transform child = t.GetChild(i);
            result.Add(child.gameObject);
            addChildren(child, result);
        }
    }

    /// <summary>
    /// Names from the root down to t joined by '/', e.g. "Canvas/Level/Coin".
    /// </summary>
    public static string getPath(Transform t) {
        string path = t.name;
        for (Transform p = t.parent; p != null; p = p.parent) {
            path = p.name + "/" + path;
        }
        return path;
    }

    /// <summary>
    /// Activates the direct child called name and deactivates its siblings.
    /// </summary>
    public static void showChilds(Transform t, string name) {
        for (int i = 0; i < t.childCount; i++) {
            Transform child = t.GetChild(i);
            child.gameObject.SetActive(child.name == name);
        }
    }

    /// <summary>
    /// True when the world point lies inside the rect (tested in the rect's own space, so rotation
    /// and scale count).
    /// </summary>
    public static bool isRectOverlapPoint(RectTransform rect, Vector2 worldPoint) {
        if (rect == null) return false;
        Vector2 local = rect.InverseTransformPoint(worldPoint);
        return rect.rect.Contains(local);
    }

    /// <summary>
    /// The first rect holding the world point, or null.
    /// </summary>
    public static RectTransform getRectOverlapPoint(RectTransform[] rects, Vector2 worldPoint) {
        if (rects == null) return null;
        foreach (RectTransform rect in rects) {
            if (isRectOverlapPoint(rect, worldPoint)) return rect;
        }
        return null;
    }

    /// <summary>
    /// Destroys every component of the type on t itself.
    /// </summary>
    public static void removeAllComponent(Transform t, Type type) {
        foreach (Component c in t.GetComponents(type)) {
            UnityEngine.Object.Destroy(c);
        }
    }

    /// <summary>
    /// Components of any of the types on t and all its descendants.
    /// </summary>
    public static Component[] getAllComponents(Transform t, Type[] types) {
        List<Component> result = new List<Component>();
        addComponents(t, types, result);
        return result.ToArray();
    }

    private static void addComponents(Transform t, Type[] types, List<Component> result) {
        foreach (Type type in types) {
            foreach (Component c in t.GetComponents(type)) {
                if (!result.Contains(c)) result.Add(c);
            }
        }
        for (int i = 0; i < t.childCount; i++) {
            addComponents(t.GetChild(i), types, result);
        }
    }

    /// <summary>
    /// Turns physics on or off: Rigidbody2D.simulated and Collider2D.enabled; other components are
    /// left alone.
    /// </summary>
    public static void enableRigidBody2D(Component[] components, bool on) {
        if (components == null) return;
        foreach (Component c in components) {
            if (c == null) continue;
            if (c is Rigidbody2D) {
                ((Rigidbody2D)c).simulated = on;
            } else if (c is Collider2D) {
                ((Collider2D)c).enabled = on;
            }
        }
    }
}
