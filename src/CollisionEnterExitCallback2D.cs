using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Raises onCollisionEnter with this object and the collision when an object tagged with one of
/// acceptTags collides with it.
/// </summary>
public class CollisionEnterExitCallback2D : MonoBehaviour
{
    [System.Serializable]
    public class CollisionEvent : UnityEvent<GameObject, Collision2D>
    { }

    public string[] acceptTags;
    public CollisionEvent onCollisionEnter = new CollisionEvent();

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (UniversalFunc.isExist(collision.transform.tag, acceptTags))
        {
            this.onCollisionEnter.Invoke(gameObject, collision);
        }
    }
}
