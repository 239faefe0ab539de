/*
 * Runs the failure panel: it finds its Reset and Continue buttons and LineCounter child by path in
 * Awake and re-raises the clicks as UnityEvents for Map2PlayingController. Each updateUI call
 * hides the Buy child. show replaces the line counter with a fresh copy, so the counter restarts
 * with current stored values. Lines bought here cost 100 coins each.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Map2_LevelBreakController : MonoBehaviour
{
    private Button resetButton;
    private Button continueButton;
    private M2P2_LineCounterController lineCounter;
    public CoinController coinController;
    private Transform buy;

    private int turnCost = 100;
    public UnityEvent onResetButtonClick = new UnityEvent();
    public UnityEvent onContinueButtonClick = new UnityEvent();
    // Use this for initialization
    
    private void Awake()
    {
        resetButton = transform.Find("Board/Reset").GetComponent<Button>();
        continueButton = transform.Find("Board/Continue").GetComponent<Button>();
        lineCounter = transform.Find("LineCounter").GetComponent<M2P2_LineCounterController>();

        resetButton.onClick.AddListener(resetButtonClick);
        continueButton.onClick.AddListener(continueButtonClick);
        buy = continueButton.transform.Find("Buy");
    }

    void Start () {
        updateUI();
    }
    
    public void updateUI()
    {
        buy.gameObject.SetActive(false);
    }

    public void resetButtonClick()
    {
        onResetButtonClick.Invoke();
    }

    public void continueButtonClick()
    {
        onContinueButtonClick.Invoke();
        updateUI();
    }

    public void show()
    {
        gameObject.SetActive(true);
        updateUI();

        // The clone is a new component, so its Start runs again, reading the texts and starting
        // its coroutines from the current PlayerPrefs values; the old one is destroyed.
        M2P2_LineCounterController newLineCounter = Instantiate(lineCounter.transform, transform).GetComponent<M2P2_LineCounterController>();
        Destroy(lineCounter.gameObject);
        lineCounter = newLineCounter;
    }

    public bool addAvailableLine(int number)
    {
        int totalTurnCost = number * turnCost;
        if (GamePref.getCoin() >= totalTurnCost)
        {
            GamePref.addCoin(-totalTurnCost);
            coinController.addCoin(-totalTurnCost, 0f);
            M2P2_LineCounterController.addAvailableLine(number);
            lineCounter.updateContent();
            updateUI();
            return true;
        }
        else
        {
            iTween.ShakePosition(coinController.gameObject, new Vector3(7, 7, 0), 0.5f);
            return false;
        }
    }
}
