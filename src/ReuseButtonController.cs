/*
 * Switches the reuse button's animation between "reuseable" and "reuse" as SpawnerPane reports
 * whether the dragged item is over the button.
 */
using UnityEngine;

public class ReuseButtonController : MonoBehaviour {

    private Animator anim;
    private bool inReuse;

    private void Start() {
        anim = GetComponent<Animator>();
    }

    private void Update() {

    }

    public void updateState(bool value) {
        // Repeated calls with an unchanged state return early and do not restart the animation.
        if (inReuse == value) return;
        inReuse = value;
        if (inReuse) {
            anim.Play("reuseable");
        } else {
            anim.Play("reuse");
        }
    }
}
