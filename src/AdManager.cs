/*
 * Keeps one persistent ad component that starts Unity Ads and pays a caller-supplied reward
 * callback after each ad. It also counts how many ads were watched today and stores that count in
 * PlayerPrefs under "adsunity" as a date prefix and the count, joined by a colon. Awake restores
 * the stored count, or writes a zero count when nothing is stored or the stored date is not today.
 * ShowAd remembers the callback and shows an ad only if one is ready. AdCallbackhandler raises the
 * count, saves it, and passes a reward amount that drops once the count reaches 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Shared instance; set by the first Awake, or looked up in the scene by Instance if it is read
    /// before that.
    /// </summary>
    private static AdManager mInstance = null;
    private float timecallshowinter = 0;
    private int numbercalladsunity = 0;
    private string gameID = "YOUR_UNITY_ADS_GAME_ID";
    public static AdManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<AdManager>();
            }
            return mInstance;
        }
    }
    private GlobalFunction.IntEvent onSuccessEvent;
    // Use this for initialization
    void Awake()
    {
        //make this gameobject can be found by instance property.
        if (mInstance && mInstance != this)
        {
            // Any later copy destroys itself, so the object kept alive across scenes stays the
            // only one.
            Destroy(gameObject);
        }
        else
        {
            mInstance = this;
            Advertisement.Initialize(gameID, false);
            //Reward
            string saved = PlayerPrefs.GetString("adsunity", string.Empty);
            if(saved.Equals(string.Empty))
            {
                numbercalladsunity = 0;
                // Year, month and day are joined without zero padding, and the same format is
                // built in every place the key is written.
                string saveString = DateTime.Now.Year.ToString() + string.Empty + DateTime.Now.Month + string.Empty + DateTime.Now.Day + ":" + 0;
                PlayerPrefs.SetString("adsunity", saveString);
            }
            else
            {
                string today = DateTime.Now.Year.ToString() + string.Empty + DateTime.Now.Month.ToString() + string.Empty + DateTime.Now.Day;
                // The part before the colon is compared as text with today's string, and the part
                // after it is the count.
                string getDate = saved.Split(':')[0];
                
                if(today.Equals(getDate))
                {
                    // Same day, so the count carries on and the reward reduction still applies
                    // after a restart.
                    numbercalladsunity = int.Parse(saved.Split(':')[1]);
                }
                else
                {
                    //Clear user call ad
                    numbercalladsunity = 0;
                    string saveString = DateTime.Now.Year.ToString() + string.Empty + DateTime.Now.Month + string.Empty + DateTime.Now.Day + ":" + 0;
                    PlayerPrefs.SetString("adsunity", saveString);
                }
            }
            DontDestroyOnLoad(gameObject);
        }
    }

    public void ShowAd(GlobalFunction.IntEvent onSuccessEvent, string zone = "")
    {
        // The callback is stored before the ready check, so a later result from this ad reports to
        // the most recent caller.
        this.onSuccessEvent = onSuccessEvent;
        if (string.Equals(zone, string.Empty))
        {
            // A null zone makes Unity Ads use its default placement.
            zone = null;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        // When no ad is ready, nothing is shown and the callback is never invoked.
        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
        }
    }

    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Unity Ads Finished");
                //Save data
                numbercalladsunity++;
                string saveString = DateTime.Now.Year.ToString() + string.Empty + DateTime.Now.Month + string.Empty + DateTime.Now.Day + ":" + numbercalladsunity;
                PlayerPrefs.SetString("adsunity", saveString);
                // The fifth finished or skipped ad of the day brings the count to 5, so from then
                // on a finished ad pays 50 instead of 100.
                int total = 100;
                if (FindObjectOfType<AdManager>().numbercalladsunity >= 5)
                    total = 50;
                onSuccessEvent.Invoke(total);
                break;
            case ShowResult.Skipped:
                numbercalladsunity++;
                string saveString1 = DateTime.Now.Year.ToString() + string.Empty + DateTime.Now.Month + string.Empty + DateTime.Now.Day + ":" + numbercalladsunity;
                PlayerPrefs.SetString("adsunity", saveString1);
                int total1 = 50;
                if (FindObjectOfType<AdManager>().numbercalladsunity >= 5)
                    total1 = 10;
                onSuccessEvent.Invoke(total1);
                break;
            case ShowResult.Failed:
                // A failed ad leaves the count unchanged and invokes no callback.
                Debug.Log("I swear this has never happened to me before");
                break;
        }

    }

    IEnumerator WaitForAd()
    {
        float currentTimeScale = Time.timeScale;
        // Freezes game time while an ad plays; the yield returning null still resumes each frame,
        // so the wait loop runs while time is stopped.
        Time.timeScale = 0f;

        yield return null;

        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;
    }
}
