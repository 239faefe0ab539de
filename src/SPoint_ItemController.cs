/*
 * Fills one shop entry from its GameItem: the picture is loaded from Resources, the name is set,
 * and the price is shown with a dollar sign. A button click is turned into an OnClickUp invocation
 * that carries this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SPoint_ItemController : MonoBehaviour {

    /// <summary>
    /// Despite its name, this event passes a GameObject, not an int.
    /// </summary>
    [System.Serializable]
    public class IntEvent : UnityEvent<GameObject> { };

    public string[] arguments;
    /// <summary>
    /// Holds the entry's index into GameItemList.items, set by SpawnerPointController.
    /// </summary>
    public int invokeParameter;
    public IntEvent OnClickUp;
    public GameItemList.GameItem item;

    private void Start() {
        // Entries with no item keep their prefab content and get no click listener.
        if (item == null) return;
        var image = transform.GetChild(0).FindChild("Image").GetComponent<RawImage>();
        var name = transform.GetChild(0).FindChild("Name").GetComponent<Text>();
        var cost = transform.GetChild(0).FindChild("Cost").GetComponent<Text>();
        image.texture = Resources.Load(item.pic, typeof(Texture2D)) as Texture2D;
        name.text = item.name;
        cost.text = item.cost.ToString() + "$";

        var button = GetComponent<Button>();
        // The listener passes the entry itself, so the receiver can read item from its
        // SPoint_ItemController.
        button.onClick.AddListener(() =>
        {
            OnClickUp.Invoke(gameObject);
        });
    }
}
