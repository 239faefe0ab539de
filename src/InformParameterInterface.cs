using UnityEngine;

/// <summary>
/// One row of the result screen: a label, a value and an icon.
/// </summary>
public abstract class InformParameterInterface : MonoBehaviour {

    public abstract void setValue(int value);
    public abstract void setValue(string value);
    public abstract void setName(string name);
    /// <summary>
    /// doi icon chung. ko dung cho cac truong hop dac biet.
    /// </summary>
    /// <param name="icon">duong dan icon trong thu muc Resources</param>
    public abstract void setIcon(string icon);

}
