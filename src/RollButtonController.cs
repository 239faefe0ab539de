/*
 * Toggles the "Content" child with the Animator bool "show". Opening activates it at once; closing
 * clears the bool and deactivates the child 1 s later. StopAllCoroutines cancels a pending hide
 * when the button is pressed again within that second.
 */
using UnityEngine;
using System.Collections;

public class RollButtonController : MonoBehaviour
{
    private bool show = false;
    private Transform content;
    private string showkey = "show";

    void Awake()
    {
        content = transform.FindChild("Content");
    }
    public void showSetting()
    {
        show = !show;
        StopAllCoroutines();
        if (show)
        {
            content.gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine(hideContent(1));
        }
        GetComponent<Animator>().SetBool(showkey, show);
    }

    IEnumerator hideContent(float time)
    {
        yield return new WaitForSeconds(time);
        content.gameObject.SetActive(false);
    }
}
