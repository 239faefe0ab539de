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
    }

    public class Button : Selectable {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    // The host drives a drag through OnBeginDrag, OnDrag and OnEndDrag, as the event system would.
    // Dragging moves content by the pointer travel (screen units divided by the parent's scale, as on
    // an overlay canvas); no inertia, elasticity or clamping.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour {
        public RectTransform content;
        public Vector2 velocity { get; set; }

        private bool dragging;
        private Vector3 contentStartPosition;

        public virtual void StopMovement() {
            velocity = Vector2.zero;
        }

        /// <summary>
        /// Any pointer button starts a drag here, while Unity's ScrollRect reacts only to the left
        /// button; the drag also starts from localPosition, where Unity uses the content's
        /// anchoredPosition.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData) {
            if (!IsActive() || content == null) {
                return;
            }
            dragging = true;
            contentStartPosition = content.localPosition;
        }

        public virtual void OnDrag(PointerEventData eventData) {
            if (!dragging || !IsActive() || content == null) {
                return;
            }
            Vector3 scale = content.parent != null ? content.parent.lossyScale : Vector3.one;
            Vector2 travel = eventData.position - eventData.pressPosition;
            content.localPosition = contentStartPosition + new Vector3(scale.x != 0 ? travel.x / scale.x : 0, scale.y != 0 ? travel.y / scale.y : 0, 0);
        }

        public virtual void OnEndDrag(PointerEventData eventData) {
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
