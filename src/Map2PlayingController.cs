/*
 * Drives one map 2 play attempt: tapping play spends a line through the line counter and starts
 * the runnable object, failure shows one of two animated failure panels, continue rewinds to the
 * latest point, and reset reloads the scene. Lines can also be bought with coins through an ask
 * panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Map2PlayingController : MonoBehaviour
{
    private RunnableObjectController runObject;
    private Map2P2Function mainControl;
    public Map2_LevelBreakController levelFailed;
    public Button tapToPlayButton;
    public Transform levelFailedFirstTime;
    public M2P2_LineCounterController lineCounter;
    
    private CoinController coinController;

    public AskPanelController buyTurnpanel;
    public Transform outOfTurn;

    private int turnCost = 50;
    private GoogleAnalyticsV3 googleanalytics;

    void Start() {
        
        googleanalytics = GameObject.FindObjectOfType<GoogleAnalyticsV3>();
        if (googleanalytics != null)
        {
            googleanalytics.LogScreen("playing map 2");
        }

        coinController = GameObject.Find("CoinManager").GetComponent<CoinController>();

        runObject = transform.Find("RunnableObject").GetComponent<RunnableObjectController>();
        mainControl = transform.parent.GetComponent<Map2P2Function>();
        tapToPlayButton.onClick.AddListener(PlayButton);

        levelFailed.onContinueButtonClick.AddListener(ContinueButton);
        levelFailed.onResetButtonClick.AddListener(ResetButton);
        levelFailed.gameObject.SetActive(false);

        runObject.onGameComplete.AddListener(gameComplete);
        runObject.onGameFailed.AddListener(gameFailed);
        
        tapToPlayButton.gameObject.SetActive(true);


    }

    /// <summary>
    /// Static, so it survives the scene reload in ResetButton; the next play after a reset neither
    /// needs nor spends a line.
    /// </summary>
    static bool lastClickisReset = false;
    public void unLastClickisReset(){
        Map2PlayingController.lastClickisReset = false;
    }
    void PlayButton()
    {
        if (M2P2_LineCounterController.getAvailableLines() > 0 ||lastClickisReset  )
        {
            tapToPlayButton.gameObject.SetActive(false);
            runObject.play();
            if (!lastClickisReset)
            {
                lineCounter.shot();
            }
        }
        else
        {
            // Without lines or a pending reset, the out-of-turn indicator shakes instead.
            iTween.ShakePosition(outOfTurn.gameObject, new Vector2(8, 8), 0.5f);
        }
        lastClickisReset = false;
        
        lineCounter.updateContent();
    }

    void ResetButton()
    {
        lastClickisReset = true;
        SceneSwitch.loadScene();
    }

    void ContinueButton()
    {
        levelFailed.gameObject.SetActive(false);
        runObject.resetToLatest();
        tapToPlayButton.gameObject.SetActive(true);
    }

    void gameComplete()
    {
        Map2P2Function.instance.gameComplete();
    }

    void gameFailed(){

        // A star count of 0 or less shows the first-time failure panel; otherwise it shows the
        // regular one. Both grow from scale 0 to 1 over 0.4 s.
        if (mainControl.star <= 0)
        {
            GlobalFunction.showIntersitialAds();
            levelFailedFirstTime.transform.localScale = new Vector2(0, 0);
            levelFailedFirstTime.gameObject.SetActive(true);
            iTween.ScaleTo(levelFailedFirstTime.gameObject,
                iTween.Hash("x", 1, "y", 1, "easeType", "easeOutExpo", "time", 0.4f));


        }
        else
        {
            GlobalFunction.showIntersitialAds();
            levelFailed.transform.localScale = new Vector2(0, 0);
            levelFailed.show();
            iTween.ScaleTo(levelFailed.gameObject,
                iTween.Hash("x", 1, "y", 1, "easeType", "easeOutExpo", "time", 0.4f));
        }
        
    }

    public void buyTurnClicked()
    {
        UnityEvent onEvent = new UnityEvent();
        onEvent.AddListener(addTurn);
        buyTurnpanel.showPanel(new AskPanelController.ButtonProperties[]{new AskPanelController.ButtonProperties("OK" , onEvent)});
    }

    /// <summary>
    /// The ask panel closes only when the purchase succeeds, so it stays open after a coin
    /// shortfall.
    /// </summary>
    void addTurn()
    {
        if (addAvailableLine(1))
        {
            buyTurnpanel.gameObject.SetActive(false);    
        }
        

    }

    public bool addAvailableLine(int number)
    {
        // 50 coins per line, e.g. 2 lines cost 100. On a shortfall nothing is spent and the coin
        // display shakes.
        int totalTurnCost = number * turnCost;
        if (GamePref.getCoin() >= totalTurnCost)
        {
            GamePref.addCoin(-totalTurnCost);
            coinController.updateUI(0 , 0.6f);
            M2P2_LineCounterController.addAvailableLine(number);
            lineCounter.updateContent();
            return true;
        }
        else
        {
            iTween.ShakePosition(coinController.gameObject, new Vector3(7, 7, 0), 0.5f);
            return false;
        }
    }
}
