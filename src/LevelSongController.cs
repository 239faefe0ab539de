/*
 * On Start, passes a set clip to the scene's RunnableObjectController, which loads it paused.
 */
using UnityEngine;

public class LevelSongController : MonoBehaviour
{

    public AudioClip clip;

    // Use this for initialization
    void Start()
    {
        if (clip != null)
        {
            FindObjectOfType<RunnableObjectController>().setAudio(clip);
        }
    }
}
