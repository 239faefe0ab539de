/*
 * Implements a slingshot. While the pointer drags, the ball follows it, the rubber line is redrawn
 * between two anchors and the ball, and a trajectory preview is updated. On release, a clone of
 * the bullet is launched with a velocity pointing back toward the anchors, and the bullet then
 * reloads after bulletLoadTime. Start caches children by index, so the hierarchy order is
 * required: anchor, anchor, line, ball, with bullet and suggest line as the ball's first two
 * children. Each handler returns early when an ActionTransform is present but not running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RubberController : MonoBehaviour {

    public float suggestLength;
    public float bulletLoadTime;
    public float maxLineLength;
    public float touchScale;

    public float maxForce;
    public float velocityScaleRatio;

    private Transform static1;
    private Transform static2;
    private Transform ball;
    private Transform line;
    private Transform bullet;
    private Transform suggestline;

    private ConstantForce2D ballforce;
    private Rigidbody2D ballrigidbody;

    /// <summary>
    /// Seconds left during which Update keeps redrawing the rubber. It starts at 2 and each release
    /// adds 2, so the line keeps tracking the ball as it moves back.
    /// </summary>
    private float updateLine = 2;
    private ActionTransform actioning;

    private bool touching = false;

    private void Start() {
        static1 = transform.GetChild(0);
        static2 = transform.GetChild(1);
        line = transform.GetChild(2);
        ball = transform.GetChild(3);
        bullet = ball.GetChild(0);
        suggestline = ball.GetChild(1);
        line.GetComponent<Rubber_LineController>().UpdateLine(static1, static2, ball);
        ballforce = ball.GetComponent<ConstantForce2D>();
        ballrigidbody = ball.GetComponent<Rigidbody2D>();
        actioning = GetComponent<ActionTransform>();
    }

    private void Update() {
        // With no ActionTransform the slingshot is always active; with one, it reacts only while
        // running is true.
        if (actioning != null && actioning.running == false) return;
        if (updateLine > 0) {
            line.GetComponent<Rubber_LineController>().UpdateLine(static1, static2, ball);
            updateLine -= Time.deltaTime;
        }
    }

    private void OnMouseDown() {
        if (actioning != null && actioning.running == false) return;
        if (touching) return;
        touching = true;
        // The trajectory preview appears only if a bullet is currently loaded.
        suggestline.gameObject.SetActive(bullet.gameObject.activeInHierarchy);
    }

    private void OnMouseDrag() {
        if (actioning != null && actioning.running == false) return;
        var mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // touchScale lerps from this object's position toward the pointer, so 0.5 moves the ball
        // halfway and 1 follows the pointer exactly.
        mousePosition = Vector3.Lerp(transform.position, mousePosition, touchScale);
        ball.position = mousePosition;
        // The launch velocity is the sum of the vectors from the ball to each anchor. For example,
        // anchors at (-1,0) and (1,0) with the ball at (0,-2) give (-1,2)+(1,2)=(0,4), which is
        // then scaled and capped at maxForce.
        Vector2 lossVelocity = (static1.position - mousePosition) + (static2.position - mousePosition);
        lossVelocity *= velocityScaleRatio;
        if (lossVelocity.magnitude > maxForce) {
            lossVelocity = Vector2.ClampMagnitude(lossVelocity, maxForce);
        }
        // The capped speed is passed on, and SuggestController divides suggestLength by it to
        // choose the preview duration.
        var distance = lossVelocity.magnitude;
        suggestline.GetComponent<SuggestController>().UpdateLine(lossVelocity, Physics2D.gravity * bullet.GetComponent<Rigidbody2D>().gravityScale, distance, suggestLength);
        line.GetComponent<Rubber_LineController>().UpdateLine(static1, static2, ball);
    }

    private void OnMouseUp() {
        if (actioning != null && actioning.running == false) return;
        if (touching == false) return;
        var mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition = Vector3.Lerp(transform.position, mousePosition, touchScale);
        touching = false;
        // Keeps the rubber redrawing for two more seconds while the ball springs back.
        updateLine += 2;
        ballforce.force = Vector2.zero;
        // Nothing fires while the bullet is reloading.
        if (bullet.gameObject.activeInHierarchy) {
            bullet.gameObject.SetActive(false);
            // The template bullet stays hidden until the coroutine reactivates it, so releases
            // during that wait fire nothing.
            StartCoroutine(reactiveBullet(bulletLoadTime));
            Vector2 lossVelocity = static1.position - mousePosition + (static2.position - mousePosition);
            lossVelocity *= velocityScaleRatio;
            if (lossVelocity.magnitude > maxForce) {
                lossVelocity = Vector2.ClampMagnitude(lossVelocity, maxForce);
            }
            bulletGo(mousePosition, lossVelocity);
        }
        suggestline.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reloads after the wait; if the user is still holding, the preview is shown again.
    /// </summary>
    private IEnumerator reactiveBullet(float time) {
        yield return new WaitForSeconds(time);
        bullet.gameObject.SetActive(true);
        if (touching) {
            suggestline.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The template is inactive at this point, so the clone starts inactive too and is activated
    /// explicitly. Parenting the clone to this object's parent keeps it from moving with the
    /// slingshot, and Rigidbody2D simulation is turned on before the velocity is set.
    /// </summary>
    private void bulletGo(Vector2 position, Vector2 velocity) {
        var newBullet = GameObject.Instantiate(bullet, position, bullet.rotation);
        newBullet.transform.localScale = bullet.lossyScale;
        newBullet.SetParent(transform.parent);
        newBullet.gameObject.SetActive(true);
        newBullet.GetComponent<Rigidbody2D>().simulated = true;
        newBullet.GetComponent<Rigidbody2D>().velocity = velocity;
    }
}
