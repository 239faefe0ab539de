// Stand-in for the Google Analytics plug-in: LogScreen only records the screen name.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {

    // Every screen name logged, oldest first (for the host and tests to read).
    public List<string> loggedScreens = new List<string>();

    public void LogScreen(string title) {
        Debug.Log("Analytics screen: " + title);
        loggedScreens.Add(title);
    }
}
