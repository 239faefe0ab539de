/*
 * Works the same toggle as RollButtonController, except that Content starts at scale zero. Opening
 * activates it and sets "show"; closing hides it 1 s later unless it is reopened first.
 */
using UnityEngine;
using System.Collections;

public class SettingButtonController : MonoBehaviour
{
    private bool show = false;
    private Transform content;
    private string showkey = "show";

    void Awake()
    {
        content = transform.FindChild("Content");
        // The Vector2 converts to a Vector3 with z 0, so all three scale axes start at zero.
        content.localScale = new Vector2(0, 0);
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
