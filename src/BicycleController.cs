/*
 * Drives a two-wheeled vehicle with motors on its wheel joints. Start takes the body, back wheel
 * and front wheel as children 0, 1 and 2, and picks a hinge or wheel joint for each wheel. It adds
 * collision callbacks that flag a wheel as off the ground, adds a failable CharacterInterface, and
 * hands itself to the scene's DriveController. setForce only stores a speed. Each Update pushes
 * that speed to both motors, caps the body's velocity per axis, and marks the vehicle failed when
 * it is stuck in the air or has fallen below the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class BicycleController : ControllableEngine
{
    /// <summary>
    /// Per-axis speed caps for the body; with both set to zero, no capping is done.
    /// </summary>
    public Vector2 maxVelocity = new Vector2(55, 2000);
    private Transform body, frontwheel, backwheel;
    private Joint2D frontWheelJoint;
    private Joint2D backWheelJoint;
    private Rigidbody2D rigidBody;
    private Rigidbody2D frontWheelRigidBody;
    private Rigidbody2D backWheelRigidbody;
    private CharacterInterface characterInterface;
    private float currentForce;
    private DriveController controller;
    private bool frontWheelFreeing;
    private bool backWheelFreeing;
    private float carTime;
    private RectTransform canvas;
    private AudioSource audioSource;
    private Vector3 lastPosition;
    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        body = transform.GetChild(0);
        backwheel = transform.GetChild(1);
        frontwheel = transform.GetChild(2);
        backWheelJoint = backwheel.GetComponent<HingeJoint2D>();
        frontWheelJoint = frontwheel.GetComponent<HingeJoint2D>();
        if (backWheelJoint == null)
        {
            // A wheel may use either joint type, and the hinge joint is tried first.
            backWheelJoint = backwheel.GetComponent<WheelJoint2D>();
        }
        if (frontWheelJoint == null)
        {
            frontWheelJoint = frontwheel.GetComponent<WheelJoint2D>();
        }
        rigidBody = body.GetComponent<Rigidbody2D>();
        frontWheelRigidBody = frontwheel.GetComponent<Rigidbody2D>();
        // Same object as backwheel, since the joint was taken from that transform.
        backWheelRigidbody = backWheelJoint.GetComponent<Rigidbody2D>();
        controller = FindObjectOfType<DriveController>();
        CollisionEnterExitCallback colliderFrontWheel = frontwheel.gameObject.AddComponent<CollisionEnterExitCallback>();
        colliderFrontWheel.onEnter.AddListener((Collision2D _) =>
        {
            // Each wheel flag turns true when its contact ends, so both true means neither wheel
            // touches anything.
            frontWheelFreeing = false;
        });
        colliderFrontWheel.onExit.AddListener((Collision2D _) =>
        {
            frontWheelFreeing = true;
        });
        CollisionEnterExitCallback colliderBackWheel = backwheel.gameObject.AddComponent<CollisionEnterExitCallback>();
        colliderBackWheel.onEnter.AddListener((Collision2D _) =>
        {
            backWheelFreeing = false;
        });
        colliderBackWheel.onExit.AddListener((Collision2D _) =>
        {
            backWheelFreeing = true;
        });
        characterInterface = gameObject.AddComponent<CharacterInterface>();
        // A non-empty breakTags makes the added CharacterInterface register itself as failable
        // when its own Start runs.
        characterInterface.breakTags = new string[] { "ffff" };
        canvas = UniGOFunc.getParent(transform, typeof(Canvas)).GetComponent<RectTransform>();
        if (controller != null)
        {
            controller.setEngine(this);
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Example: both wheels in the air at speed 5 add time each frame, and after 2 seconds the
        // status becomes Failed. Leaving this state only resets the timer, so a Failed status is
        // never set back to Normal here.
        if ((frontWheelFreeing && backWheelFreeing && rigidBody.velocity.magnitude < 10) || rigidBody.transform.position.y < canvas.TransformPoint(canvas.rect.min).y)
        {
            // xe bị lật
            carTime += Time.deltaTime;
            characterInterface.collisionStatus = carTime < 2 ? CharacterInterface.CharacterStatus.Normal : CharacterInterface.CharacterStatus.Failed;
        }
        else
        {
            carTime = 0;
        }
        // currentSpeed gives the signed motor speed of larger magnitude, so motors are rewritten
        // only when the requested speed changes.
        if (currentSpeed() != currentForce)
        {
            // can dieu khien
            setMotorsSpeed(currentForce);
        }
        if (maxVelocity.x > 0 || maxVelocity.y > 0)
        {
            if (Mathf.Abs(rigidBody.velocity.x) > maxVelocity.x || Mathf.Abs(rigidBody.velocity.y) > maxVelocity.y)
            {
                // Each axis keeps the factor from UniversalFunc.laydau of its old value, and its
                // magnitude is cut to the cap; an x speed of magnitude 70 against a cap of 55
                // becomes magnitude 55.
                rigidBody.velocity = new Vector2(UniversalFunc.laydau(rigidBody.velocity.x) * Mathf.Min(maxVelocity.x, Mathf.Abs(rigidBody.velocity.x)), UniversalFunc.laydau(rigidBody.velocity.y) * Mathf.Min(maxVelocity.y, Mathf.Abs(rigidBody.velocity.y)));
            }
        }
    }

    public void setMotorsSpeed(float speed)
    {
        if (speed != 0)
        {
            // Sound plays while the motor is driven and stops when the speed is zero; a clip
            // already playing is not restarted.
            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }
        }
        else
        {
            audioSource.Stop();
        }
        if ((backWheelJoint as HingeJoint2D) != null)
        {
            setMotorSpeed(backWheelJoint as HingeJoint2D, speed);
        }
        else
        {
            setMotorSpeed(backWheelJoint as WheelJoint2D, speed);
        }
        if ((frontWheelJoint as HingeJoint2D) != null)
        {
            setMotorSpeed(frontWheelJoint as HingeJoint2D, speed);
        }
        else
        {
            setMotorSpeed(frontWheelJoint as WheelJoint2D, speed);
        }
    }

    private void setMotorSpeed(WheelJoint2D joint, float speed)
    {
        // JointMotor2D is a struct, so the changed copy must be assigned back to the joint to take
        // effect.
        JointMotor2D motor = joint.motor;
        motor.motorSpeed = speed;
        joint.motor = motor;
    }
    private void setMotorSpeed(HingeJoint2D joint, float speed)
    {
        JointMotor2D motor = joint.motor;
        motor.motorSpeed = speed;
        joint.motor = motor;
    }

    /// <summary>
    /// Reads both motors and returns the signed speed with the larger magnitude; on a tie the front
    /// wheel's speed is returned.
    /// </summary>
    private float currentSpeed()
    {
        JointMotor2D jointMotorBackWheel;
        if ((backWheelJoint as HingeJoint2D) != null)
        {
            jointMotorBackWheel = (backWheelJoint as HingeJoint2D).motor;
        }
        else
        {
            jointMotorBackWheel = (backWheelJoint as WheelJoint2D).motor;
        }
        JointMotor2D jointMotorFrontWheel;
        if ((frontWheelJoint as HingeJoint2D) != null)
        {
            jointMotorFrontWheel = (frontWheelJoint as HingeJoint2D).motor;
        }
        else
        {
            jointMotorFrontWheel = (frontWheelJoint as WheelJoint2D).motor;
        }
        float absSpeedBackWheel = Mathf.Abs(jointMotorBackWheel.motorSpeed), absSpeedFrontWheel = Mathf.Abs(jointMotorFrontWheel.motorSpeed);
        if (absSpeedBackWheel > absSpeedFrontWheel)
        {
            return jointMotorBackWheel.motorSpeed;
        }
        return jointMotorFrontWheel.motorSpeed;
    }

    public override void setForce(float force)
    {
        // Only stored here; the next Update sends it to the motors.
        currentForce = force;
    }
}
