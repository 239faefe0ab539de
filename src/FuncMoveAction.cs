using UnityEngine;

/// <summary>
/// Path moves built from chained ActionMoveTo2D steps.
/// </summary>
public static class FuncMoveAction {

    /// <summary>
    /// Walks the rect's pivot along the world points at a constant speed, taking duration seconds
    /// in all after delay. It first jumps to points[0]; then each segment is one ActionMoveTo2D,
    /// started when the one before ends.
    /// </summary>
    public static void moveToPoints(RectTransform rect, Vector2[] points, float duration, float delay) {
        if (points == null || points.Length == 0) return;
        float length = magnitude(points);
        float start = delay;
        rect.gameObject.AddComponent<ActionMoveTo2D>().init(points[0], 0, rect.pivot, start);
        for (int i = 1; i < points.Length; i++) {
            float segment = length > 0 ? duration * Vector2.Distance(points[i - 1], points[i]) / length : 0;
            rect.gameObject.AddComponent<ActionMoveTo2D>().init(points[i], segment, rect.pivot, start);
            start += segment;
        }
    }

    /// <summary>
    /// The points, taken as local to t, in world space.
    /// </summary>
    public static Vector2[] transformPoint(Transform t, Vector2[] points) {
        Vector2[] result = new Vector2[points.Length];
        for (int i = 0; i < points.Length; i++) {
            result[i] = t.TransformPoint(points[i]);
        }
        return result;
    }

    /// <summary>
    /// Length of the path through the points.
    /// </summary>
    public static float magnitude(Vector2[] points) {
        float length = 0;
        for (int i = 1; i < points.Length; i++) {
            length += Vector2.Distance(points[i - 1], points[i]);
        }
        return length;
    }
}
