using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts a Text's integer value toward a target over a duration, redrawing at most every
/// countDeltaTime seconds.
/// </summary>
public class TextValueCountTo : MonoBehaviour {

    private Text text;
    private float currentCountTime;
    private float currentValue;

    private float duration;
    private int valueTo;

    private float time;

    private float countDeltaTime = 0.025f; 

    void Start() {
        text = GetComponent<Text>();
    }

    void Update() {
        // Idle once time reaches duration and the target is shown; all start at zero, so nothing
        // runs before the first newValueTo, and a zero duration writes the target at once.
        if (time < duration || currentValue != valueTo) {
            time += Time.deltaTime;
            if (time >= duration) {
                currentValue = valueTo;
                text.text = valueTo.ToString();
            } else {
                float valueDiff = valueTo - currentValue;
                // The time left as this frame began, so the step never passes the target.
                float timeRemain = duration - time + Time.deltaTime;
                // Each frame covers the same fraction of the remaining gap as of the remaining
                // time, which makes the change linear. Example: gap 100 with 0.5 s left and a 0.05
                // s frame adds 10.
                currentValue += valueDiff * (Time.deltaTime / timeRemain);
                currentCountTime += Time.deltaTime;
                // Caps text updates to about 40 per second; the final frame always writes the
                // exact target.
                if (currentCountTime > countDeltaTime) {
                    currentCountTime -= countDeltaTime;
                    text.text = ((int)(currentValue)).ToString();
                }
            }
        }
    }

    public void newValueTo(int valueTo, float duration = 0.65f, float delay = 0f) {
        StartCoroutine(_newValueTo(valueTo, duration, delay));
    }

    public IEnumerator _newValueTo(int valueTo, float duration = 0.65f, float delay = 0f) {
        yield return new WaitForSeconds(delay);
        this.duration = duration;
        this.time = 0f;
        this.valueTo = valueTo;
        currentCountTime = 0f;
        // Starts from the value on screen, so the Text must hold a plain integer or Parse throws.
        currentValue = Int32.Parse(text.text);
    }
}
