/*
 * Failure panel for the no-star case; show replaces its LineCounter child with a fresh clone so
 * the count restarts from stored values, then activates the panel.
 */
using UnityEngine;

public class Map2_LevelBreakFirstTime : MonoBehaviour
{
    private M2P2_LineCounterController lineCounter;

    // Use this for initialization
    void Start () {
        lineCounter = transform.Find("LineCounter").GetComponent<M2P2_LineCounterController>();
    }

    public void show()
    {
        M2P2_LineCounterController newLineCounter = Instantiate(lineCounter.transform, transform).GetComponent<M2P2_LineCounterController>();
        Destroy(lineCounter.gameObject);
        lineCounter = newLineCounter;

        gameObject.SetActive(true);
    }
}
