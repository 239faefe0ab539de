using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Forwards 2D collision enter and exit to UnityEvents that can be wired in the Inspector.
/// </summary>
public class CollisionEnterExitCallback : MonoBehaviour
{
    [System.Serializable]
    public class CollisionEvent : UnityEvent<Collision2D>
    { }

    public CollisionEvent onEnter = new CollisionEvent();
    public CollisionEvent onExit = new CollisionEvent();

    void OnCollisionEnter2D(Collision2D collision)
    {
        this.onEnter.Invoke(collision);
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        this.onExit.Invoke(collision);
    }
}
