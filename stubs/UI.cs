// Stand-in for UnityEngine.UI: graphics, buttons, scroll rect and layout group as state only (nothing drawn or laid out).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
    }

    public abstract class MaskableGraphic : Graphic {
    }

    public class Text : MaskableGraphic {
        private string m_Text = "";

        public virtual string text {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class Image : MaskableGraphic {
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : MaskableGraphic {
        public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour {
        public bool interactable { get; set; } = true;

        public virtual bool IsInteractable() {
            return interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData) {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) {
                return;
            }
            if (!IsActive() || !IsInteractable()) {
                return;
            }
            m_OnClick.Invoke();
        }
    }

    // Dragging moves content by the pointer travel (screen units divided by the parent's scale, as on an
    // overlay canvas); no inertia, elasticity or clamping.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        public Vector2 velocity { get; set; }

        private bool dragging;
        private Vector2 contentStartPosition;

        public virtual void StopMovement() {
            velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData) {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null) {
                return;
            }
            dragging = true;
            contentStartPosition = content.anchoredPosition;
        }

        public virtual void OnDrag(PointerEventData eventData) {
            if (!dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null) {
                return;
            }
            Vector3 scale = content.parent != null ? content.parent.lossyScale : Vector3.one;
            Vector2 travel = eventData.position - eventData.pressPosition;
            Vector2 position = contentStartPosition;
            if (horizontal && scale.x != 0) {
                position.x += travel.x / scale.x;
            }
            if (vertical && scale.y != 0) {
                position.y += travel.y / scale.y;
            }
            content.anchoredPosition = position;
        }

        public virtual void OnEndDrag(PointerEventData eventData) {
            if (eventData.button != PointerEventData.InputButton.Left) {
                return;
            }
            dragging = false;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup {
        public float spacing { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup {
    }
}
