/*
 * Turns pointer strokes into physical lines. While the button is held, Update creates a child
 * tagged "Line" and grows it through LineProcess with a LineRenderer and a polygon collider. Each
 * new point lies more than 3 units from the last and stops short of obstacles found by linecast.
 * Time is frozen from the first segment until release. On release, a line of at least
 * minimumLineLength gets a Rigidbody2D with mass scaled to its length and raises lineCount;
 * shorter or empty strokes are destroyed.
 */
using UnityEngine;
using System;

public class LineManager : MonoBehaviour
{
    public float angularDrag;
    public float linearDrag;
    public float lineSize = 2f;
    public float linemass = 5f;
    public float gravityScale = 1f;
    public string[] throughableTags;
    /// <summary>
    /// A stroke that starts on a collider of an object with one of these tags draws nothing and is
    /// destroyed on release.
    /// </summary>
    public string[] ignoreTouchTags;
    public PhysicsMaterial2D physic_material;
    public Material material;

    private float material_image_length = 100f;
    private float minimumLineLength = 50f;
    [HideInInspector]
    public MagnifyController magnifyController;

    [HideInInspector]
    public int lineCount = 0;
    private Vector3 lastpoint;
    private GameObject drawing;
    private bool lineInited = false;
    private bool startpointisIgnore = false;

    void Awake()
    {
        Texture mainTexture = material.mainTexture;
        if (mainTexture != null)
        {
            // This is one texture tile's length at the line's thickness: lineSize 2 with a
            // 64-high, 256-wide texture gives 2 / 64 × 256 = 8. Without a texture, the default 100
            // stays.
            material_image_length = lineSize / mainTexture.height * mainTexture.width;
        }
    }

    // Use this for initialization
    void Start()
    {
        magnifyController = FindObjectOfType<MagnifyController>();
        // Only z is kept, so new drawings, which start at this position, have their origin at x 0,
        // y 0.
        transform.position = new Vector3(0, 0, transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Vector3 mousePos = Input.mousePosition;
            Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
            Vector3 mousePos2 = cam.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, cam.nearClipPlane));
            mousePos = new Vector3(mousePos2.x, mousePos2.y, 0);

            if (drawing == null)
            {
                drawing = new GameObject();
                drawing.transform.position = transform.position;
                drawing.transform.SetParent(transform);
                drawing.name = "(Created)Line-" + UnityEngine.Random.Range(1000, 9999);
                // "Line" must exist as a tag in the project, otherwise assigning it throws.
                drawing.tag = "Line";
                lastpoint = mousePos;
                lineInited = false;

                GameObject[] ignoresObj = UniGOFunc.getAllGameObjectbyTags(ignoreTouchTags);
                startpointisIgnore = false;
                for (int i = 0; i < ignoresObj.Length; i++)
                {
                    foreach (Collider2D c2d in ignoresObj[i].GetComponents<Collider2D>())
                    {
                        if (c2d.OverlapPoint(lastpoint))
                        {
                            startpointisIgnore = true;
                        }
                    }
                }
            }

