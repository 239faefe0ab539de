/*
 * Base for input controllers; an engine hands itself over through setEngine when it starts.
 */
using UnityEngine;

public abstract class DriveController : MonoBehaviour
{
    public abstract void setEngine(ControllableEngine engine);
}
