/*
 * Loads the real menu scenes (main menu and level select) and checks map locks, map and level
 * purchases, the level grid, the carousel, the daily bonus and the coin display. Each test starts
 * from Scenes.setUp, seeds GamePref or PlayerPrefs, loads a scene with load or EngineHost, and
 * then presses buttons by invoking onClick or calling controller methods directly. Helpers find
 * objects by their hierarchy names, so the tests depend on those names.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests {

    static T find<T>() where T : Object {
        return Object.FindObjectOfType<T>();
    }

    static string scene() {
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// The map id is set before the scene loads, so scripts that read it on start see it. The two
    /// frames let those scripts run before the test asserts.
    /// </summary>
    static void load(string name, int mapID = 0) {
        GameGlobalEnviroment.mapID = mapID;
        EngineHost.loadScene(name);
        EngineHost.frames(2);
    }

    /// <summary>
    /// A map counts as locked while its Lock child is active.
    /// </summary>
    static bool locked(string map) {
        return GameObject.Find(map).transform.Find("Lock").gameObject.activeSelf;
    }

    static void click(string name) {
        // Invokes onClick directly, with no pointer events, then waits one frame.
        GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
        EngineHost.frame();
    }

    static Transform level(int number) {
        return GameObject.Find("Level " + number).transform;
    }

    static Sprite sprite(int number, string child) {
        return level(number).Find(child).GetComponent<Image>().sprite;
    }

    static void setCoin(int coins) {
        // Changes the balance by the difference, so a balance of 50 set to 499 adds 449. The coin
        // total goes through addCoin like any other change.
        GamePref.addCoin(coins - GamePref.getCoin());
    }

    static bool shaking(Component c) {
        // An iTween component on the coin board is how the tests recognise the shake shown when a
        // purchase fails.
        return c.GetComponent<iTween>() != null;
    }

    [Fact]
    public void mapListLocksUntilLevelAndStarsOrBought() {
        Scenes.setUp();
        // Six levels with 3 stars plus level 9 with 1 star, and levels opened up to 20, still
        // leave map 2 locked. Clicking it shows the unlock panel with its buy buttons and the
        // scene does not change.
        for (int i = 0; i < 6; i++) {
            GamePref.addStar(0, i, 3);
        }
        GamePref.addStar(0, 9, 1);
        GamePref.preopenLevel(0, 20);
        load(SceneSwitch.MAIN_SCENE);
        Transform unlock = find<MapsPanelController>().transform.parent.Find("UnlockPanel");
        Assert.False(locked("Map 1"));
        Assert.True(locked("Map 2"));
        click("Map 2");
        Assert.True(unlock.gameObject.activeSelf);
        Assert.NotNull(unlock.Find("Board/Content/Buttons"));
        Assert.Equal(SceneSwitch.MAIN_SCENE, scene());

        // A second addStar on level 9 is what the test expects to unlock map 2. After it, clicking
        // map 2 opens level select with map id 1.
        GamePref.addStar(0, 9, 1);
        load(SceneSwitch.MAIN_SCENE);
        Assert.False(locked("Map 2"));
        click("Map 2");
        EngineHost.frame();
        Assert.Equal(Scenes.levelSelect, scene());
        Assert.Equal(1, GameGlobalEnviroment.mapID);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void boughtMapOpensWithoutItsLevelAndItsBuyButtonsGo() {
        Scenes.setUp();
        GamePref.preopenLevel(0, 9);
        // Buying map 2 outright opens it even though map 1 is only opened up to level 9. Its buy
        // buttons are no longer in the unlock panel.
        GamePref.setMapPreOpen(1);
        load(SceneSwitch.MAIN_SCENE);
        Assert.False(locked("Map 2"));
        Assert.Null(find<MapsPanelController>().transform.parent.Find("UnlockPanel/Board/Content/Buttons"));
        click("Map 2");
        EngineHost.frame();
        Assert.Equal(Scenes.levelSelect, scene());
    }

    [Fact]
    public void buyingMapTakesCoinsOrShakesTheBoard() {
        Scenes.setUp();
        load(SceneSwitch.MAIN_SCENE);
        setCoin(499);
        MapsPanelController maps = find<MapsPanelController>();
        // The argument names map 1 with a price. The trace 700 to 200 shows 500 is taken. At 499
        // nothing is taken, the map stays closed and the board shakes.
        maps.preOpenMap("1_500");
        Assert.True(shaking(find<CoinBoardController>()));
        Assert.Equal(499, GamePref.getCoin());
        Assert.False(GamePref.isMapPreOpen(1));
        EngineHost.frame();
        Assert.Equal(SceneSwitch.MAIN_SCENE, scene());

        setCoin(700);
        maps.preOpenMap("1_500");
        Assert.Equal(200, GamePref.getCoin());
        Assert.True(GamePref.isMapPreOpen(1));
        EngineHost.frames(2);
        Assert.Equal(Scenes.levelSelect, scene());
        // The bought map opens in level select titled "Map 2", with 6 level buttons and the Left
        // arrow hidden.
        Assert.Equal("Map 2", find<Map1Scene_TitleController>().GetComponent<Text>().text);
        Assert.Equal(6, Object.FindObjectsOfType<GameMap_LevelButtonController>().Length);
        Assert.False(GameObject.Find("LevelPanel").transform.Find("Button/Left").gameObject.activeSelf);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void levelSelectShowsStarsLocksAndOpensLevels() {
        Scenes.setUp();
        // Level 1 has 3 stars, level 2 has 1 star, and levels up to index 3 are opened. So levels
        // 1 to 4 are enabled and level 5 shows the locked sprite.
        GamePref.addStar(0, 0, 3);
        GamePref.addStar(0, 1, 1);
        GamePref.preopenLevel(0, 3);
        load(Scenes.levelSelect);
        Assert.Equal("Map 1", find<Map1Scene_TitleController>().GetComponent<Text>().text);
        // Map 1 has 40 buttons in 4 LevelLayout pages of 10. The test also expects ClampLeft to be
        // 140 units wide.
        Assert.Equal(40, Object.FindObjectsOfType<GameMap_LevelButtonController>().Length);
        Transform levels = GameObject.Find("Levels").transform;
        Assert.Equal(4, levels.Cast<Transform>().Count(t => t.name.StartsWith("LevelLayout")));
        Assert.Equal(10, level(11).parent.childCount);
        Assert.Equal(140, ((RectTransform)levels.Find("ClampLeft")).sizeDelta.x, 2);
        Assert.Equal("12", level(12).Find("Main/Number").GetComponent<Text>().text);
        string[] stars = { "Star3", "Star1", "Star0", "Star0" };
        for (int i = 1; i <= 4; i++) {
            Assert.Equal(stars[i - 1], sprite(i, "Main/Star").name);
            Assert.Same(Scenes.levelEnabled, sprite(i, "Main"));
        }
        Assert.Same(Scenes.levelLocked, sprite(5, "Main"));
        // Level select leaves levelID at -1 until a level is picked.
        Assert.Equal(-1, GameGlobalEnviroment.levelID);

        // The number shown on a button is one more than the level id, so button 4 stores 3 and
        // LevelName later shows "4".
        level(4).Find("Button").GetComponent<Button>().onClick.Invoke();
        EngineHost.frames(2);
        Assert.Equal(Scenes.map1Playing, scene());
        Assert.Equal(0, GameGlobalEnviroment.mapID);
        Assert.Equal(3, GameGlobalEnviroment.levelID);
        Text name = null;
        // A LevelName object is added to the playing scene after it loads, to check that it reads
        // the id set by the click.
        EngineHost.build(() => name = Scenes.text("Number", Scenes.ui("LevelName", GameObject.Find("Canvas").transform, typeof(LevelNameController)), ""));
        EngineHost.frame();
        Assert.Equal("4", name.text);

        load(Scenes.levelSelect);
        find<Map1_SelectLevelButtons>().backButton();
        EngineHost.frame();
        Assert.Equal(SceneSwitch.MAIN_SCENE, scene());
        Assert.Empty(EngineHost.errors);
    }

    /// <summary>
    /// Waits a frame first so the ask panel opened by the last click exists. Then it returns the
    /// first button under Buttons, which is OK.
    /// </summary>
    static Button askButton() {
        EngineHost.frame();
        return find<AskPanelController>().transform.Find("Buttons").GetChild(0).GetComponent<Button>();
    }

    static string askText() {
        return find<AskPanelController>().transform.Find("Board/LevelName").GetComponent<Text>().text;
    }

    [Fact]
    public void lockedLevelIsBoughtThroughTheAskPanel() {
        Scenes.setUp();
        load(Scenes.levelSelect);
        setCoin(499);
        // With a fresh setup, level 3 is locked and its button opens the ask panel. At 499 coins
        // OK only shakes the board and leaves the panel open.
        level(3).Find("Button").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Unlock the level 3 right now!", askText());
        Button ok = askButton();
        Assert.Equal("OK", ok.transform.Find("Name").GetComponent<Text>().text);
        ok.onClick.Invoke();
        Assert.True(shaking(find<CoinBoardController>()));
        Assert.Equal(499, GamePref.getCoin());
        Assert.True(find<AskPanelController>().gameObject.activeSelf);

        // A click on level 5 while the panel is still open keeps the level 3 text. After Close
        // removes the panel, the same click shows level 5.
        level(5).Find("Button").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Unlock the level 3 right now!", askText());
        click("Close");
        Assert.Null(find<AskPanelController>());
        level(5).Find("Button").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Unlock the level 5 right now!", askText());
        setCoin(500);
        askButton().onClick.Invoke();
        Assert.Equal(0, GamePref.getCoin());
        // Paying 500 takes the whole balance and saves -2 as the star value for level index 4. The
        // game then starts that level with levelID 4.
        Assert.Equal(-2, GamePref.getStarPerLevel(0, 4));
        EngineHost.frames(2);
        Assert.Equal(Scenes.map1Playing, scene());
        Assert.Equal(4, GameGlobalEnviroment.levelID);
        Assert.Empty(EngineHost.errors);
    }

    static Transform content;

    /// <summary>
    /// Sends begin, drag and end drag with the pointer moved by dx. The ScrollRect velocity is set
    /// just before the drag ends to imitate a fling. Then one second passes for the snap.
    /// </summary>
    static void drag(GameObject view, float dx, float velocity) {
        PointerEventData data = new PointerEventData(null);
        data.pressPosition = new Vector2(400, 300);
        data.position = data.pressPosition + new Vector2(dx, 0);
        view.SendMessage("OnBeginDrag", data);
        view.SendMessage("OnDrag", data);
        view.GetComponent<ScrollRect>().velocity = new Vector2(velocity, 0);
        view.SendMessage("OnEndDrag", data);
        EngineHost.runFor(1f);
    }

    [Fact]
    public void carouselMovesByButtonsWithinClampAndSnapsAfterDrag() {
        Scenes.setUp();
        ScrollRectButtonController buttons = null;
        GameObject view = null;
        EngineHost.build(() => {
            Scenes.mainCamera();
            RectTransform rect = Scenes.ui("View", Scenes.canvas(), typeof(ScrollRect));
            rect.sizeDelta = new Vector2(600, 200);
            view = rect.gameObject;
            content = Scenes.ui("Content", rect);
            rect.GetComponent<ScrollRect>().content = (RectTransform)content;
            for (int i = 0; i < 7; i++) {
                // Seven items 200 units apart inside a view 600 wide. Each snap step is therefore
                // 200.
                Scenes.ui("Item " + i, content).localPosition = new Vector3(200 * i, 0, 0);
            }
            RectTransform arrows = Scenes.ui("Button", rect);
            Scenes.button("Left", arrows);
            Scenes.button("Right", arrows);
            buttons = arrows.gameObject.AddComponent<ScrollRectButtonController>();
            // With clampIndex 1, the tests expect the middle item to stay between Item 1 and Item
            // 5, one item in from each end.
            buttons.clampIndex = 1;
        });
        EngineHost.frame();
        click("Right");
        EngineHost.runFor(0.5f);
        Assert.Equal(-200, content.localPosition.x, 2);
        click("Left");
        EngineHost.runFor(0.5f);
        Assert.Equal("Item 1", buttons.getMidChild().name);

        // A slow drag of -290 ends at -400, and a short drag with a large negative velocity ends
        // at -600. A -1000 drag stops with Item 5 in the middle.
        drag(view, -290, 0);
        Assert.Equal(-400, content.localPosition.x, 2);
        drag(view, -90, -200000);
        Assert.Equal(-600, content.localPosition.x, 2);
        drag(view, -1000, 0);
        Assert.Equal("Item 5", buttons.getMidChild().name);
        Assert.Empty(EngineHost.errors);
    }

    static Text boardText() {
        return find<CoinBoardController>().transform.GetChild(0).GetComponent<Text>();
    }

    [Fact]
    public void dailyBonusPaysOncePerDayAndFliesCoinsToTheBoard() {
        Scenes.setUp();
        load(SceneSwitch.MAIN_SCENE);
        // On a fresh profile the main menu pays the day's 50 coins at load. The panel shows day 1
        // as collected and day 7 as 500 coins.
        Assert.Equal(50, GamePref.getCoin());
        Transform bonus = find<DailyBonusController>().transform;
        Assert.True(bonus.Find("Panel").gameObject.activeSelf);
        Assert.Equal("50 COINS!", bonus.Find("Panel/Content/NumberOfCoin/NumberOfCoin").GetComponent<Text>().text);
        Transform items = bonus.Find("Panel/Content/Items");
        Assert.Equal(7, items.childCount);
        Assert.True(items.GetChild(0).Find("Collected").gameObject.activeSelf);
        Assert.Null(items.GetChild(0).Find("Title"));
        Assert.Equal("Day 7", items.GetChild(6).Find("Title").GetComponent<Text>().text);
        Assert.Equal("500 Coins", items.GetChild(6).Find("CoinsOfThisDay").GetComponent<Text>().text);
        Assert.Null(items.GetChild(6).Find("Collected"));

        // The board is moved so the flying coins have a known target. Part way through, they are
        // between x 100 and 250.
        find<CoinBoardController>().transform.position = new Vector3(350, 0, 0);
        bonus.GetComponent<DailyBonusController>().closeButton();
        EngineHost.runFor(0.35f);
        Transform coins = GameObject.Find("Canvas").transform.Find("CollectedCoins");
        Assert.InRange(coins.position.x, 100, 250);
        // The board starts at 0, shows a value strictly between 0 and 50 mid-flight and ends at
        // 50. The bonus object is then gone.
        Assert.Equal("0", boardText().text);
        EngineHost.runFor(1.25f);
        int shown = int.Parse(boardText().text);
        Assert.InRange(shown, 1, 49);
        EngineHost.runFor(1f);
        Assert.Equal("50", boardText().text);
        Assert.Null(find<DailyBonusController>());

        // Loading the menu again the same day shows no bonus and pays nothing more.
        load(SceneSwitch.MAIN_SCENE);
        Assert.Null(find<DailyBonusController>());
        Assert.Equal(50, GamePref.getCoin());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void dailyBonusFollowsTheSevenDayCycle() {
        Scenes.setUp();
        PlayerPrefs.SetInt("RWCount", 8); // eight earlier days claimed
        load(SceneSwitch.MAIN_SCENE);
        // With this stored count the menu pays 150 and marks the third day in the row as
        // collected.
        Assert.Equal(150, GamePref.getCoin());
        Transform items = find<DailyBonusController>().transform.Find("Panel/Content/Items");
        Assert.True(items.GetChild(2).Find("Collected").gameObject.activeSelf);
    }

    [Fact]
    public void coinDisplayCountsToNewTotalAndReusesTheShop() {
        Scenes.setUp();
        setCoin(120);
        CoinController coins = null;
        EngineHost.build(() => coins = Scenes.coinBoard("Coins", Scenes.canvas(), typeof(CoinController)));
        EngineHost.frame();
        Text number = coins.transform.GetChild(0).GetComponent<Text>();
        // The board first shows the saved total. addCoin is used only for the animated rise, so
        // the saved value is raised first.
        Assert.Equal("120", number.text);
        GamePref.addCoin(80);
        coins.addCoin(80);
        EngineHost.runFor(0.3f);
        // After 0.3 s the text is strictly between 120 and 200. By 0.8 s it reaches 200, and
        // addedCoin records the 80.
        Assert.InRange(int.Parse(number.text), 121, 199);
        EngineHost.runFor(0.5f);
        Assert.Equal("200", number.text);
        Assert.Equal(80, coins.addedCoin);
        GamePref.addCoin(-50);
        // updateUI with zero times shows the saved total, 150, within three frames.
        coins.updateUI(0f, 0f);
        EngineHost.frames(3);
        Assert.Equal("150", number.text);

        coins.showShopCoin();
        ShopCoinController shop = find<ShopCoinController>();
        Assert.Same(GameObject.Find("Canvas").transform, shop.transform.parent);
        shop.gameObject.SetActive(false);
        // A second showShopCoin reactivates the existing shop rather than creating another one.
        coins.showShopCoin();
        Assert.True(shop.gameObject.activeSelf);
        Assert.Single(Object.FindObjectsOfType<ShopCoinController>());
        Assert.Empty(EngineHost.errors);
    }
}
