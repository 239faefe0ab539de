/*
 * Relays EventSystem begin-drag and end-drag callbacks on this object as two UnityEvents, so other
 * components can react to drags by adding listeners instead of implementing the handler
 * interfaces.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ScrollRectDrag : MonoBehaviour,IBeginDragHandler,IEndDragHandler {

    [HideInInspector]
    public UnityEvent onBeginDrag;
    [HideInInspector]
    public UnityEvent onEndDrag;

    /// <summary>
    /// Creates either event if it is null, before any handler can invoke it.
    /// </summary>
    void Awake() {
        if (onBeginDrag == null) {
            onBeginDrag = new UnityEvent();
        }
        if (onEndDrag == null) {
            onEndDrag = new UnityEvent();
        }
    }
    public void OnBeginDrag(PointerEventData data) {
        if (onBeginDrag != null) {
            onBeginDrag.Invoke();
        }
    }

    public void OnEndDrag(PointerEventData data) {
        if (onEndDrag != null) {
            onEndDrag.Invoke();
        }
    }
}
