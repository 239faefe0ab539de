/*
 * Forwards this object's 2D trigger enter and exit to events carrying the other collider, which
 * can be assigned in the Inspector. The Serializable subclass lets Unity show the generic event.
 */
using UnityEngine;
using UnityEngine.Events;

public class Trigger2DEnterExitCallback : MonoBehaviour
{
    [System.Serializable]
    public class TriggerEvent : UnityEvent<Collider2D>
    { }

    public TriggerEvent onTriggerEnter2D = new TriggerEvent();
    public TriggerEvent onTriggerExit2D = new TriggerEvent();

    void OnTriggerEnter2D(Collider2D collision)
    {
        this.onTriggerEnter2D.Invoke(collision);
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        this.onTriggerExit2D.Invoke(collision);
    }
}
