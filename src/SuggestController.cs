/*
 * Draws the predicted bullet path as an 11-point LineRenderer using constant-acceleration motion,
 * offset + velocity·t + acceleration·t²/2, evaluated separately for each axis.
 */
using UnityEngine;

public class SuggestController : MonoBehaviour {

    private void Start() {
        // Sets the local scale to the inverse of the starting world scale, so parent scaling is
        // cancelled.
        transform.localScale = new Vector3(1f / transform.lossyScale.x, 1f / transform.lossyScale.y, 1);
    }

    public void UpdateLine(Vector2 attachedvelocity, Vector2 attachedgravity, float distance, float suggestLength) {
        var line = GetComponent<LineRenderer>();

        // Clears rotation so the path is not turned along with the ball.
        transform.rotation = Quaternion.identity;

        // Preview duration is suggestLength divided by speed, capped at 2 seconds. For example,
        // length 4 at speed 8 gives 0.5 s, while speed 1 would give 4 s and is cut to 2.
        float time = Mathf.Min(2, suggestLength / distance);
        // Uses ten segments starting from the local origin.
        Vector2[] positions = movementToPoint(10, time, attachedvelocity, attachedgravity, new Vector2(0, 0));

        line.numPositions = positions.Length;
        for (int i = 0; i < positions.Length; i++) {
            line.SetPosition(i, new Vector3(positions[i].x, positions[i].y, 0));
        }
    }

    //time, velocity, a -> x
    public Vector2[] movementToPoint(int number, float time, Vector2 velocity, Vector2 acceleration, Vector2 offset) {
        // Builds number + 1 samples evenly spaced from time 0 to time inclusive. For example,
        // number 10 and time 0.5 give steps of 0.05 s.
        var array = new Vector2[number + 1];
        for (int i = 0; i <= number; i++) {
            array[i] = movementToPoint((float)i / number * time, velocity, acceleration, offset);
        }
        return array;
    }

    public Vector2 movementToPoint(float time, Vector2 velocity, Vector2 acceleration, Vector2 offset) {
        return new Vector2(movementToPoint(time, velocity.x, acceleration.x, offset.x), movementToPoint(time, velocity.y, acceleration.y, offset.y));
    }

    /// <summary>
    /// For example, velocity 4, acceleration -9.81 and time 0.5 give 0 + 2 − 1.226 ≈ 0.774.
    /// </summary>
    public float movementToPoint(float time, float velocity, float acceleration, float offset) {
        return offset + velocity * time + acceleration * time * time / 2f;
    }
}
