/*
 * Shows a magnifier while the pointer is held, if the "Magnify" PlayerPrefs entry enables it.
 * Child 1 is a camera object that follows the pointer and child 2 is the image that displays it;
 * both switch together. Presses inside the button rect are ignored, and LineManager also sets
 * onUsing while a line is drawn. Start registers this controller with the LineManager, and
 * setMagnify saves or deletes the setting.
 */
using UnityEngine;

public class MagnifyController : MonoBehaviour
{
    private Transform minicamera;
    private Transform image;

    public RectTransform button;
    public bool onUsing = false;

    private bool isEnable;

    private string magnifyPrefKey = "Magnify";

    void Awake()
    {
        // Read in Awake so the saved choice applies before the first Update.
        isEnable = isMagnifyEnable();
    }

    // Use this for initialization
    void Start()
    {
        minicamera = transform.GetChild(1);
        image = transform.GetChild(2);

        LineManager man = FindObjectOfType<LineManager>();
        if (man != null)
        {
            man.magnifyController = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While the magnifier is disabled nothing below runs, so onUsing set by LineManager has no
        // visible effect.
        if (!isEnable) return;

        if (Input.GetMouseButtonDown(0))
        {
            // The pointer is brought into the button's local space, where rect.Contains can test
            // it; a press on the button opens no view.
            Vector2 p = button.InverseTransformPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));

            if (button.rect.Contains(p)) return;

            onUsing = true;
            minicamera.gameObject.SetActive(true);
            image.gameObject.SetActive(true);
        }

        if (minicamera.gameObject.activeSelf && Input.GetMouseButton(0))
        {
            minicamera.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        if (Input.GetMouseButtonUp(0))
        {
            onUsing = false;
            minicamera.gameObject.SetActive(false);
            image.gameObject.SetActive(false);
        }

        // onUsing, set by a press above or by LineManager while drawing, decides whether the view shows.
        if (onUsing != minicamera.gameObject.activeSelf)
        {
            minicamera.gameObject.SetActive(onUsing);
            image.gameObject.SetActive(onUsing);
        }
    }

    public bool isMagnifyEnable()
    {
        return PlayerPrefs.GetInt(magnifyPrefKey, 0) == 1;
    }

    public void setMagnify(bool enable)
    {
        isEnable = enable;
        if (enable)
        {
            PlayerPrefs.SetInt(magnifyPrefKey, 1);
        }
        else
        {
            // Deleting the key makes isMagnifyEnable fall back to its default 0, which reads as
            // disabled.
            PlayerPrefs.DeleteKey(magnifyPrefKey);
        }
        PlayerPrefs.Save();

        if (!enable)
        {
            minicamera.gameObject.SetActive(false);
            image.gameObject.SetActive(false);
        }
    }
}
