/*
 * Runs the level's looping tutorial hint. Awake hides the object and registers it with the
 * HintButtonController, so Start runs only after the button activates it and sets canvas_2. Start
 * moves the object under the Canvas from UniGOFunc.getParent and collects the hint steps from its
 * children. Any step carrying an EdgeCollider2D is swapped for a HintLineRenderer prefab copy
 * holding the same points, and a HintHand prefab is spawned under canvas_2. NextTouch then plays
 * the steps in order through LevelHintHandController. It waits 3 s between steps and 5 s after the
 * last before starting over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelHintController : MonoBehaviour
{
    [System.NonSerialized]
    public Transform canvas_2;
    private Transform[] childs;

    private Transform handPrefab;
    private Transform hand;
    private Transform lineRendererPrefab;
    private LevelHintHandController handController;

    private int currentID;

    private float moveOutTouchSpeed = 300;
    private float moveInTouchSpeed = 200;

    private float actionDelayTime = 3.0f;
    private float sessionDelayTime = 5.0f;
    void Awake()
    {
        gameObject.SetActive(false);
        // FindObjectOfType returns null when no active HintButtonController exists, and this line
        // then throws.
        FindObjectOfType<HintButtonController>().hint = this;
    }


    // Use this for initialization
    void Start()
    {
        transform.SetParent(UniGOFunc.getParent(transform, typeof(Canvas)));
        // As the last sibling, the hint draws above the other UI under that Canvas.
        transform.SetAsLastSibling();

        handPrefab = Resources.Load("HintHand", typeof(Transform)) as Transform;
        lineRendererPrefab = Resources.Load("HintLineRenderer", typeof(Transform)) as Transform;

        List<Transform> hintChildren = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            // Matching ignores case and keeps sibling order: "DragLine", "HandTap" or "OkButton"
            // become steps, while a child named "Arrow" does not.
            if (transform.GetChild(i).name.ToLower().Contains("line") 
                || transform.GetChild(i).name.ToLower().Contains("hand")
                || transform.GetChild(i).name.ToLower().Contains("button"))
            {
                hintChildren.Add(transform.GetChild(i));
            }
        }
        childs = hintChildren.ToArray();

        for (int i = 0; i < childs.Length; i++)
        {
            EdgeCollider2D edge_collider = childs[i].GetComponent<EdgeCollider2D>();
            if (edge_collider != null)
            {
                Transform hintLine = Instantiate(lineRendererPrefab, transform);
                hintLine.GetComponent<RectTransform>().anchorMax = childs[i].GetComponent<RectTransform>().anchorMax;
                hintLine.GetComponent<RectTransform>().anchorMin = childs[i].GetComponent<RectTransform>().anchorMin;
                hintLine.GetComponent<RectTransform>().pivot = childs[i].GetComponent<RectTransform>().pivot;
                // The copy takes the step's x and y and sits 20 units in front of the hint object
                // on z.
                hintLine.position = new Vector3(childs[i].position.x, childs[i].position.y, transform.position.z - 20);
                LineRenderer lineRenderer = hintLine.GetComponent<LineRenderer>();
                // Taking the step's sibling index keeps the drawing order of the child it
                // replaces.
                hintLine.SetSiblingIndex(childs[i].GetSiblingIndex());

                lineRenderer.numPositions = edge_collider.pointCount;
                for (int j = 0; j < lineRenderer.numPositions; j++)
                {
                    lineRenderer.SetPosition(j, edge_collider.points[j]);
                }

                // The collider sits on the step itself, so this removes the original child; the
                // array slot then points at the line copy.
                Destroy(edge_collider.gameObject);
                childs[i] = hintLine;
                hintLine.localScale = new Vector3(1, 1, 1);
            }
        }

        // canvas_2 must already be set by HintButtonController; as first sibling, the hand draws
        // behind canvas_2's other children.
        hand = Instantiate(handPrefab, new Vector3(0,0,canvas_2.position.z), handPrefab.rotation, canvas_2);
        hand.SetSiblingIndex(0);
        handController = hand.GetComponent<LevelHintHandController>();

        StartCoroutine(NextTouch(0));
    }

    IEnumerator NextTouch(float time)
    {
        yield return new WaitForSeconds(time);
        LineRenderer lineRenderer = childs[currentID].GetComponent<LineRenderer>();
        // A step with a LineRenderer becomes a drag along its world-space points; any other step
        // is a tap at its position. The returned duration is how long the hand stays busy.
        float duration = handController.startHint(lineRenderer == null? new Vector2[] { childs[currentID].position } : getPoints(lineRenderer));
        currentID++;

        float delay = actionDelayTime;
        // Example with three steps: after the third, currentID wraps from 3 to 0, and the next
        // call waits duration plus 5 s instead of 3 s.
        if (currentID >= childs.Length)
        {
            currentID = 0;
            delay = sessionDelayTime;
        }

        StartCoroutine(NextTouch(duration + delay));
    }

    private Vector2[] getPoints(LineRenderer lineRenderer)
    {
        Vector2[] points = new Vector2[lineRenderer.numPositions];
        for (int i = 0; i < points.Length; i++)
        {
            // Positions are stored in the line's local space, so each one is converted through its
            // transform to world space.
            points[i] = lineRenderer.transform.TransformPoint(lineRenderer.GetPosition(i));
        }
        return points;
    }
}
