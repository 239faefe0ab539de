/*
 * Copies the EdgeCollider2D points into the LineRenderer on the same object. It then moves the
 * object named "dot2d" along those points, converted by FuncMoveAction.transformPoint relative to
 * this transform.
 */
using UnityEngine;

public class EdgeCollider2DtoLineRenderer : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        EdgeCollider2D edge_collider = GetComponent<EdgeCollider2D>();
        LineRenderer lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.numPositions = edge_collider.pointCount;
        for (int i = 0; i < lineRenderer.numPositions; i++)
        {
            lineRenderer.SetPosition(i, edge_collider.points[i]);
        }

        RectTransform dot2d = GameObject.Find("dot2d").GetComponent<RectTransform>();

        FuncMoveAction.moveToPoints(dot2d, FuncMoveAction.transformPoint(transform, edge_collider.points), 5, 0);
    }
}
