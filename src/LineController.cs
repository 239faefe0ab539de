using UnityEngine;

/// <summary>
/// Rigidbody helper; clearing fall makes the body rise instead.
/// </summary>
public class LineController : MonoBehaviour
{
    private Rigidbody2D rigidbody;

    public bool fall = true;

    // Use this for initialization
    void Start()
    {
        rigidbody = gameObject.GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (!fall) {
            // -2× pushes against the 2D gravity with twice its force, so the net pull points upward.
            rigidbody.AddForce(-2 * Physics2D.gravity * rigidbody.gravityScale * rigidbody.mass);
        }
    }

}
