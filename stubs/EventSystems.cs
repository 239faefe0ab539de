// Stand-in for UnityEngine.EventSystems: event data, pointer/drag handler interfaces and EventTrigger (state only, no raycasting).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems {

    public abstract class UIBehaviour : MonoBehaviour {
        public virtual bool IsActive() {
            return isActiveAndEnabled;
        }
    }

    // Only present so event data can be constructed as in Unity: new PointerEventData(eventSystem).
    public class EventSystem : UIBehaviour {
    }

    public class BaseEventData {
        /// <summary>
        /// The event system is dropped here, unlike Unity, whose event data keeps it for the input
        /// module and selection.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) {
        }
    }

    public class PointerEventData : BaseEventData {
        public Vector2 position;
        public Vector2 pressPosition;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) {
        }
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public enum EventTriggerType {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4,
        Drag = 5, Drop = 6, Scroll = 7, UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11,
        InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14, Submit = 15, Cancel = 16
    }

    /// <summary>
    /// Entries run only through fire here; in Unity the event system calls them through the handler
    /// interfaces.
    /// </summary>
    public class EventTrigger : MonoBehaviour {

        [System.Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [System.Serializable]
        public class Entry {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        private List<Entry> m_Delegates;

        public List<Entry> triggers {
            get {
                if (m_Delegates == null) {
                    m_Delegates = new List<Entry>();
                }
                return m_Delegates;
            }
            set { m_Delegates = value; }
        }

        // Host side: invokes every entry registered for the given type, in list order.
        public void fire(EventTriggerType type, BaseEventData data) {
            List<Entry> entries = new List<Entry>(triggers);
            foreach (Entry e in entries) {
                if (e != null && e.eventID == type && e.callback != null) {
                    e.callback.Invoke(data);
                }
            }
        }
    }
}
