using UnityEngine;
using UnityEngine.UI;

// component toi thay doi cac thong so tai man hinh thong tin tra ve khi duoc hoan thanh hoac that bai
public class InformParameterController : InformParameterInterface {

    private Text label;
    private Text text;
    private RawImage icon;

    void Awake() {
        // Depends on child order: 0 is the value text, 1 the label, 2 the icon.
        label = transform.GetChild(1).GetComponent<Text>();
        text = transform.GetChild(0).GetComponent<Text>();
        icon = transform.GetChild(2).GetComponent<RawImage>();
    }

    public override void setValue(int value) {
        text.text = value.ToString();
    }

    public override void setValue(string value) {
        text.text = value;
    }

    public override void setName(string name) {
        label.text = name;
    }

    /// <summary>
    /// The path is relative to a Resources folder; a missing texture keeps the current icon and is
    /// only logged.
    /// </summary>
    public override void setIcon(string icon) {
        Texture2D texture = Resources.Load(icon, typeof(Texture2D)) as Texture2D;
        if(texture != null) {
            this.icon.texture = texture;
        }
        if (texture == null) {
            Debug.Log("Not found icon " + icon);
        }
    }

}
