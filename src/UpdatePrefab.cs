using UnityEngine;

/// <summary>
/// On Start swaps the object's children for one instance of the Resources prefab prefabName, then
/// removes itself. With resizeByPrefab the object takes the prefab's size; otherwise the instance is
/// fitted to the object's size. Either way the instance is centred on the object's rect.
/// </summary>
public class UpdatePrefab : MonoBehaviour {

    public string prefabName;
    public bool resizeByPrefab = true;

    void Start() {
        GameObject prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
        if (prefab == null) {
            // The old children are kept when there is nothing to replace them with.
            Debug.LogWarning("UpdatePrefab: prefab not found " + prefabName);
            Destroy(this);
            return;
        }

        // Hidden at once, since Destroy only takes effect at the end of the frame.
        foreach (Transform child in transform) {
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }

        GameObject instance = Instantiate(prefab, transform);

        RectTransform own = GetComponent<RectTransform>();
        RectTransform inst = instance.GetComponent<RectTransform>();
        if (own != null && inst != null) {
            if (resizeByPrefab) {
                own.sizeDelta = prefab.GetComponent<RectTransform>().sizeDelta;
            } else {
                inst.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, own.rect.width);
                inst.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, own.rect.height);
            }
            Vector2 offset = Vector2.Scale(inst.localScale, inst.rect.center);
            inst.localPosition = new Vector3(own.rect.center.x - offset.x, own.rect.center.y - offset.y, inst.localPosition.z);
        }

        Destroy(this);
    }
}
