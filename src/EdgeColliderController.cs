/*
 * Whenever the RectTransform's size changes, sets the first two BoxCollider2D components on this
 * object to its height, keeping their widths. With fewer than two colliders nothing changes.
 */
using UnityEngine;

public class EdgeColliderController : MonoBehaviour {

    private RectTransform rectransform;

    void OnRectTransformDimensionsChange() {
        if (rectransform == null) {
            rectransform = transform.GetComponent<RectTransform>();
        }
        BoxCollider2D[] zone = GetComponents<BoxCollider2D>();
        if (zone.Length < 2) {
            return;
        }
        zone[0].size = new Vector2(zone[0].size.x,rectransform.rect.height);
        zone[1].size = new Vector2(zone[1].size.x, rectransform.rect.height);
    }
}
