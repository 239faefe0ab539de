/*
 * Turns a flying 2D body to face along its velocity, at most 90 degrees per second. This only
 * happens while the body is simulated, touching nothing, at least 0.2 seconds past its last
 * collision, and spinning at 20 degrees per second or less.
 */
using UnityEngine;

public class ArrowControl : MonoBehaviour
{
    private int colliding;
    private float collideTime;
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        Rigidbody2D rigidBody2D = GetComponent<Rigidbody2D>();
        if (rigidBody2D.simulated && collideTime <= 0 && colliding <= 0 && rigidBody2D.angularVelocity <= 20)
        {
            Quaternion rotation = UniversalFunc.vector2toQuaternion(rigidBody2D.velocity, -90);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, 90 * Time.deltaTime);
        }
        if (collideTime > 0)
        {
            collideTime -= Time.deltaTime;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        colliding++;
        // Each contact adds 0.2 seconds, so two quick hits hold off the turning for about 0.4
        // seconds.
        collideTime += 0.2f;
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        colliding--;
    }
}
