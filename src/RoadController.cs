/*
 * Treats the child RectTransforms of a road as tiles. It registers itself with the scene's
 * RunnableObjectController and stores, in its own local space, bounds that cover itself and its
 * children. getRectTransform maps a world position to the tile containing it, checking the last
 * hit tile first.
 */
using UnityEngine;

public class RoadController : MonoBehaviour
{
    public RectTransform[] childs;
    private RectTransform lastRectTransform;
    
    [System.NonSerialized]
    public Vector2 boundMin;
    [System.NonSerialized]
    public Vector2 boundMax;

    [System.NonSerialized]
    public RectTransform rectTransform;

	// Use this for initialization
	void Start () {
	    rectTransform = GetComponent<RectTransform>();
        childs = new RectTransform[transform.childCount];
	    for (int i = 0; i < transform.childCount; i++)
	    {
	        childs[i] = transform.GetChild(i).GetComponent<RectTransform>();
	    }

	    GameObject.FindObjectOfType<RunnableObjectController>().setRoad(this);


        Vector2[] bound = calculateBound (GetComponent<RectTransform> ());
        boundMin = bound [0];
        boundMax = bound [1];
	}
	
	/// <summary>
	/// Offset of the pivot from the rect centre, e.g. pivot (0,1) gives (-0.5, 0.5).
	/// </summary>
	private Vector2 getPivotVector(RectTransform rectTransform)
	{
	    return rectTransform.pivot - new Vector2(0.5f, 0.5f);
	}

    /// <summary>
    /// Takes a world position and tests it in each tile's local space. A hit is cached for the next
    /// call; null when no tile contains it.
    /// </summary>
    public RectTransform getRectTransform(Vector2 position){
        if (lastRectTransform != null)
        {
            if (lastRectTransform.rect.Contains (lastRectTransform.InverseTransformPoint (position))) {
                return lastRectTransform;
            }
        }
	    
        foreach (var tile in childs)
	    {
	      if (tile.rect.Contains(tile.InverseTransformPoint(position)))
	       {
	         lastRectTransform = tile;
	         return tile;
	        }
	    }
	    return null;
    }

    /// <summary>
    /// Expands world-space min/max from the min and max rect corners of this object and of each
    /// RectTransform returned by UniGOFunc.getAllChildren, then converts both back to this object's
    /// local space.
    /// </summary>
    Vector2[] calculateBound(RectTransform rectTransform){
        GameObject[] children = UniGOFunc.getAllChildren(rectTransform.gameObject);
        Vector2 min = rectTransform.TransformPoint(rectTransform.rect.min);
        Vector2 max = rectTransform.TransformPoint(rectTransform.rect.max);
        foreach(GameObject child in children){
            RectTransform childTransform = child.GetComponent<RectTransform>();
            if(childTransform == null){
                continue;
            }
    Vector2 childMin = childTransform.TransformPoint(childTransform.rect.min);
            Vector2 childMax = childTransform.TransformPoint(childTransform.rect.max);

            if(childMin.x < min.x){
                min.x = childMin.x;
            }
            if(childMax.x > max.x){
                max.x = childMax.x;
            }
            if(childMin.y < min.y){
                min.y = childMin.y;
            }
            if(childMax.y > max.y){
                max.y = childMax.y;
            }
        }
        return new Vector2[]{rectTransform.InverseTransformPoint(min), rectTransform.InverseTransformPoint(max)};
    }

}
