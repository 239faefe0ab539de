/*
 * Shows the child named MagnifyOn or MagnifyOff through UniGOFunc.showChilds to match the
 * magnifier state, at start and after each toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagnifyButton : MonoBehaviour {

    public MagnifyController magnify;

    private string onButton = "MagnifyOn";
    private string offButton = "MagnifyOff";

    // Use this for initialization
    void Start () {
        UniGOFunc.showChilds(transform, (magnify.isMagnifyEnable() ? onButton : offButton));
    }
	
    public void showMaginfy(bool show) {
        if (show) {
            magnify.setMagnify(true);
        } else {
            magnify.setMagnify(false);
        }
        // The child shown follows the requested state, not a re-read of isMagnifyEnable.
        UniGOFunc.showChilds(transform, (show ? onButton : offButton));
        magnify.setMagnify(show);
    }


}
