using UnityEngine;

/// <summary>
/// Base of the timed moves: waits delay seconds, then runs over time seconds, reporting progress
/// from 0 to 1, and removes itself when done.
/// </summary>
public class TransformAction : MonoBehaviour {

    protected float time;
    protected float delay;
    private float elapsed;
    private bool started;

    protected void setTiming(float time, float delay) {
        this.time = time;
        this.delay = delay;
        elapsed = 0;
        started = false;
    }

    void Update() {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!started) {
            started = true;
            onBegin();
        }
        float progress = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
        onProgress(progress);
        if (progress >= 1) {
            Destroy(this);
        }
    }

    /// <summary>
    /// Called once when the delay has passed.
    /// </summary>
    protected virtual void onBegin() {
    }

    protected virtual void onProgress(float progress) {
    }
}
