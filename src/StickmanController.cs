using UnityEngine;

/// <summary>
/// Pushes the body sideways with the set force and limits its total speed to maxVelocity.
/// </summary>
public class StickmanController : ControllableEngine
{
    public float maxVelocity;
    private Rigidbody2D rigidBody;
    private float currentForce;
    private DriveController controller;
    // Use this for initialization
    void Start()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        controller = FindObjectOfType<DriveController>();
        if (controller != null)
        {
            controller.setEngine(this);
        }
    }

    // Force is added per physics step, so the push does not depend on frame rate.
    void FixedUpdate()
    {
        rigidBody.AddForce(new Vector2(currentForce, 0));
        // A maxVelocity of 0 or less turns the speed limit off.
        if (maxVelocity > 0)
        {
            if (rigidBody.velocity.magnitude > maxVelocity)
            {
                rigidBody.velocity = Vector2.ClampMagnitude(rigidBody.velocity, maxVelocity);
            }
        }
    }

    public override void setForce(float force)
    {
        currentForce = force;
    }
}
