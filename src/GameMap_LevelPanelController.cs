/*
 * Builds the level-select pages for the current map and decides from saved stars which levels are
 * playable. It sizes side spacers so a page can sit centred in the horizontal scroll view.
 * Playable buttons load their level; locked ones open the ask panel, where OK spends levelCost
 * coins to unlock the level and load it. startRequest blocks a second request until the panel's
 * Close button resets it, and the page holding the last-played level is re-centred whenever its
 * size changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameMap_LevelPanelController : MonoBehaviour {

    private ScrollRect scrollRect;
    private Transform lastPlayLevel;
    public int itemPerLayout = 10;
    private int requestPreopenID;
    private Boolean startRequest;
    	
    public int levelCost = 500;

    void Start () {
        scrollRect = GetComponent<ScrollRect>();

        var rectTransform = GetComponent<RectTransform>();
        var mapInformations = GameSceneList.mapsInformation;

        // The global map ID is clamped into range, and levelID is reset to -1.
        int mapID = Mathf.Max(0, Mathf.Min(GameGlobalEnviroment.mapID, mapInformations.Length - 1));
        GameGlobalEnviroment.mapID = mapID;
        GameGlobalEnviroment.levelID = -1;

        int lastPlayLevelID = GamePref.getMapPlayingLevel(mapID);
        /* Panel contains level. */
        var levelsPanel = transform.FindChild("Levels").GetComponent<RectTransform>();

        var levelLayout = levelsPanel.transform.FindChild("LevelLayout").GetComponent<RectTransform>();
        var levelPrefab = levelLayout.transform.GetChild(0).GetComponent<RectTransform>();
        // Detaching the prefab leaves the template layout empty, so cloned pages start with no
        // stray button.
        levelPrefab.SetParent(null);

        // Page width scales with the panel: a 1024-wide template and a 1600-wide panel give a
        // ratio of 0.8 and a 1280-wide page.
        float ratio = levelLayout.rect.width / 1280;
        float layoutWidth = ratio * rectTransform.rect.width;

        var levelButtons = generateChildOfChild(levelPrefab, levelLayout, levelsPanel, layoutWidth, mapInformations[mapID].numberOfLevel, itemPerLayout);
        bool open = true;
        int lastLevel = -1;
        for (int i = 0; i < levelButtons.Length; i++) {
            levelButtons[i].name = "Level " + (i + 1);
            int star = GamePref.getStarPerLevel(mapID, i);

            // A level locks when it is unplayed, the level before it is also unplayed, and it lies
            // past the first preOpenLevel levels; after that, open stays false. With preOpenLevel
            // 2 and stars 3, 1, -1, -1, indices 0 to 2 stay open (index 2 follows a played level)
            // and index 3 locks.
            if (open && star < 0 && lastLevel < 0 && i >= mapInformations[mapID].preOpenLevel)
                open = false;
            
            // A level past the lock still counts as open if its value is not -1, such as -2 after
            // an unlock.
            var isOpen = open || star != -1;
            
            levelButtons[i].GetComponent<GameMap_LevelButtonController>().setInform(i, star, isOpen);
            var button = levelButtons[i].transform.FindChild("Button").GetComponent<Button>();

            // All closures in a for loop share one loop variable, so each listener captures its
            // own copy.
            int newi = i;
            if(isOpen)
                button.onClick.AddListener(() => { openLevel(newi); });
            else
                button.onClick.AddListener(() => { requestPreopenLevel(newi); });

            lastLevel = star;
        }
        lastPlayLevel = levelButtons[lastPlayLevelID];

        Destroy(levelLayout.gameObject);
        Destroy(levelPrefab.gameObject);

        // Each side spacer takes half the leftover width, e.g. (1600 - 1280 - 2 × 20) / 2 = 140,
        // so a page fits centred between them.
        float bufferWidth = (rectTransform.rect.width - layoutWidth - 2 * scrollRect.content.GetComponent<HorizontalLayoutGroup>().spacing) / 2;
        var rightBuffer = levelsPanel.transform.FindChild("ClampRight").GetComponent<RectTransform>();
        var leftBuffer = levelsPanel.transform.FindChild("ClampLeft").GetComponent<RectTransform>();
        rightBuffer.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, bufferWidth);
        leftBuffer.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, bufferWidth);

        lastPlayLevel.gameObject.AddComponent<ContentDimensionChangeCallBack>().onChange.AddListener(()=>{levelPositionChange();});

        if(mapInformations[mapID].numberOfLevel <= itemPerLayout){
            var buttons = transform.Find("Button");
            buttons.Find("Left").gameObject.SetActive(false);
            buttons.Find("Right").gameObject.SetActive(false);
        }
    }

    private void requestPreopenLevel(int levelID){
        if(startRequest)
            return;
        // The flag stays set until cancelPreopenLevel runs from Close, so taps on other locked
        // levels are ignored meanwhile.
        startRequest = true;
        requestPreopenID = levelID;
        UnityEvent applyEvent = new UnityEvent();
        applyEvent.AddListener(()=>{applyPreopenLevel();});
		var panelController = UniGOFunc.getParent(transform, typeof(Canvas)).Find("AskPanel").GetComponent<AskPanelController>();
		// Removed before it is added, so the Close button holds this listener only once.
		Button close = panelController.transform.Find("Close").GetComponent<Button>();
		close.onClick.RemoveListener(cancelPreopenLevel);
		close.onClick.AddListener(cancelPreopenLevel);
		// closeOnClicked is false, so pressing OK leaves the panel open and a purchase without
		// enough coins can be retried or closed.
		panelController.showPanel(new AskPanelController.ButtonProperties[]{new AskPanelController.ButtonProperties("OK",applyEvent)}, false,new string[]{"Board/LevelName","Unlock the level "+(levelID+1)+" right now!"});

    }

    public void applyPreopenLevel() {
        var number = GamePref.getCoin();
        // With 620 coins, paying 500 leaves 120. With fewer coins nothing is saved, and the coin
        // displays shake by 5 units for 0.66 seconds.
        if (number >= levelCost) {
            GamePref.addCoin(-levelCost);
            GamePref.preopenLevel(GameGlobalEnviroment.mapID, requestPreopenID);
            openLevel(requestPreopenID);
        } else {
            var coinBoard = FindObjectOfType(typeof(CoinBoardController)) as CoinBoardController;
            if (coinBoard != null) {
                iTween.ShakePosition(coinBoard.gameObject, new Vector2(5, 5), 0.66F);
            }
            var coin = FindObjectOfType(typeof(CoinController)) as CoinController;
            if(coin != null){
                iTween.ShakePosition(coin.gameObject, new Vector2(5, 5), 0.66F);
            }
        }
    }

    private void cancelPreopenLevel(){
        startRequest = false;
    }

    private void levelPositionChange() {
        Vector2 mid1 = getMidPosition(scrollRect.transform.GetComponent<RectTransform>());
        Vector2 mid2 = getMidPosition(lastPlayLevel.parent.GetComponent<RectTransform>());

        // Shifting the content by the horizontal gap between the view's centre and the page's
        // centre brings the page holding the last-played level to the middle.
        scrollRect.content.Translate(new Vector3(mid1.x - mid2.x, 0, 0));
    }

    private Vector2 getMidPosition(RectTransform transform){
        return transform.TransformPoint((transform.rect.min + (transform.rect.max - transform.rect.min) / 2));
    }

    private RectTransform[] generateChildOfChild(RectTransform prefab, RectTransform layout, RectTransform parent, float layoutWidth, int length, int numberPerLayout) {
        var preLayoutIndex = layout.transform.GetSiblingIndex();
        var levelLayout = Instantiate(layout, parent) as RectTransform;
        // Each clone is appended and then moved back before the template. With ClampLeft,
        // LevelLayout, ClampRight, each new page goes to childCount - 3, so pages keep creation
        // order ahead of the template.
        levelLayout.transform.SetSiblingIndex(layout.transform.parent.childCount - preLayoutIndex - 2);
        levelLayout.name = "LevelLayout0";
        levelLayout.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, layoutWidth);
        RectTransform[] result = new RectTransform[length];
        for (int i = 0; i < length; i++) {
            result[i] = Instantiate(prefab, levelLayout) as RectTransform;
            result[i].name = "Level " + i;
            // A new page opens after every numberPerLayout-th item except the last, so 25 items at
            // 10 per page give pages of 10, 10 and 5 with no empty page.
            if (i % numberPerLayout == numberPerLayout - 1 && i != length - 1) {
                levelLayout = Instantiate(layout, parent);
                levelLayout.transform.SetSiblingIndex(layout.transform.parent.childCount - preLayoutIndex - 2);
                levelLayout.name = "LevelLayout " + ((i + 1) / numberPerLayout + 1);
                levelLayout.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, layoutWidth);
            }
            result[i].localScale = new Vector2 (1, 1);
        }
        return result;
    }

    public void openLevel(int levelID){
        SceneSwitch.loadScene(GameGlobalEnviroment.mapID, levelID);
    }
}
