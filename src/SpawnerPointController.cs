/*
 * Item picker panel. Start clones the template entry once for each GameItemList item and then
 * destroys the template. A caller passes a target to setGenTransform, which shows the panel.
 * clickedID receives the chosen entry's GameObject, attaches an UpdatePrefab with that item's
 * prefab name to the target, clears the target and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnerPointController : MonoBehaviour {

    private Transform genTransform;

	void Start () {
        // Child path 1, 0, 0 is the scroll content, and its first child is the template entry.
        var scroll = transform.GetChild(1).GetChild(0).GetChild(0);
        var item = scroll.GetChild(0).transform;
        for (int i = 0; i < GameItemList.items.Length; i++) {
            // Each clone gets its item before its own Start runs, so the entry fills itself in
            // from that item.
            var child = GameObject.Instantiate(item, scroll);
            var itemc = child.GetComponent<SPoint_ItemController>();
            itemc.item = GameItemList.items[i];
            itemc.invokeParameter = i;
        }
        // The template is destroyed only after the loop, because every clone is made from it.
        GameObject.Destroy(item.gameObject);
	}
	
    public void clickedID(GameObject obj) {
        //put obj to genTransform
        var itemc = obj.GetComponent<SPoint_ItemController>();
        // Without a pending target or a valid entry, the panel just closes.
        if (genTransform == null || itemc == null) {
            hideMe();
            return;
        }
        var target = genTransform;
        // The target is used once; a second click closes the panel without changing anything.
        genTransform = null;
        var update = target.gameObject.AddComponent<UpdatePrefab>();
        update.resizeByPrefab = false;
        update.prefabName = itemc.item.prefab;
        hideMe();
    }

    private void showMe() {
        gameObject.SetActive(true);
    }

    private void hideMe() {
        gameObject.SetActive(false);
    }

    //important must do, if not, box boxColider not scale
    private void OnRectTransformDimensionsChange() {
        // Copies child 0's rect size into its BoxCollider2D whenever the layout changes.
        var areaTransform = transform.GetChild(0).GetComponent<RectTransform>();
        var boxCollider = areaTransform.GetComponent<BoxCollider2D>();
        boxCollider.size = areaTransform.rect.size;
    }

    /// <summary>
    /// Showing the panel is tied to setting a target, so clickedID always has a target to act on.
    /// </summary>
    public void setGenTransform(Transform transform) {
        genTransform = transform;
        showMe();
    }
}
