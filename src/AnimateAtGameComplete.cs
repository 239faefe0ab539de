/*
 * Holds a UnityEvent named animate; nothing in this class invokes it.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimateAtGameComplete : MonoBehaviour
{
    public UnityEvent animate = new UnityEvent();
}
