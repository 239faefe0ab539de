using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Raises onTriggerEnter and onTriggerExit with this object and the other collider when an object
/// tagged with one of acceptTags enters or leaves this trigger.
/// </summary>
public class TriggerEnterExitCallback2D : MonoBehaviour
{
    [System.Serializable]
    public class TriggerEvent : UnityEvent<GameObject, Collider2D>
    { }

    public string[] acceptTags;
    public TriggerEvent onTriggerEnter = new TriggerEvent();
    public TriggerEvent onTriggerExit = new TriggerEvent();

    void OnTriggerEnter2D(Collider2D other)
    {
        if (UniversalFunc.isExist(other.transform.tag, acceptTags))
        {
            this.onTriggerEnter.Invoke(gameObject, other);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (UniversalFunc.isExist(other.transform.tag, acceptTags))
        {
            this.onTriggerExit.Invoke(gameObject, other);
        }
    }
}
