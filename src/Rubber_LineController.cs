/*
 * Draws the rubber band as a three-point LineRenderer running from one anchor, through the ball,
 * to the other anchor.
 */
using UnityEngine;

public class Rubber_LineController : MonoBehaviour {

    void Start () {
        // Sets the local scale to the inverse of the starting world scale, so parent scaling is
        // cancelled when this object starts at local scale 1.
        transform.localScale = new Vector3(1f / transform.lossyScale.x, 1f / transform.lossyScale.y, 1);
    }

	void Update () {
		
	}

    public void UpdateLine(Transform static1, Transform static2, Transform ball) {
        Vector2[] positions = new Vector2[]{
            static1.position - transform.position,
            ball.position - transform.position,
            static2.position - transform.position
        };
        var line = GetComponent<LineRenderer>();
        // The point order is anchor, ball, anchor, so the band bends at the ball.
        line.numPositions = positions.Length;
        for (int i = 0; i<line.numPositions; i++) {
            line.SetPosition(i, positions[i]);
        }
    }
}
