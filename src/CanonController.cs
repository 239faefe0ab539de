/*
 * Drag-to-aim cannon. Pressing shows a trajectory preview if a bullet is loaded. Dragging turns
 * the frame toward the pointer and feeds the preview with launch velocity and gravity. Releasing
 * fires a copy of the loaded bullet with a speed set by drag distance, hides the loaded bullet,
 * and restores it after bulletLoadTime. When an ActionTransform is attached, all pointer input is
 * ignored while it is not running.
 */
using System.Collections;
using UnityEngine;

public class CanonController : MonoBehaviour
{
    public float minimumVelocity;
    public float maximumVelocity;
    public float touchMagnitudeScale;
    public float validAngle;
    public float validAngleLimit;
    public float bulletLoadTime;
    public float suggestLength;
    public string bulletTag;
    [HideInInspector]
    public int shooted;
    private Transform frame, bullet, suggestLine;
    private ActionTransform actioning;
    private bool touching = false;

    // Use this for initialization
    void Start()
    {
        // Child order matters: frame is child 1, and inside it the bullet is child 0 and the
        // preview line is child 2.
        frame = transform.GetChild(1);
        bullet = frame.GetChild(0);
        suggestLine = frame.GetChild(2);
        actioning = GetComponent<ActionTransform>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnMouseDown()
    {
        if (actioning != null && !actioning.running)
        {
            return;
        }
        if (touching)
        {
            return;
        }
        touching = true;
        // The preview appears only when a bullet is loaded.
        suggestLine.gameObject.SetActive(bullet.gameObject.activeInHierarchy);
    }

    private void OnMouseDrag()
    {
        if (actioning != null && !actioning.running)
        {
            return;
        }
        Vector2 direction = mouseVector();
        float newAngle = clamp(Angle(direction) + 90, 0, 360);
        if (Mathf.Abs(validAngle - newAngle) > validAngleLimit)
        {
            // deviate
        }
        frame.rotation = UniversalFunc.vector2toQuaternion(direction, -90);
        SuggestController suggestController = suggestLine.GetComponent<SuggestController>();
        // Example: minimum 5, scale 2 and a drag distance of 10 give 25, which a maximum of 20
        // cuts to 20; the same formula is used again on release.
        float length = Mathf.Min(maximumVelocity, minimumVelocity + mouseVector().magnitude * touchMagnitudeScale);
        // The preview gets the same direction the fired bullet will use, scaled by the speed, plus
        // gravity times the bullet's gravityScale.
        suggestController.UpdateLine(bullet.GetComponent<BulletController>().getVelocity(90) * length, Physics2D.gravity * bullet.GetComponent<Rigidbody2D>().gravityScale, length, suggestLength);
    }

    private void OnMouseUp()
    {
        if (actioning != null && !actioning.running)
        {
            return;
        }
        touching = false;
        if (bullet.gameObject.activeInHierarchy)
        {
            float length = Mathf.Min(maximumVelocity, minimumVelocity + mouseVector().magnitude * touchMagnitudeScale);
            bullet.GetComponent<BulletController>().go(length, bulletTag);
            // Counts shots for other code to read; it is hidden from the inspector.
            shooted++;
            bullet.gameObject.SetActive(false);
            StartCoroutine(reactiveBullet(bulletLoadTime));
        }
        suggestLine.gameObject.SetActive(false);
    }

    private IEnumerator reactiveBullet(float time)
    {
        yield return new WaitForSeconds(time);
        bullet.gameObject.SetActive(true);
        // If the pointer is still held when the reload ends, the preview comes back at once.
        if (touching)
        {
            suggestLine.gameObject.SetActive(true);
        }
    }

    private Vector2 mouseVector()
    {
        // Vector from the cannon to the pointer in world space, with z dropped by the conversion
        // to Vector2.
        return Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
    }

    public static Vector2 RadianToVector2(float radian)
    {
        return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
    }

    public static Vector2 DegreeToVector2(float degree)
    {
        return RadianToVector2(degree * Mathf.Deg2Rad);
    }

    /// <summary>
    /// Angle measured clockwise from +y in [0, 360): (1,0) gives 90 and (-1,0) gives 360 + (-90) =
    /// 270.
    /// </summary>
    public static float Angle(Vector2 p_vector2)
    {
        if (p_vector2.x < 0)
        {
            return 360 - (Mathf.Atan2(p_vector2.x, p_vector2.y) * Mathf.Rad2Deg * -1);
        }
        else
        {
            return Mathf.Atan2(p_vector2.x, p_vector2.y) * Mathf.Rad2Deg;
        }


    }

    /// <summary>
    /// contrain a value's offset from 'from' ~ 'offset' with basic cycle.
    /// </summary>
    /// <param name="param">not limit</param>
    /// <returns>value that in cycle</returns>
    public static float clamp(float param, float from, float to)
    {
        // Wraps param by whole periods into [smaller, to); clamp(370, 0, 360) gives 10 and
        // clamp(-30, 0, 360) gives 330.
        float smaller = Mathf.Min(from, to), bigger = Mathf.Max(from, to), difference = (bigger - smaller);
        while (param < smaller)
        {
            param += difference;
        }
        while (param >= to)
        {
            param -= difference;
        }
        return param;
    }
}
