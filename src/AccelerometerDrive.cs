/*
 * Each frame, pushes device tilt into the assigned engine as force: the normalized acceleration's
 * x component scaled by force.
 */
using UnityEngine;

public class AccelerometerDrive : DriveController {

    public float force;

    private ControllableEngine engine;

    void Update() {
        if (engine != null) {
            engine.setForce(Input.acceleration.normalized.x * force);
        }
    }

    public override void setEngine(ControllableEngine engine) {
        this.engine = engine;
    }
}
