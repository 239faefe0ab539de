/*
 * Moves and animates the hint hand one hint step at a time. The public startHint clears the
 * previous step's TransformAction components and places the hand on the first point. With a single
 * point it blinks the hand for touchDuration (2 s); with more points it drags the hand along them
 * at dragSpeed while the "show" bool is set. It returns the time used so LevelHintController can
 * schedule the next step. animSetValue resets the animator bool after that same time.
 */
using UnityEngine;
using System.Collections;

public class LevelHintHandController : MonoBehaviour
{
    private Animator touchAnim;
    private Animator handAnim;

    string HandShowKey = "show";
    string HandBlinkingKey = "blinking";
    string touchDragKey = "TouchDrag";
    string touchBlinkKey = "TouchBlinking";
    float dragSpeed = 200;
    float touchDuration = 2;

    // Use this for initialization
    void Start()
    {
        touchAnim = transform.FindChild("Touch").GetComponent<Animator>();
        handAnim = transform.FindChild("Hand").GetComponent<Animator>();
    }

    public void setTouchAction(Vector2[] points, float duration)
    {

    }

    void startHint(Vector2[] points, float duration)
    {
        if (points.Length == 0) return;

        transform.position = new Vector3(points[0].x, points[0].y, transform.position.z);

        if (points.Length <= 1)
        {
            return;
        }
        FuncMoveAction.moveToPoints(GetComponent<RectTransform>(), points, duration, 0);
    }

    public float startHint(Vector2[] points)
    {
        foreach (TransformAction ta in GetComponents<TransformAction>())
        {
            Destroy(ta);
        }

        float returnTime = 0;

        // An empty path leaves the hand in place and returns 0, so the caller waits only its own
        // delay.
        if (points.Length == 0) return 0;

        transform.position = new Vector3(points[0].x, points[0].y, transform.position.z);

        if (points.Length <= 1)
        {
            returnTime = touchDuration;
            handAnim.SetBool(HandBlinkingKey, true);
            StartCoroutine(animSetValue(handAnim, HandBlinkingKey, false, returnTime));
        }
        else {
            float allDistance = FuncMoveAction.magnitude(points);
            // Example: if FuncMoveAction.magnitude returns 400 for the points, the drag and the
            // "show" state last 400 / 200 = 2 s.
            float duration = allDistance / dragSpeed;
            FuncMoveAction.moveToPoints(GetComponent<RectTransform>(), points, duration, 0);
            returnTime = duration;
            handAnim.SetBool(HandShowKey, true);
            StartCoroutine(animSetValue(handAnim, HandShowKey, false, returnTime));
        }
        return returnTime;
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so while Time.timeScale is 0 the bool is not reset until
    /// time runs again.
    /// </summary>
    IEnumerator animSetValue(Animator anim, string key, bool value, float delay)
    {
        yield return new WaitForSeconds(delay);
        anim.SetBool(key, value);
    }
}
