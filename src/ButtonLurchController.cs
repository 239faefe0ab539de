/*
 * Plays a one-shot "Lurch" clip from Resources when the object is pressed, and raises onClicked
 * when the press ends as a click. With animateonEventTrigger set, Awake wires EventSystem
 * callbacks. Otherwise Update hit-tests the mouse against the rect each frame, and handon requires
 * both the press and the release to land inside.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ButtonLurchController : MonoBehaviour {

	private Animation anim;
	private AnimationClip clip;

	public UnityEvent onClicked = new UnityEvent();

	public bool animateonEventTrigger = true;

	private bool handon;

	// Use this for initialization
	void Awake () {
		clip = Resources.Load("Lurch",typeof(AnimationClip)) as AnimationClip;
		anim = GetComponent<Animation>();
		if (anim == null)
		{
			anim = gameObject.AddComponent<Animation>();
		} 
		anim.AddClip(clip,clip.name);
		// Once plays the clip a single time; layer 100 gives it priority over clips on lower
		// layers.
		anim[clip.name].wrapMode = WrapMode.Once;
		anim[clip.name].layer = 100;

		if(animateonEventTrigger){
			// A fully transparent Image is added only when none exists, so UI raycasts have a
			// Graphic to hit without changing the look.
			if (GetComponent<Image> () == null) {
				Image image = gameObject.AddComponent<Image> ();
				image.color = new Color (1, 1, 1, 0);
			}
			
			EventTrigger trigger = GetComponent<EventTrigger> ();
			if (trigger == null) {
				trigger = gameObject.AddComponent<EventTrigger> ();
			}

			EventTrigger.Entry onEnter = new EventTrigger.Entry ();
			// The press animation fires on PointerDown despite the handler's name, while onClicked
			// waits for PointerClick.
			onEnter.eventID = EventTriggerType.PointerDown;
			onEnter.callback.AddListener (onPointerEnter);
			trigger.triggers.Add (onEnter);

			EventTrigger.Entry onClick = new EventTrigger.Entry ();
			onClick.eventID = EventTriggerType.PointerClick;
			onClick.callback.AddListener (onPointerClicked);
			trigger.triggers.Add (onClick);
		}
	}

	void Update () {
		if (!animateonEventTrigger) {
			if (Input.GetMouseButtonDown (0)) {
				var rectTransform = GetComponent<RectTransform> ();
				Vector2 mPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				// Both corners are taken to world space and compared as an axis-aligned box with
				// strict bounds, so a point exactly on an edge counts as outside.
				Vector2 p0 = rectTransform.TransformPoint (rectTransform.rect.min);
				Vector2 p1 = rectTransform.TransformPoint (rectTransform.rect.max);

				if (mPos.x > p0.x && mPos.x < p1.x && mPos.y > p0.y && mPos.y < p1.y) {
					onPointerEnter ();
					handon = true;
				} else {
					handon = false;
				}

			}

			if (Input.GetMouseButtonUp (0)) {
				var rectTransform = GetComponent<RectTransform> ();
				Vector2 mPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				Vector2 p0 = rectTransform.TransformPoint (rectTransform.rect.min);
				Vector2 p1 = rectTransform.TransformPoint (rectTransform.rect.max);

				if (mPos.x > p0.x && mPos.x < p1.x && mPos.y > p0.y && mPos.y < p1.y && handon) {
					onPointerClicked ();
				}
				handon = false;
			}
		}
	}

	private void onPointerClicked(BaseEventData data = null){
		onClicked.Invoke();
	}

	private void onPointerEnter(BaseEventData data = null){
		// Rewinding to zero makes each new press restart the clip even while it is still playing.
		anim[clip.name].normalizedTime = 0;
		anim.Play(clip.name);
	}
}
