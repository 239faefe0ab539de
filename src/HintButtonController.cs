/*
 * Shows the hint button and opens the level's hint when it is free, already bought, or bought now.
 * Start's coroutine enables the image at once. On levels below the map's preOpenLevel the hint
 * opens immediately; on other levels a "Locked" child shows until the hint is bought. A click
 * opens a bought hint, buys one for hintCost coins, or shakes the coin display when coins are
 * short. hint is not serialized; LevelHintController.Awake assigns it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HintButtonController : MonoBehaviour {
    public Transform canvas_2;
    [System.NonSerialized]
    public LevelHintController hint;
    public CoinController coinController;

    private Image image;
    public int hintCost = 100;

    void Awake()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(() => { buttonClick(); });
        image = GetComponent<Image>();
        image.enabled = false;
    }

    void Start()
    {
        StartCoroutine(showHintButton(0));
    }

    IEnumerator showHintButton(float time)
    {
        yield return new WaitForSeconds(time);
        image.enabled = true;
        // Both ids must be non-negative before mapsInformation is indexed; otherwise only the
        // image is shown.
        if (GameGlobalEnviroment.levelID >= 0 && GameGlobalEnviroment.mapID >= 0)
        {
            bool isLevelPreOpen = GameGlobalEnviroment.levelID < GameSceneList.mapsInformation[GameGlobalEnviroment.mapID].preOpenLevel;
            if (isLevelPreOpen) 
            {
                enableHint();
            }
            else
            {
                bool isOpen = GamePref.isHintOpened(GameGlobalEnviroment.mapID, GameGlobalEnviroment.levelID); 
                if (!isOpen) 
                {
                    transform.Find("Locked").gameObject.SetActive(true);
                }
            }
        }
    }

    public void buttonClick()
    {
        bool isOpen = GamePref.isHintOpened(GameGlobalEnviroment.mapID, GameGlobalEnviroment.levelID);
        if (isOpen)
        {
            enableHint();
        }
        else if(GamePref.getCoin()>hintCost)
        {
            // The balance must exceed hintCost strictly: with 100 coins and a cost of 100 the
            // purchase fails and the coin display shakes.
            GamePref.addCoin(-hintCost);
            GamePref.setHintOpened(GameGlobalEnviroment.mapID, GameGlobalEnviroment.levelID);
            coinController.addCoin(0, 0);
            enableHint();
            transform.Find("Locked").gameObject.SetActive(false);
        }
        else
        {
            iTween.ShakePosition(coinController.gameObject, new Vector2(5,5), 0.66f);
        }
    }

    private void enableHint()
    {
        // hint stays null when no LevelHintController has registered, and then the button remains
        // visible.
        if (hint == null) {
            return;
        }
        
        hint.canvas_2 = canvas_2;
        hint.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
