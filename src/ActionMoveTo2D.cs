using UnityEngine;

/// <summary>
/// Moves the object so that the point at pivot of its rect (normalised, (0.5, 0.5) is the centre)
/// arrives at a world position. Without a RectTransform the object's position itself is moved.
/// </summary>
public class ActionMoveTo2D : TransformAction {

    private Vector2 target;
    private Vector2 pivot;
    private Vector2 from;

    public void init(Vector2 position, float time, Vector2 pivot, float delay) {
        target = position;
        this.pivot = pivot;
        setTiming(time, delay);
    }

    protected override void onBegin() {
        from = pivotPoint();
    }

    protected override void onProgress(float progress) {
        Vector2 step = Vector2.Lerp(from, target, progress) - pivotPoint();
        transform.position += new Vector3(step.x, step.y, 0);
    }

    /// <summary>
    /// World position of the pivot point of the rect, read afresh since scale may change on the way.
    /// </summary>
    private Vector2 pivotPoint() {
        RectTransform rt = transform as RectTransform;
        if (rt == null) return transform.position;
        Rect r = rt.rect;
        return rt.TransformPoint(new Vector2(r.xMin + r.width * pivot.x, r.yMin + r.height * pivot.y));
    }
}
