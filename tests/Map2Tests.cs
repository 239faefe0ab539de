/*
 * Builds a map-2 running level in code, registers it as the Map2_Playing2 scene and drives it
 * through SceneSwitch. In the level, a runner follows a road of tiles, turns when the Tap button
 * fires, takes a star, and fails on a bomb or by running off the road. The tests check the turn
 * counter, its clock-based refill, buying turns, and the failed, continue and reset panels. The
 * scene builder reads the static roadLast flag to decide whether the road exists before the
 * runner. begin resets that flag, so each test calls begin before open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Map2Tests {

    /// <summary>
    /// The HUD helpers later find these two texts by name under the counter.
    /// </summary>
    static M2P2_LineCounterController counter(string name, Transform parent) {
        RectTransform c = Scenes.ui(name, parent);
        Scenes.text("AvailableLine", c, "");
        Scenes.text("RechargeTime", c, "");
        return c.gameObject.AddComponent<M2P2_LineCounterController>();
    }

    /// <summary>
    /// Positions a 100-unit tile so its centre sits at (x, y) whatever the pivot; for pivot (1, 1)
    /// and centre (200, 0), the local position is (250, 50).
    /// </summary>
    static RectTransform tile(Transform road, float x, float y, float px = 0.5f, float py = 0.5f) {
        RectTransform t = Scenes.ui("Tile", road);
        t.pivot = new Vector2(px, py);
        t.localPosition = new Vector3(x + (px - 0.5f) * 100, y + (py - 0.5f) * 100, 0);
        return t;
    }

    /// <summary>
    /// Static, so its value outlives a test; begin puts it back to false.
    /// </summary>
    static bool roadLast;

    /// <summary>The road, its tiles also listed in childs as the scene holds them.</summary>
    static void road(Transform play) {
        RectTransform road = Scenes.ui("Road", play);
        // Tiles run east from (0, 0) to the corner at (200, 0), then north to (200, 200), listed
        // in the order of the road.
        road.gameObject.AddComponent<RoadController>().childs = new[] { tile(road, 0, 0), tile(road, 100, 0), tile(road, 200, 0, 1, 1), tile(road, 200, 100), tile(road, 200, 200) };
    }

    /// <summary>
    /// The special level scene: 100-unit tiles east to a corner (pivot toward the turn), then north to
    /// the last tile; a star, a bomb, the runner (a tap anywhere turns it), its turn counter, the buy panel and both fail panels.
    /// </summary>
    static void map2Scene() {
        Scenes.mainCamera();
        RectTransform canvas = Scenes.canvas();
        CoinController coins = Scenes.coinBoard("CoinManager", canvas, typeof(CoinController));
        Map2P2Function game = Scenes.ui("Game", canvas).gameObject.AddComponent<Map2P2Function>();
        // The result screen comes from the LevelComplete resource.
        game.levelComplete = Resources.Load<LevelCompleteController>("LevelComplete");
        game.upperCanvas = canvas.GetComponent<Canvas>();
        RectTransform play = Scenes.ui("Playing", game.transform);
        // The road starts before the runner and places it (RunnableObjectController.setRoad),
        // unless roadLast.
        if (!roadLast) {
            road(play);
        }
        Scenes.ui("Star", play, typeof(CircleCollider2D), typeof(Map2P2StarManager)).GetComponent<Map2P2StarManager>().hunterTags = new[] { "Player" };
        Scenes.ui("Bomb", play, typeof(CircleCollider2D), typeof(Map2_BoomController));
        RectTransform runner = Scenes.ui("RunnableObject", play, typeof(AudioSource), typeof(CircleCollider2D));
        runner.tag = "Player";
        RunnableObjectController run = runner.gameObject.AddComponent<RunnableObjectController>();
        // The runner's line holds its path points, and the tests read its point count after turns.
        run.line = Scenes.ui("Line", play, typeof(LineRenderer)).GetComponent<LineRenderer>();
        run.cameraSpeed = new Vector2(100, 100);
        run.maxPadding = new Vector2(1000, 1000);
        if (roadLast) {
            road(play);
        }
        // The Tap button calls the runner's turn directly, while starting a run goes through the
        // playing controller's tap-to-play button.
        Scenes.button("Tap", canvas).onClick.addPersistentListener(run.turn);

        Map2PlayingController c = play.gameObject.AddComponent<Map2PlayingController>();
        c.tapToPlayButton = Scenes.button("TapToPlay", canvas);
        c.lineCounter = counter("Turns", canvas);
        // The counter itself is what shakes when a tap finds no turns left.
        c.outOfTurn = c.lineCounter.transform;
        c.buyTurnpanel = Scenes.askPanel(canvas);
        RectTransform failed = Scenes.ui("LevelFailed", canvas);
        RectTransform board = Scenes.ui("Board", failed);
        Scenes.button("Reset", board);
        // Buy sits inside the Continue button.
        Scenes.ui("Buy", Scenes.button("Continue", board).transform);
        // The failed panel has its own counter, which shows the turn count after a purchase made
        // there.
        counter("LineCounter", failed);
        c.levelFailed = failed.gameObject.AddComponent<Map2_LevelBreakController>();
        c.levelFailed.coinController = coins;
        c.levelFailedFirstTime = Scenes.ui("LevelFailedFirstTime", canvas, typeof(Map2_LevelBreakFirstTime));
        counter("LineCounter", c.levelFailedFirstTime);
        // Hidden until a starless failure shows it.
        c.levelFailedFirstTime.gameObject.SetActive(false);
    }

    static void begin() {
        Scenes.setUp();
        roadLast = false;
        // Registered on each begin, so loads of this scene name build it in code.
        EngineHost.registerScene("Map2_Playing2", map2Scene);
    }

    /// <summary>Opens map 2's level 3 as its level select would, with no free replay pending.</summary>
    static Map2PlayingController open() {
        // Map index 1, level index 2.
        SceneSwitch.loadScene(1, 2);
        EngineHost.frames(2);
        pc().unLastClickisReset();
        return pc();
    }

    static Map2PlayingController pc() {
        return UnityEngine.Object.FindObjectOfType<Map2PlayingController>();
    }

    static RunnableObjectController runner() {
        return UnityEngine.Object.FindObjectOfType<RunnableObjectController>();
    }

    static void tap() {
        pc().tapToPlayButton.onClick.Invoke();
    }

    static Text hud(string name) {
        return pc().lineCounter.transform.Find(name).GetComponent<Text>();
    }

    /// <summary>
    /// Stops after 600 frames so that a state that never arrives ends the loop, and the next assert
    /// then reports it.
    /// </summary>
    static void runUntil(Func<bool> done) {
        for (int i = 0; i < 600 && !done(); i++) {
            EngineHost.frame();
        }
    }

    static bool near(Transform t, float x, float y) {
        // Compares x and y only, within 0.01.
        return Vector2.Distance(t.position, new Vector2(x, y)) < 0.01f;
    }

    static void turn() {
        GameObject.Find("Tap").GetComponent<Button>().onClick.Invoke();
    }

    static void star() {
        GameObject.Find("Star").SendMessage("OnTriggerEnter2D", runner().GetComponent<Collider2D>());
    }

    static void setClock(int secondsAgo) {
        // Ticks count 100-nanosecond steps, so dividing by 10,000,000 gives whole seconds, and the
        // stored time lies secondsAgo in the past.
        PlayerPrefs.SetString(M2P2_LineCounterController.timeKey, (DateTime.Now.Ticks / 10000000 - secondsAgo).ToString());
    }

    [Fact]
    public void runnerFollowsTheRoadTurnsOnTapAndCompletesWithItsStarSaved() {
        begin();
        GamePref.addCoin(50);
        open().addAvailableLine(1);
        Transform run = runner().transform;
        // The road places the runner at the first tile's centre.
        Assert.True(near(run, 0, 0));
        turn();
        Assert.Equal(2, runner().line.numPositions);
        tap();
        Assert.False(pc().tapToPlayButton.gameObject.activeSelf);
        runUntil(() => run.position.x >= 100);
        star();
        // A second star message does not count twice.
        star();
        Assert.Equal(1, Map2P2Function.instance.star);
        runUntil(() => run.position.x >= 200);
        turn();
        Assert.Equal(3, runner().line.numPositions);
        runUntil(() => UnityEngine.Object.FindObjectOfType<LevelCompleteController>() != null);
        // The run ends at (200, 150), and the finished runner loses its controller.
        Assert.True(near(run, 200, 150));
        Assert.Null(run.GetComponent<RunnableObjectController>());
        LevelCompleteController result = UnityEngine.Object.FindObjectOfType<LevelCompleteController>();
        // The one star shows on the result screen, its second row reads 0, and the star is saved
        // for map 1, level 2.
        Assert.Equal(1, result.numberOfStar);
        Assert.Equal("0", result.parameters[1].value);
        Assert.Equal(1, GamePref.getStarPerLevel(1, 2));

        // A runner that starts before its road is still placed on it, and the view follows the
        // runner past the left margin.
        roadLast = true;
        open();
        // With no turn made, the line already has two points once the runner is placed.
        Assert.Equal(2, runner().line.numPositions);
        runner().clamp = new Vector2(700, 0);
        tap();
        EngineHost.frame();
        Assert.True(runner().transform.parent.position.x > 0);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void playSpendsATurnAndTheClockGivesTurnsBackUpToFifteen() {
        begin();
        open();
        // A fresh counter is full and its refill timer is hidden.
        Assert.Equal("15/15", hud("AvailableLine").text);
        Assert.False(hud("RechargeTime").enabled);
        tap();
        Assert.Equal("14/15", hud("AvailableLine").text);
        Assert.True(hud("RechargeTime").enabled);
        // Spending a turn starts a three-minute refill timer, which reads 2:59 after 1.1 s.
        Assert.Equal("(3:00)", hud("RechargeTime").text);
        EngineHost.runFor(1.1f);
        Assert.Equal("(2:59)", hud("RechargeTime").text);

        // Empties the stored turns; restart reloads the scene so the counter rereads them.
        PlayerPrefs.SetInt(M2P2_LineCounterController.lineKey, 0);
        Map2P2Function.instance.restart();
        EngineHost.frames(2);
        Assert.Equal("0/15", hud("AvailableLine").text);
        tap();
        // With no turns, tapping does not start the run and the counter shakes.
        Assert.True(pc().tapToPlayButton.gameObject.activeSelf);
        Assert.NotNull(pc().outOfTurn.GetComponent<iTween>());
        // 400 s at 180 s per turn refills two turns with 40 s spare, leaving 140 s on the timer,
        // which reads 2:20 and starts with "(2:".
        setClock(400);
        EngineHost.runFor(0.5f);
        Assert.Equal("2/15", hud("AvailableLine").text);
        Assert.StartsWith("(2:", hud("RechargeTime").text);
        tap();
        Assert.Equal("1/15", hud("AvailableLine").text);

        // An hour's worth would be 20 turns, but the count stops at 15.
        setClock(3600);
        Map2P2Function.instance.restart();
        EngineHost.frames(2);
        EngineHost.runFor(0.5f);
        Assert.Equal("15/15", hud("AvailableLine").text);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void harnessKeysChangeAndLogTheTurns() {
        begin();
        PlayerPrefs.SetInt("Saved", 1);
        // Building the harness object is expected to clear the saved key.
        EngineHost.build(() => new GameObject("Harness", typeof(Map2P2_LineCalculate)));
        Assert.False(PlayerPrefs.HasKey("Saved"));
        EngineHost.frame();
        // Down arrow takes one turn from 15 and logs it, and the last log line ends with the new
        // count, 14.
        EngineHost.pressKey(KeyCode.DownArrow);
        EngineHost.frame();
        Assert.Contains("end addTurn -1_14_14", EngineHost.log);
        Assert.EndsWith("_14", EngineHost.log[EngineHost.log.Count - 1]);
        EngineHost.pressKey(KeyCode.UpArrow);
        // Two Up arrows reach 15 once; no 16 is logged, so the count is capped at 15 here.
        EngineHost.pressKey(KeyCode.UpArrow);
        EngineHost.pressKey(KeyCode.Space);
        EngineHost.frames(3);
        Assert.Contains("end addTurn 1_15_15", EngineHost.log);
        Assert.DoesNotContain("end addTurn 1_16_16", EngineHost.log);
        Assert.EndsWith("_15", EngineHost.log[EngineHost.log.Count - 1]);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void failingWithAStarOffersContinueFromItAndTurnsForCoins() {
        begin();
        Map2PlayingController c = open();
        Transform run = runner().transform;
        tap();
        // The star sits at x 100, and no turn is made at the corner.
        runUntil(() => run.position.x >= 100);
        star();
        runUntil(() => c.levelFailed.gameObject.activeSelf);
        // The runner stops at x 250, the east edge of the corner tile, and stays there.
        Assert.True(near(run, 250, 0));
        EngineHost.frames(5);
        Assert.True(near(run, 250, 0));
        // The star was taken, so this failure shows the normal panel, not the first-time one.
        Assert.False(c.levelFailedFirstTime.gameObject.activeSelf);
        // Adding a turn here needs coins: with none it fails and shakes the coin board; with 100
        // it succeeds and spends all 100.
        Assert.False(c.levelFailed.addAvailableLine(1));
        Assert.NotNull(GameObject.Find("CoinManager").GetComponent<iTween>());
        GamePref.addCoin(100);
        Assert.True(c.levelFailed.addAvailableLine(1));
        Assert.Equal(0, GamePref.getCoin());
        // The panel counter reads 15: the 14 left by the tap, plus the one turn bought.
        Assert.Equal("15/15", c.levelFailed.GetComponentInChildren<M2P2_LineCounterController>().transform.Find("AvailableLine").GetComponent<Text>().text);

        // Continue hides the panel and puts the runner back at the star, at (100, 0), with a
        // two-point line ending there. It then waits for another tap, which spends a turn again.
        c.levelFailed.transform.Find("Board/Continue").GetComponent<Button>().onClick.Invoke();
        Assert.False(c.levelFailed.gameObject.activeSelf);
        Assert.True(c.tapToPlayButton.gameObject.activeSelf);
        Assert.True(near(run, 100, 0));
        Assert.Equal(2, runner().line.numPositions);
        Assert.Equal(new Vector3(100, 0, 0), runner().line.GetPosition(1));
        tap();
        Assert.Equal("14/15", hud("AvailableLine").text);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void aBombFailsAndResetReplaysFreeThenFailingStarlessShowsTheFirstTimePanel() {
        begin();
        Map2PlayingController c = open();
        tap();
        runUntil(() => runner().transform.position.x >= 100);
        star();
        EngineHost.frame();
        runner().gameObject.SendMessage("OnTriggerEnter2D", GameObject.Find("Bomb").GetComponent<Collider2D>());
        Assert.True(c.levelFailed.gameObject.activeSelf);
        // Reset reloads the scene, so a new controller is found afterwards.
        c.levelFailed.transform.Find("Board/Reset").GetComponent<Button>().onClick.Invoke();
        EngineHost.frames(2);
        Assert.NotSame(c, pc());
        tap();
        // The replay after Reset is free: the count stays at the 14 left from the first run.
        Assert.Equal("14/15", hud("AvailableLine").text);
        Assert.False(pc().tapToPlayButton.gameObject.activeSelf);
        // The reloaded run has no star, so its failure shows the first-time panel instead.
        runUntil(() => pc().levelFailedFirstTime.gameObject.activeSelf);
        Assert.False(pc().levelFailed.gameObject.activeSelf);
        Assert.Equal("14/15", pc().levelFailedFirstTime.Find("LineCounter/AvailableLine").GetComponent<Text>().text);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void buyingATurnTakesFiftyCoinsOrShakesTheBoard() {
        begin();
        GamePref.addCoin(170);
        Map2PlayingController c = open();
        // Each confirm costs 50: 170 goes to 120, 70 and 20, and the fourth click, with only 20
        // left, just shakes the coin board.
        for (int i = 0; i < 4; i++) {
            c.buyTurnClicked();
            // The second button in the ask panel's Buttons row confirms the purchase.
            c.buyTurnpanel.transform.Find("Buttons").GetChild(1).GetComponent<Button>().onClick.Invoke();
            Assert.Equal(Math.Max(20, 120 - i * 50), GamePref.getCoin());
            // Bought turns go past 15: 16, 17, 18, then 18 again once the coins run out.
            Assert.Equal(Math.Min(18, 16 + i) + "/15", hud("AvailableLine").text);
            Assert.False(c.buyTurnpanel.gameObject.activeSelf);
            EngineHost.frame();
        }
        Assert.NotNull(GameObject.Find("CoinManager").GetComponent<iTween>());
        Assert.Empty(EngineHost.errors);
    }
}
