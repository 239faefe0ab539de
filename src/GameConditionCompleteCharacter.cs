/*
 * Registers itself on Start with the scene's GameController, whose completion check reads these
 * three flags.
 */
using UnityEngine;

public class GameConditionCompleteCharacter : MonoBehaviour
{

    public bool isAvailableForGameComplete;
    public bool isSelfishAtGameComplete;
    public bool isGameCompleteCount = true;

    // Use this for initialization
    void Start()
    {
        FindObjectOfType<GameController>().conditionCompleteCharacter.Add(this);
    }
}