            float dis = Vector2.Distance(mousePos, lastpoint);
            // Moves of 3 units or less are ignored, and nothing is drawn at all if the stroke
            // started on an ignored object.
            if (dis > 3 && !startpointisIgnore)
            {
                bool isCollider = false;
                float lineDistance = -1;

                RaycastHit2D hit2d = linecast(lastpoint, mousePos, throughableTags);
                if (hit2d.collider!=null)
                {
                    isCollider = true;
                    lineDistance = hit2d.distance;

                }

                // Before the first segment exists, a blocker between start and pointer moves the
                // start, as long as the pointer is outside it. A cast back from the pointer finds
                // the blocker's near edge, and the start is placed 3 units from that edge toward
                // the pointer. With the edge 20 units away, t = 3 / 20 = 0.15.
                if ((!lineInited) & isCollider && !hit2d.collider.OverlapPoint(mousePos))
                {
                    RaycastHit2D hit2d2 = linecast(mousePos, lastpoint, throughableTags);
                    lastpoint = Vector2.Lerp(hit2d2.point,mousePos, 3 / hit2d2.distance);
                    isCollider = false;
                    lineDistance = -1;

                }

                // A segment is added only if nothing blocks it or the blocker is at least 5 units
                // away; a nearer blocker skips this frame.
                if (!isCollider || lineDistance >= 5)
                {
                    if (lineDistance >= 5)
                    {
                        // The point stops 3 units short of the hit: at a distance of 10, t = 7 /
                        // 10, so it lies 7 units along.
                        mousePos = Vector2.Lerp(lastpoint, hit2d.point, (lineDistance - 3) / lineDistance);
                    }

                    if (lineInited)
                    {
                        lastpoint = mousePos;
                    }

                    if (drawing.GetComponent<LineRenderer>() == null)
                    {
                        if (lastpoint != mousePos)
                        {
                            LineProcess.initLine(drawing.transform, lastpoint, mousePos, material, lineSize);
                                LineProcess.addPolygonCollider(drawing.transform, physic_material);
                            // Time stays frozen while the line is drawn, and is restored to 1 on
                            // release.
                            Time.timeScale = 0;
                            if (magnifyController != null)
                            {
                                magnifyController.onUsing = true;
                            }
                            lineInited = true;
                            lastpoint = mousePos;
                        }
                    }
                    else
                    {
                        // Each further point extends the line with tiles of material_image_length,
                        // and the polygon collider is rebuilt from the new shape.
                        LineProcess.addLine(drawing.transform, new Vector2[] { mousePos }, material_image_length);

                        LineProcess.addPolygonCollider(drawing.transform, physic_material);
                    }
                }
            }
        }

        if (Input.GetMouseButtonUp(0) && drawing != null)
        {
            if (drawing.GetComponent<LineRenderer>() == null || drawing.GetComponent<PolygonCollider2D>() == null)
            {
                Destroy(drawing);
            }
            else
            {
                if (drawing.GetComponent<Rigidbody2D>() == null)
                {
                    if (magnifyController != null)
                    {
                        magnifyController.onUsing = false;
                    }
                    float linelength = LineProcess.lineLegth(drawing.transform);
                    if (linelength >= minimumLineLength)
                    {
                        Rigidbody2D rigidbody = drawing.AddComponent<Rigidbody2D>();
                        rigidbody.gravityScale = gravityScale;
                        // Mass grows with length in tiles: a length of 200 with tile length 8 and
                        // linemass 5 gives 5 × 25 = 125.
                        rigidbody.mass = linemass * (linelength / material_image_length);
                        rigidbody.drag = linearDrag;
                        rigidbody.angularDrag = angularDrag;
                        rigidbody.sharedMaterial = physic_material;
                        lineCount++;
                    }
                    else
                    {
                        Destroy(drawing);
                    }
                }
            }
            // Time resumes, and the next press starts a new line.
            Time.timeScale = 1.0f;
            drawing = null;
        }
    }

    public void resetCurrentTouch()
    {
        // drawing is not set to null here; once Unity destroys the object, the drawing == null
        // tests in Update treat it as gone.
        if (drawing != null) {
            Destroy(drawing);
        }
    }

    /// <summary>
    /// Returns the nearest hit along the segment, skipping the line being drawn and any collider
    /// tagged in throughableTags. With no such hit, the result has a null collider; lineDistance -1
    /// marks that nothing has been kept yet.
    /// </summary>
    private RaycastHit2D linecast(Vector2 from, Vector2 to, string[] throughableTags)
    {
        RaycastHit2D[] hit2d = Physics2D.LinecastAll(from, to);
        float lineDistance = -1;
        RaycastHit2D closestHit = new RaycastHit2D();
        foreach (RaycastHit2D hit in hit2d)
        {
            if (hit.transform != drawing.transform && !UniversalFunc.isExist(hit.collider.transform.tag, throughableTags))
            {
                float tmpdist = hit.distance;
                if (lineDistance == -1 || lineDistance > tmpdist)
                {
                    lineDistance = tmpdist;
                    closestHit = hit;
                }
            }
        }
        return closestHit;
    }

    private bool compare(Vector3 vec1, Vector3 vec2)
    {
        return vec1.x == vec2.x && vec1.y == vec2.y && vec1.z == vec2.z;
    }
}
