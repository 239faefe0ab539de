/*
 * Keeps a turn count and a millisecond timestamp in PlayerPrefs, turning elapsed time into turns
 * at one per loadTime milliseconds, up to maximumTurns. Awake calls PlayerPrefs.DeleteAll, which
 * clears every stored key, including the line counter's. Update lets the arrow keys add or remove
 * one turn and Space log the elapsed time and count.
 */
using System;
using UnityEngine;

public class Map2P2_LineCalculate : MonoBehaviour
{
    private static int loadTime = 3000;
    private static int maximumTurns = 15;
    
    private static string turnKey = "Map2P2_Turn";
    private static string timeKey = "Map2P2_Time";
    
    private void Awake()
    {
        PlayerPrefs.DeleteAll();
    }

    // Update is called once per frame
    void Update () {
		if(Input.GetKeyDown(KeyCode.DownArrow))
        {
            addTurn(-1);
            Debug.Log((currentTime() - getLastTime()) + "_" +getNumberOfTurns());
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            addTurn(1);
            Debug.Log((currentTime() - getLastTime()) + "_" + getNumberOfTurns());
        }
        

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Debug.Log((currentTime()-getLastTime()) + "_" + getNumberOfTurns());
        }
    }

    

    private static int getNumberOfTurns(){
        return PlayerPrefs.GetInt(turnKey, maximumTurns);
    }

    /// <summary>
    /// With clamp set, an increase never goes above maximumTurns and a count already above it stays
    /// as it is. Current 14 plus 3 gives 15, and current 17 plus 1 stays 17. Decreases have no
    /// lower bound.
    /// </summary>
    private static void addTurn(int number, bool clamp = true){
        if (number != 0)
        {
            Debug.Log(number + "start addTurn" + getNumberOfTurns());
        }
        int currentTurn = getNumberOfTurns();
        int newValue = currentTurn + number;
        if (clamp && newValue > maximumTurns)
        {
            if (currentTurn >= maximumTurns)
            {
                newValue = currentTurn;
            }
            else
            {
                newValue = maximumTurns;
            }
        }
        PlayerPrefs.SetInt (turnKey, newValue);
        PlayerPrefs.Save();
        if (number != 0)
        {
            Debug.Log("end addTurn " + number + "_" + newValue + "_" + getNumberOfTurns());
        }
    }

    /// <summary>
    /// 7500 ms elapsed gives 2 turns and a 1500 ms remainder, so the last time becomes now minus
    /// 1500. When full it becomes now, and no progress builds up.
    /// </summary>
    private static void updateNumberOfTurns()
    {
        long time = currentTime()- getLastTime();
        Debug.Log(currentTime() + "_"+getLastTime() + "_|_" + time);
        int newRechargeNum = Mathf.FloorToInt((float)time / loadTime);
        long offsetTime = (time % loadTime);
        addTurn(newRechargeNum, true);
        if (getNumberOfTurns() >= maximumTurns)
        {
            setLastTime(0);
        }
        else
        {
            setLastTime(-offsetTime);
        }
    }

    private static long getLastTime()
    {
        // With no stored time the default is now, so elapsed time starts at 0.
        return long.Parse(PlayerPrefs.GetString(timeKey, currentTime().ToString()));
    }

    private static void setLastTime(long offset)
    {
        PlayerPrefs.SetString(timeKey, (currentTime() + offset).ToString());
        PlayerPrefs.Save();
    }

    private static long currentTime(){
        return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
    }
    
    
}
