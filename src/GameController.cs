/*
 * Collects registered condition characters and reduces their flags to a GameAffectStatus, once for
 * level completion and once for game over. Characters add themselves in their own Start, so the
 * lists fill only after those Start calls run. Both checks return no on an empty list and apply
 * the same rule, each to its own list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{

    /// <summary>
    /// no means the condition is not met. count means it is met and at least one ready character
    /// has its count flag set. force means it is met but no ready character counts.
    /// </summary>
    public enum GameAffectStatus
    {
        no,
        force,
        count
    }

    /// <summary>
    /// Filled at runtime by GameConditionCompleteCharacter.Start. NonSerialized keeps it out of the
    /// Inspector and out of saved scene data.
    /// </summary>
    [System.NonSerialized]
    public List<GameConditionCompleteCharacter> conditionCompleteCharacter = new List<GameConditionCompleteCharacter>();

    [System.NonSerialized]
    public List<GameConditionOverCharacter> conditionOverCharacter = new List<GameConditionOverCharacter>();

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// A character is ready when isAvailableForGameComplete is set. The condition holds if at least
    /// one character is ready and either every character is ready or any ready one is selfish.
    /// Example: three characters, two ready, one of those selfish, none counting, gives force. With
    /// no selfish one it gives no, because allTrue was cleared by the third character.
    /// </summary>
    public GameAffectStatus isAvailableForGameComplete()
    {
        if (conditionCompleteCharacter.Count == 0)
        {
            return GameAffectStatus.no;
        }
        bool satisfyRequire = false;
        bool selfishRequire = false;
        bool allTrue = true;

        bool countTrue = false;

        foreach (GameConditionCompleteCharacter ci in conditionCompleteCharacter)
        {
            if (ci.isAvailableForGameComplete)
            {
                satisfyRequire = true;
                if (ci.isGameCompleteCount)
                {
                    countTrue = true;
                }
                if (ci.isSelfishAtGameComplete)
                {
                    selfishRequire = true;
                }
                continue;
            }
            else
            {
                allTrue = false;
            }
        }
        if (satisfyRequire)
        {
            if (selfishRequire || allTrue)
            {
                if (countTrue)
                {
                    return GameAffectStatus.count;
                }
                return GameAffectStatus.force;
            }
        }

        return GameAffectStatus.no;
    }

    /// <summary>
    /// Uses the same rule as isAvailableForGameComplete, applied to conditionOverCharacter and the
    /// game-over flags.
    /// </summary>
    public GameAffectStatus isAvailabeForGameOver()
    {
        if (conditionOverCharacter.Count == 0)
        {
            return GameAffectStatus.no;
        }
        bool satisfyRequire = false;
        bool selfishRequire = false;
        bool allTrue = true;

        bool countTrue = false;

        foreach (GameConditionOverCharacter ci in conditionOverCharacter)
        {
            if (ci.isAvailableForGameOver)
            {
                satisfyRequire = true;
                if (ci.isGameOverCount)
                {
                    countTrue = true;
                }
                if (ci.isSelfishAtGameOver)
                {
                    selfishRequire = true;
                }
                continue;
            }
            else
            {
                allTrue = false;
            }
        }
        if (satisfyRequire)
        {
            if (selfishRequire || allTrue)
            {
                if (countTrue)
                {
                    return GameAffectStatus.count;
                }
                return GameAffectStatus.force;
            }
        }

        return GameAffectStatus.no;
    }
}
