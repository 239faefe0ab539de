/*
 * Snaps a horizontal ScrollRect so that one content child sits centered. The Left and Right
 * buttons step one child. After a drag, the release velocity becomes a projected distance, the
 * child nearest that point is chosen, and the content is tweened by the x gap. A ScrollRectDrag is
 * added if missing, so drag start and end can cancel running tweens. clampIndex keeps that many
 * children at each end from being centered.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectButtonController : MonoBehaviour {

    public ScrollRect scrollRect;

    private ScrollRectDrag dragListener;

    private Button next, back;

    public int clampIndex;
    public float slowDownSpeed = 13000;
    public float buttonMoveTime = 0.25f;
    public float dragStandardSpeed = 2500f;
    public float dragMaximumTime = 0.8f;

    void Start() {
        if (scrollRect == null) {
            // When unset, the nearest ScrollRect ancestor is used.
            scrollRect = UniGOFunc.getParent(transform, typeof(ScrollRect)).GetComponent<ScrollRect>();
        }
        dragListener = scrollRect.GetComponent<ScrollRectDrag>();
        if (dragListener == null) {
            dragListener = scrollRect.gameObject.AddComponent<ScrollRectDrag>();
        }
        dragListener.onBeginDrag.AddListener(onBeginDrag);
        dragListener.onEndDrag.AddListener(onEndDrag);
        next = transform.FindChild("Right").GetComponent<Button>();
        back = transform.FindChild("Left").GetComponent<Button>();
        next.onClick.AddListener(() => {
            nextContent(1);
        });
        back.onClick.AddListener(() => {
            nextContent(-1);
        });
    }

    public RectTransform getMidChild() {
        return getChild(0f);
    }

    /// <summary>
    /// Returns the child whose center is nearest on x to the view center plus deviation, or null
    /// with no children. Example: deviation -150 with children at -100, 0 and 100 from center gives
    /// distances 50, 150 and 250, so the child at -100 wins.
    /// </summary>
    public RectTransform getChild(float deviation) {
        Vector2 centerPosition = getCenterPosition();
        float minDist = 0.0f;
        RectTransform child = null;
        for (int i = 0; i < scrollRect.content.childCount; i++) {
            RectTransform rt = scrollRect.content.GetChild(i).GetComponent<RectTransform>();
            Vector2 childMidPos = getMidPosition(rt);
            float dist = (centerPosition - childMidPos).x + deviation;
            if (i == 0 || Mathf.Abs(dist) < minDist) {
                minDist = Mathf.Abs(dist);
                child = rt;
            }
        }
        return child;
    }

    private int childID(RectTransform child) {
        for (int i = 0; i < scrollRect.content.childCount; i++) {
            if (scrollRect.content.GetChild(i) == child.transform) {
                return i;
            }
        }
        return -1;
    }

    public void setMidChild(int _id, float duration) {
        // The upper bound is childCount, and the branch below pulls it back. Example: with 10
        // children and clampIndex 1, id 0 becomes 1 and id 9 becomes 8; with clampIndex 0, id 10
        // becomes 9.
        int id = Mathf.Min(Mathf.Max(0, _id), scrollRect.content.childCount);
        if (id < clampIndex) {
            id = clampIndex;
        } else if (scrollRect.content.childCount - 1 - id < clampIndex) {
            id = scrollRect.content.childCount - clampIndex - 1;
        }
        // Stops ScrollRect inertia and cancels running tweens, so only the new move acts on the
        // content.
        this.scrollRect.StopMovement();
        stopiTween();
        RectTransform child = scrollRect.content.GetChild(id).GetComponent<RectTransform>();
        Vector2 centerPos = getCenterPosition();
        Vector2 childMidPos = getMidPosition(child);
        float dist = (centerPos - childMidPos).x;
        // The shift is the x gap measured now, so the chosen child ends centered if nothing else
        // moves the content meanwhile.
        iTween.MoveBy(scrollRect.content.gameObject,
            iTween.Hash("x", dist, "easeType", "easeOutExpo", "time", duration));
    }

    public void nextContent(int plus) {
        int id = childID(getMidChild());
        int plusIndex = id + plus;
        setMidChild(plusIndex, buttonMoveTime);
    }

    public Vector2 getCenterPosition() {
        return scrollRect.transform.TransformPoint(scrollRect.transform.GetComponent<RectTransform>().rect.center);
    }

    private Vector2 getMidPosition(RectTransform transform) {
        // rect.min plus half the extent is the rect's center, in world space.
        return transform.TransformPoint(transform.rect.min + ((transform.rect.max - transform.rect.min) / 2f));
    }

    private void onBeginDrag() {
        stopiTween();
    }

    private void onEndDrag() { 
        float velocityX = scrollRect.velocity.x;
        // t grows with the fifth root of speed. Example: a velocity of 3200 gives a root of 5 and
        // t ≈ 0.000385, so the first term of dist is about 1.23.
        float t = Mathf.Abs(Mathf.Pow(Mathf.Abs(velocityX), 0.2f) / slowDownSpeed);
        float dist = velocityX * t + UniversalFunc.laydau(velocityX) * (slowDownSpeed * t * t) / (2.0f);
        scrollRect.StopMovement();
        stopiTween();
        float time = dragMaximumTime;
        // Snaps over dragMaximumTime to the child nearest the view center offset by -dist.
        setMidChild(childID(getChild(-dist)), time);
    }

    private void stopiTween() {
        // Destroying the iTween components halts their motion immediately.
        iTween[] tweens = this.scrollRect.content.GetComponents<iTween>();
        foreach (iTween t in tweens) {
            Destroy(t);
        }
    }

}
