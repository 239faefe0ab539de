/*
 * Base for movable objects that a drive controller steers with one signed force value.
 */
using UnityEngine;

public abstract class ControllableEngine : MonoBehaviour
{
    public abstract void setForce(float force);
}
