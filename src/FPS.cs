/*
 * Shows the frame rate in this object's Text each frame, computed as one over the last frame's
 * duration and truncated to an int.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour {

    private Text text;

    private void Start() {
        text = GetComponent<Text>();
    }

    void Update () {
        float current = (1 / Time.deltaTime);
        text.text = "FPS: " + (int)current;
    }
}
