/*
 * Registers itself on Start with the scene's GameController, whose game-over check reads these
 * three flags.
 */
using UnityEngine;

public class GameConditionOverCharacter : MonoBehaviour
{
    public bool isAvailableForGameOver;
    public bool isSelfishAtGameOver;
    public bool isGameOverCount;

    // Use this for initialization
    void Start()
    {
        FindObjectOfType<GameController>().conditionOverCharacter.Add(this);
    }
}
