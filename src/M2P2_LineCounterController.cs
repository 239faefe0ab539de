/*
 * Keeps a recharging count of drawable lines in PlayerPrefs: the count under lineKey, defaulting
 * to the maximum lines, and a start time in whole seconds under timeKey. Every rechargeTime
 * seconds since that time earns one line, up to the maximum. The component shows the count and a
 * countdown, ticking it with a self-restarting one-second coroutine; at zero a 0.2-second polling
 * coroutine runs until checkForRecharge succeeds. The static methods can be called without an
 * instance, and instances refresh only when updateContent runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class M2P2_LineCounterController : MonoBehaviour
{

    public static int rechargeTime = 180;
    public static int lines = 15;
    public static string timeKey = "M2P2_rTime";
    public static string lineKey = "M2P2_Line";
    
    public UnityEvent onRecharged = new UnityEvent();
    [NonSerialized]
    public bool isLineable = true;
    private Text line;
    private Text time;
    
    
    private int timeCount ;
    private Coroutine updateTimeCoroutine;
    
    // Use this for initialization
    void Start () {
        line = transform.Find("AvailableLine").GetComponent<Text>();
        time = transform.Find("RechargeTime").GetComponent<Text>();
                
        updateContent();
        StartCoroutine(updateToRecharaged());
    }

    /// <summary>
    /// Remaining time is rechargeTime minus elapsed, floored at 0: 50 s elapsed shows (2:10). The
    /// running countdown is stopped first so only one chain ticks.
    /// </summary>
    public void updateContent(){
        int num = getAvailableLines();
        time.enabled = num < lines;
        line.text = num + "/" + lines;
        int offsetTimer = getRechargeTimeDistance();

        int seconds = Mathf.Max(0, rechargeTime - offsetTimer);

        timeCount = seconds;
        setTime(seconds);

        if (updateTimeCoroutine != null)
        {
            StopCoroutine(updateTimeCoroutine);
        }

        updateTimeCoroutine = StartCoroutine(updateTimeCountDown());
        updateStatus();
    }

    void updateStatus()
    {
        int num = getAvailableLines();
        isLineable = num > 0;
    }
    
    

    /// <summary>
    /// Each tick starts the next tick, which forms the countdown loop. At zero it hands over to
    /// recharge polling.
    /// </summary>
    IEnumerator updateTimeCountDown()
    {
        yield return new WaitForSeconds(1);
        if (timeCount > 0)
        {
            timeCount--;
            setTime(timeCount);
            
            updateTimeCoroutine = StartCoroutine(updateTimeCountDown());
        }
        else
        {
            StartCoroutine(updateToRecharaged());
        }
        updateStatus();
    }

    IEnumerator updateToRecharaged()
    {
        yield return new WaitForSeconds(0.2f);
        if (checkForRecharge())
        {
        }
        else
        {
            StartCoroutine(updateToRecharaged());
        }
    }

    void setTime(int seconds)
    {
        TimeSpan t = TimeSpan.FromSeconds(seconds);
        time.text = "(" + t.Minutes + ":" + ((t.Seconds < 10) ? "0" : string.Empty) + t.Seconds + ")";
        updateStatus();
    }

    public void shot()
    {
        minusAvailableLine();
        checkForRecharge();
        updateContent();
    }

    /// <summary>
    /// Returns true after a recharge or whenever a line is available; false only with no lines and
    /// no recharge due.
    /// </summary>
    bool checkForRecharge()
    {
        int num = getAvailableLines();
        if (num < lines && getRechargeTimeDistance() >= rechargeTime)
        {
            recharge();
            updateContent();
            onRecharged.Invoke();
            return true;
        }

        if (getAvailableLines() > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The timer is reset only when the count was at or above the maximum, so the recharge clock
    /// starts on leaving full and keeps running otherwise.
    /// </summary>
    public static void minusAvailableLine()
    {
        int num = getAvailableLines();
        PlayerPrefs.SetInt(lineKey, Mathf.Max(0, num - 1));
        if (num >= lines)
        {
            long currentTime = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
            PlayerPrefs.SetString(timeKey, currentTime.ToString());
        }

        PlayerPrefs.Save();
    }

    public void addLine(int number)
    {
        addAvailableLine(number);
    }

    public static void addAvailableLine(int number)
    {
        int num = getAvailableLines();
        PlayerPrefs.SetInt(lineKey, Mathf.Max(0, num + number));
        if (num >= lines && getRechargeTimeDistance() >= rechargeTime)
        {
            long currentTime = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
            PlayerPrefs.SetString(timeKey, currentTime.ToString());
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Integer division gives whole lines earned, and the remainder is kept by backdating the time:
    /// 400 s elapsed adds 2 lines and sets the start 40 s back.
    /// </summary>
    public static void recharge(){
        int time = getRechargeTimeDistance ();
        int lineNumber = Mathf.FloorToInt (time / rechargeTime);
        PlayerPrefs.SetInt (lineKey, Mathf.Min (lines, getAvailableLines () + lineNumber));
        long currentTime = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
        PlayerPrefs.SetString (timeKey, (currentTime - (time % rechargeTime)).ToString());
        PlayerPrefs.Save ();
    }

    public static int getRechargeTimeDistance(){
        long currentTime = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
        // With no stored time the default is now minus rechargeTime, so elapsed equals
        // rechargeTime and a recharge counts as due.
        long time = long.Parse (PlayerPrefs.GetString (timeKey, (currentTime - rechargeTime).ToString()));
        return (int)(currentTime - time);
    }

    public static int getAvailableLines(){
        return PlayerPrefs.GetInt (lineKey, lines);
    }
}
