/*
 * Builds 2D line strokes from Unity LineRenderer positions and the physics shapes that follow
 * them. initLine creates a two-point local-space line with a circle collider at each end, addLine
 * appends points and keeps the texture tiling and end colliders in step, and addPolygonCollider
 * outlines the whole polyline with one polygon. The remaining helpers offset, reverse, widen and
 * join Line segments by perpendicular shifts and infinite-line intersection. Every method that
 * takes a Transform first reads its LineRenderer and, where it returns early, does nothing when
 * none is attached.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineProcess
{
    public static void initLine(Transform transform, Vector2 start, Vector2 end, Material material, float width)
    {
        LineRenderer lineRenderer = transform.GetComponent<LineRenderer>();
            
        // The two circle colliders are added only when the renderer is first created, so they are
        // in start/end order for addLine; a repeated call keeps the old colliders and their
        // offsets.
        if (lineRenderer == null)
        {
            lineRenderer = transform.gameObject.AddComponent<LineRenderer>();
            CircleCollider2D startCollider = transform.gameObject.AddComponent<CircleCollider2D> ();
            CircleCollider2D endCollider = transform.gameObject.AddComponent<CircleCollider2D> ();
            startCollider.radius = width/2;
            startCollider.offset = start;
            endCollider.radius = width / 2;
            endCollider.offset = end;
        }
        // Local space lets the positions share a coordinate system with the collider offsets,
        // which are also local.
        lineRenderer.useWorldSpace = false;
        lineRenderer.widthMultiplier = width;
        // Each line gets its own material copy, so the texture scale set in addLine changes only
        // this line.
        lineRenderer.material = Object.Instantiate(material);
        lineRenderer.numPositions = 2;
        lineRenderer.SetPosition(0, start);
        lineRenderer.SetPosition(1, end);
        lineRenderer.receiveShadows = false;
        lineRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        lineRenderer.numCapVertices = 3;
    }
    /// <summary>
    /// Appends points after the current positions and rescales the texture along the line, e.g.
    /// total length 10 with originLineLenght 2 gives a horizontal scale of 5. It relies on initLine
    /// having added the two circle colliders, index 0 at the start and 1 at the end.
    /// </summary>
    public static void addLine(Transform transform, Vector2[] points, float originLineLenght)
    {
        
        LineRenderer lineRenderer = transform.GetComponent<LineRenderer> ();
        if (lineRenderer == null) {
            return;
        }
        int count = lineRenderer.numPositions;
        lineRenderer.numPositions = lineRenderer.numPositions + points.Length;
        for (int i = 0; i < points.Length; i++) {
            lineRenderer.SetPosition (count + i, points [i]);
        }
        float lenght = lineLegth (transform);
        lineRenderer.material.mainTextureScale = new Vector2 (lenght/originLineLenght, 1);
        CircleCollider2D[] myColliders = transform.gameObject.GetComponents<CircleCollider2D>();
        myColliders[0].offset = lineRenderer.GetPosition(0);
        myColliders[1].offset = points[points.Length - 1];
    }

    /// <summary>
    /// Sums the 2D distances between consecutive positions, ignoring z; with fewer than two
    /// positions the loop does not run and the result is 0.
    /// </summary>
    public static float lineLegth(Transform transform){
        LineRenderer renderer = transform.GetComponent<LineRenderer>();
        if (renderer == null) {
            return 0;
        }
        float res = 0;
        for (int i = 0; i < renderer.numPositions - 1; i++) {
            res += Vector2.Distance (renderer.GetPosition (i), renderer.GetPosition (i + 1));
        }
        return res;
    }

    /// <summary>
    /// Reuses an existing PolygonCollider2D or adds one, then replaces path 0 with an outline of
    /// the widened polyline.
    /// </summary>
    public static void addPolygonCollider(Transform transform, PhysicsMaterial2D physic_material){
        LineRenderer lineRenderer = transform.GetComponent<LineRenderer>();
        if (lineRenderer == null)
        {
            return;
        }
        
        PolygonCollider2D collider = transform.gameObject.GetComponent<PolygonCollider2D>();
        if (collider == null)
        {
            collider = transform.gameObject.AddComponent<PolygonCollider2D>();    
        }
        Line[] lines = new Line[lineRenderer.numPositions - 1];
        Line[] lines1 = new Line[lineRenderer.numPositions - 1];
        Line[] lines2 = new Line[lineRenderer.numPositions - 1];
        for (int i = 1; i < lineRenderer.numPositions; i++)
        {
            lines[i-1] = new Line (lineRenderer.GetPosition(i-1), lineRenderer.GetPosition(i));
            lines1[i-1] = new Line(new Vector2(lines[i - 1].p1.x, lines[i - 1].p1.y), new Vector2(lines[i - 1].p2.x, lines[i - 1].p2.y));
            // Half the renderer width on each side, so the outline matches the drawn stroke width.
            Vector2 vuonggoc = vector_vuonggoc(lines1[i-1], lineRenderer.widthMultiplier / 2);
            lines1[i - 1].moveBy(new Vector2(-vuonggoc.x, -vuonggoc.y));
            lines2[i-1] = new Line(new Vector2(lines[i - 1].p1.x, lines[i - 1].p1.y), new Vector2(lines[i - 1].p2.x, lines[i - 1].p2.y));
            lines2[i - 1].moveBy(new Vector2(vuonggoc.x, vuonggoc.y));
        }
        Vector2[] points = new Vector2[lines1.Length * 4];
        // Walks one offset side forward from the front of the array and the other side backward
        // from the end, so the path goes out along one edge and returns along the other. For one
        // segment the path is lines1.p1, lines1.p2, lines2.p2, lines2.p1, a rectangle.
        for (int i = 0, j = 0; i < points.Length / 2; i+=2, j++)
        {
            points[i] = lines1[j].p1;
            points[i+1] = lines1[j].p2;
            points[points.Length - i - 1] = lines2[j].p1;
            points[points.Length - i - 2] = lines2[j].p2;
        }

        collider.SetPath(0, points);
        collider.sharedMaterial = physic_material;
    }

    /// <summary>
    /// Adds the first start point, one join point per adjacent pair and the last end point to
    /// pointlist. A join is the intersection of the two infinite lines if it lies in line1's
    /// bounding box; otherwise it starts from the midpoint of line1.p2 and line2.p1 and moves
    /// toward the intersection by at most maxOverSize. Example: midpoint (0,0), intersection
    /// (10,0), maxOverSize 2 gives t = 0.2 and the point (2,0).
    /// </summary>
    public static void line2point(List<Vector2> pointlist, Line[] lines, float maxOverSize){
        for (int i = 0; i < lines.Length; i++) {
            if (i == 0) {
                pointlist.Add (lines [i].p1);
            }
            if (i == lines.Length - 1) {
                pointlist.Add (lines [i].p2);
            }    
            if (i < lines.Length - 1) {
                Line line1 = lines [i];
                Line line2 = lines [i + 1];
                Vector2 point = LineIntersection (line1, line2);
                if (pointInRectangle (point, line1)) {
                    pointlist.Add (point);
                } else {
                    Vector2 lastPoint = new Vector2 (point.x, point.y);

                    Vector2 interpoint = Vector2.LerpUnclamped (line1.p2, line2.p1, 0.5f);
                    float distance = Vector2.Distance (interpoint, point);

                    if (distance > maxOverSize) {
                        lastPoint = Vector2.LerpUnclamped (interpoint, point, maxOverSize / distance );
                    }
                    pointlist.Add (lastPoint);
                }
            }
        }
    }

    /// <summary>
    /// Returns a new array in reverse order with each segment's endpoints swapped, so the polyline
    /// is traversed backwards.
    /// </summary>
    public static Line[] daoline(Line[] lines){
        Line[] lines1 = new Line[lines.Length];
        for (int i = 0; i < lines.Length; i++) {
             lines1[lines.Length - 1 - i] = new Line(new Vector2(lines [i].p2.x, lines [i].p2.y), new Vector2(lines [i].p1.x, lines [i].p1.y));
        }
        return lines1;
    }

    /// <summary>
    /// Rotates p1 - p2 by 90 degrees and clamps it. ClampMagnitude only shortens, so the result has
    /// the full length only when the segment is at least that long: p1 (0,0), p2 (4,0), length 0.5
    /// gives (0,-0.5).
    /// </summary>
    public static Vector2 vector_vuonggoc(Line line, float length){
        Vector2 vec = line.p1 - line.p2;
        return Vector2.ClampMagnitude (new Vector2 (-vec.y, vec.x),length);
    }

    /// <summary>
    /// Intersects the infinite lines, not the segments, by writing each as A x + B y = C and
    /// solving with Cramer's rule.
    /// </summary>
    static Vector2 LineIntersection(Line l1, Line l2)
    {
        Vector2 p1 = l1.p1, p2 = l1.p2, p3 = l2.p1, p4 = l2.p2;
        float A1 = p2.y - p1.y;
        float B1 = p1.x - p2.x;
        float C1 = A1 * p1.x + B1 * p1.y;
        //Line 2
        float A2 = p4.y - p3.y;
        float B2 = p3.x - p4.x;
        float C2 = A2 * p3.x + B2 * p3.y;

        float det = A1 * B2 - A2 * B1;
        // A zero determinant means parallel or coincident lines, and Vector2.zero is returned for
        // both.
        if (det == 0){
            //Lines are parallel
            return Vector2.zero;
        }
        else
        {
            float intersection_X = (B2 * C1 - B1 * C2) / det;
            float intersection_Y = (A1 * C2 - A2 * C1) / det;
            return new Vector2(intersection_X, intersection_Y);
        }
    }

    /// <summary>
    /// Tests the segment's axis-aligned bounding box, edges included, not the segment itself.
    /// </summary>
    static bool pointInRectangle(Vector2 point, Line line)
    {
        float X = point.x;
        float Y = point.y;
        float P1X = line.p1.x;
        float P1Y = line.p1.y;
        float P2X = line.p2.x;
        float P2Y = line.p2.y;

        if (beetween(X, P1X, P2X) && beetween(Y, P1Y, P2Y)){
            return true;
        }
        return false;
    }

    /// <summary>
    /// Inclusive range test that accepts a and b in either order.
    /// </summary>
    static bool beetween(float param, float a, float b){
        if (b <= param && param <= a || b >= param && param >= a) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns two copies of the line shifted to opposite sides by the clamped perpendicular from
    /// vector_vuonggoc.
    /// </summary>
    public static Line[] lineWiden(Line line, float distance){
        Vector2 vuonggoc = vector_vuonggoc (line, distance);
        Line l1 = new Line (new Vector2 (line.p1.x, line.p1.y), new Vector2 (line.p2.x, line.p2.y));
        Line l2 = new Line (new Vector2 (line.p1.x, line.p1.y), new Vector2 (line.p2.x, line.p2.y));
        l1.moveBy (new Vector2 (-vuonggoc.x, -vuonggoc.y));
        l2.moveBy (new Vector2 (vuonggoc.x, vuonggoc.y));
        Line[] lines = new Line[2];
        lines [0] = l1;
        lines [1] = l2;
        return lines;
    }
}
