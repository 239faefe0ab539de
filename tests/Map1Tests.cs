/*
 * Drives the map-1 playing scene through an engine harness. play sets the global map and level
 * ids, loads the scene and runs frames, and the helpers then feed pointer strokes, collider boxes
 * and collision or trigger messages into it. The tests read back lines, time scale, saved stars
 * and coins, the result screen and hint behaviour as expected outcomes. Scenes.setUp opens every
 * test. Several tests register level prefabs before play so that the loader finds them under
 * one-based names, such as Map1Level_2 for level index 1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Map1Tests {
    /// <summary>
    /// FindObjectOfType returns the first active loaded object of the type, or null when there is
    /// none, so callers that dereference the result need the scene already loaded.
    /// </summary>
    static T find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
    /// <summary>
    /// Shifts a scene-centred point by (400, 300) into the coordinates the pointer calls take; for
    /// example (-200, -150) becomes (200, 150).
    /// </summary>
    static Vector2 scr(float x, float y) { return new Vector2(x + 400, y + 300); }

    /// <summary>
    /// The three frames let the loaded scene initialise and bring in its level before a test
    /// inspects it.
    /// </summary>
    static void play(int map, int level) {
        GameGlobalEnviroment.mapID = map;
        GameGlobalEnviroment.levelID = level;
        EngineHost.loadScene(Scenes.map1Playing);
        EngineHost.frames(3);
    }

    // press at the first x, a move to each other x, release at the last; one frame each
    static void stroke(float y, params float[] xs) {
        // xs needs at least one value or xs[0] throws; with exactly one value, the press and the
        // release hit the same point with no move between them.
        EngineHost.press(scr(xs[0], y));
        foreach (float x in xs.Skip(1)) {
            EngineHost.moveMouse(scr(x, y));
        }
        EngineHost.release(scr(xs[xs.Length - 1], y));
    }

    /// <summary>
    /// Without the include-inactive flag, this counts only line renderers on active objects under
    /// the LineManager.
    /// </summary>
    static LineRenderer[] lines() { return find<LineManager>().GetComponentsInChildren<LineRenderer>(); }

    static GameObject box(string tag, float x, float y, float w, float h) {
        // The object is named after its tag so GameObject.Find can also reach it. The collider is
        // centred on (x, y), so box("Wall", 0, 0, 20, 400) spans x -10 to 10 and y -200 to 200.
        GameObject go = new GameObject(tag, typeof(BoxCollider2D));
        go.tag = tag;
        go.transform.position = new Vector3(x, y, 0);
        go.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
        return go;
    }

    static GameObject ball() { return GameObject.Find("Ball"); }
    /// <summary>
    /// Delivers a collision message to every script on a as though it had hit b; the default is the
    /// contact-start message, and passing OnCollisionExit2D ends the contact.
    /// </summary>
    static void touch(GameObject a, GameObject b, string message = "OnCollisionEnter2D") { a.SendMessage(message, new Collision2D(b)); }
    static LevelCompleteController result() { return find<LevelCompleteController>(); }
    /// <summary>
    /// Paths are relative to the result screen's Background child; with no result screen, result()
    /// is null and this throws.
    /// </summary>
    static Transform part(string path) { return result().transform.Find("Background/" + path); }

    [Fact]
    public void levelLoadClampsIdsAndBringsInTheLevelPrefab() {
        Scenes.setUp();
        // Registered under the names the loader is expected to request for the clamped ids and for
        // map index 1.
        EngineHost.prefab("Map6Level_2", () => new GameObject("Last", typeof(RectTransform)));
        EngineHost.prefab("Map2P2Level_1", () => new GameObject("Runner", typeof(RectTransform)));
        play(9, 99);
        // Out-of-range ids are expected to clamp to map 5 and level 1, and the prefab name uses
        // one-based numbers, so those ids load Map6Level_2.
        Assert.Equal(new[] { 5, 1 }, new[] { GameGlobalEnviroment.mapID, GameGlobalEnviroment.levelID });
        Transform level = GameObject.Find("Level").transform;
        Assert.Equal("Map6Level_2(Clone)", level.GetChild(0).name);
        // The loader component is expected to be gone from the Level object once its prefab is in.
        Assert.Null(level.GetComponent<GameInitializeLevel>());
        // Negative ids fall back to the first level of the first map.
        play(-1, -1);
        Assert.Equal("Map1Level_1(Clone)", GameObject.Find("Level").transform.GetChild(0).name);
        GameGlobalEnviroment.mapID = GameGlobalEnviroment.levelID = -1;
        EngineHost.loadScene(Scenes.map1Playing);
        // Set after the scene loads but before its frames run, so the override is in place when
        // the level is chosen; defaultLevelID 2 gives Map1Level_3.
        find<GameInitializeLevel>().defaultLevelID = 2;
        EngineHost.frames(3);
        Assert.Equal("Map1Level_3(Clone)", GameObject.Find("Level").transform.GetChild(0).name);
        // Map index 1 is expected to use its own Map2P2Level prefab naming.
        play(1, 0);
        Assert.Equal("Map2P2Level_1(Clone)", GameObject.Find("Level").transform.GetChild(0).name);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void strokeMakesOneLineWithColliderAndMassWhilePausingTime() {
        Scenes.setUp();
        play(0, 1);
        // Five x values at y -150 give a five-point line from (-200, -150) to (40, -150).
        stroke(-150, -200, -140, -80, -20, 40);
        EngineHost.frames(3);
        // Time is expected to stay paused for a few frames after the stroke ends and to resume by
        // the seventh frame.
        Assert.Equal(0f, Time.timeScale);
        EngineHost.frames(4);
        Assert.Equal(1f, Time.timeScale);
        LineRenderer line = lines().Single();
        Assert.Equal(5, line.numPositions);
        Assert.Equal(new Vector3(40, -150, 0), line.GetPosition(4));
        // The collider outline is expected to have 16 points, and a point one unit below the
        // stroke must fall inside it, so the outline has thickness around the drawn path.
        Assert.Equal(16, line.GetComponent<PolygonCollider2D>().GetPath(0).Length);
        Assert.True(line.GetComponent<PolygonCollider2D>().OverlapPoint(new Vector2(0, -151)));
        Assert.Equal(75f, line.GetComponent<Rigidbody2D>().mass, 3);
        Assert.Equal(1, find<LineManager>().lineCount);
        LineController controller = line.gameObject.AddComponent<LineController>();
        // With fall turned off, the added controller is expected to push the line upward, shown by
        // a positive vertical velocity.
        controller.fall = false;
        EngineHost.frames(3);
        Assert.True(line.GetComponent<Rigidbody2D>().velocity.y > 0);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void blockersStopAStrokeOrMoveItsStartWhileThroughableTagsDoNot() {
        Scenes.setUp();
        play(0, 1);
        box("Wall", 0, 0, 20, 400);
        // The Goal spans x -110 to -90 and y -100 to 300, beside the Wall that spans x -10 to 10.
        box("Goal", -100, 100, 20, 400);
        stroke(-150, -200, -140, -80, -20, 40, 100);
        stroke(100, -200, -140, -80, -20);
        stroke(0, 0, 60, 120);
        EngineHost.frames(20);
        LineRenderer[] drawn = lines();
        // The first stroke at y -150 misses the Goal and meets the Wall face at x -10, so it is
        // cut three units short, at -13.
        Assert.Equal(-13f, drawn[0].GetPosition(drawn[0].numPositions - 1).x, 3);
        // The second stroke at y 100 crosses the Goal, which does not block, and ends at its own
        // last x of -20.
        Assert.Equal(-20f, drawn[1].GetPosition(drawn[1].numPositions - 1).x, 3);
        // The third stroke starts at x 0 inside the Wall, and its start is moved to 13, three
        // units past the right face at 10.
        Assert.Equal(13f, drawn[2].GetPosition(0).x, 3);
        Assert.Equal(3, find<LineManager>().lineCount);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void strokeFromAnIgnoreTagOrTooShortLeavesNoLine() {
        Scenes.setUp();
        play(0, 1);
        // The NoDraw box covers the first stroke's start point at (-200, -150).
        box("NoDraw", -200, -150, 20, 20);
        stroke(-150, -200, -140, -80);
        // Only 30 units long, from -200 to -170, which is expected to be too short to make a line.
        stroke(0, -200, -170);
        EngineHost.frames(8);
        Assert.Empty(lines());
        Assert.Equal(0, find<LineManager>().transform.childCount);
        Assert.Equal(0, find<LineManager>().lineCount);
        // No line was made, so time was never paused.
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void goalContactForCountTimeWinsAndSavesStarsByLines() {
        Scenes.setUp();
        play(0, 1);
        // Two lines drawn are expected to earn two stars.
        find<LineManager>().lineCount = 2;
        GameObject goal = GameObject.Find("Goal");
        LevelCompleteCounter counter = find<GameStateController>().counter;
        Assert.False(counter.gameObject.activeSelf);
        // Both sides get the contact so that the ball and the goal each react to it.
        touch(ball(), goal);
        touch(goal, ball());
        // Half a second of contact sets the goal animator's Goaled flag and shows the running
        // counter.
        EngineHost.runFor(0.5f);
        Assert.True(goal.GetComponent<Animator>().GetBool("Goaled"));
        Assert.True(counter.Counting() && counter.gameObject.activeSelf);
        // Ending contact before the count finishes hides the counter and leaves the game running.
        touch(ball(), goal, "OnCollisionExit2D");
        EngineHost.runFor(0.7f);
        Assert.False(counter.gameObject.activeSelf);
        Assert.NotNull(find<GameStateController>());
        // A new contact restarts the count: the game is still there after 0.9 s and gone by 1.1 s,
        // when the level is won.
        touch(ball(), goal);
        EngineHost.runFor(0.9f);
        Assert.NotNull(find<GameStateController>());
        EngineHost.runFor(0.2f);
        Assert.Null(find<GameStateController>());
        Assert.Equal(2, GamePref.getStarPerLevel(0, 1));
        Assert.Equal("LEVEL COMPLETE!", part("Top/Title/Text").GetComponent<Text>().text);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void starsFollowLineCountAndOnlyTheGainIsSaved() {
        Scenes.setUp();
        play(0, 1);
        LineManager lm = find<LineManager>();
        // Each n sets lineCount before asking for stars, giving the table: 0 or 1 lines earn three
        // stars, 2 or 3 earn two, 4 or 5 earn one, and 6 earn none.
        int[] stars = Enumerable.Range(0, 7).Select(n => { lm.lineCount = n; return find<GameStateController>().getCurrentStar(); }).ToArray();
        Assert.Equal(new[] { 3, 3, 2, 2, 1, 1, 0 }, stars);
        // Stores a best of one star for level 1 of map 0.
        GamePref.addStar(0, 1, 1);
        foreach (int count in new[] { 0, 4 }) {
            play(0, 1);
            find<LineManager>().lineCount = count;
            // A win with 0 lines earns three stars and raises the total by the gain of two, to 3.
            // The later win with 4 lines earns one star, below the best, so both counts stay at 3.
            touch(ball(), GameObject.Find("Goal"));
            EngineHost.runFor(1.2f);
            Assert.Equal(3, GamePref.getStarPerLevel(0, 1));
            Assert.Equal(3, GamePref.getStarAll());
        }
    }

    [Fact]
    public void breakTagFailsAtOnceAndTriggersNeedTheHunterInside() {
        Scenes.setUp();
        play(0, 1);
        // broaden and triggerInside are fields on the ball's HunterController, and collisionStatus
        // shows each trigger's effect at once.
        HunterController hunter = ball().GetComponent<HunterController>();
        Collider2D goal = GameObject.Find("Goal").GetComponent<Collider2D>();
        // A goal smaller than the ball, one unit past its edge, is inside within broaden.
        hunter.broaden = 5;
        ball().transform.position = Vector3.zero;
        ball().SendMessage("OnTriggerStay2D", box("Goal", 6, 0, 30, 30).GetComponent<Collider2D>());
        Assert.Equal(CharacterInterface.CharacterStatus.Satisfy, hunter.collisionStatus);
        // The ball is placed away from the goal while still receiving the stay message, and it is
        // expected to stay Normal.
        ball().transform.position = new Vector3(340, -200, 0);
        ball().SendMessage("OnTriggerStay2D", goal);
        Assert.Equal(CharacterInterface.CharacterStatus.Normal, hunter.collisionStatus);
        ball().transform.position = goal.transform.position;
        ball().SendMessage("OnTriggerStay2D", goal);
        Assert.Equal(CharacterInterface.CharacterStatus.Satisfy, hunter.collisionStatus);
        ball().transform.position = new Vector3(0, 0, 0);
        ball().SendMessage("OnTriggerExit2D", goal);
        Assert.Equal(CharacterInterface.CharacterStatus.Normal, hunter.collisionStatus);
        // With triggerInside off, entering the goal trigger alone is enough to satisfy.
        hunter.triggerInside = false;
        ball().SendMessage("OnTriggerEnter2D", goal);
        Assert.Equal(CharacterInterface.CharacterStatus.Satisfy, hunter.collisionStatus);
        // Touching a Spike fails the ball; the later goal contact and trigger exit are expected to
        // leave it Failed.
        touch(ball(), box("Spike", 0, 0, 10, 10));
        touch(ball(), goal.gameObject);
        hunter.triggerInside = true;
        ball().SendMessage("OnTriggerExit2D", goal);
        Assert.Equal(CharacterInterface.CharacterStatus.Failed, hunter.collisionStatus);
        // Two frames are enough for the game to end on failure, with no count to wait for.
        EngineHost.frames(2);
        Assert.Null(find<GameStateController>());
        Assert.Equal("LEVEL FAILED!", part("Top/Title/Text").GetComponent<Text>().text);
        // A failed level has no Next level button and stores no stars, leaving the record at -1.
        Assert.Null(part("Button/Next level Button"));
        Assert.Equal(-1, GamePref.getStarPerLevel(0, 1));
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void resultScreenShowsRowsStarsAndTheNextButtonOnlyBeforeTheLastLevel() {
        Scenes.setUp();
        // Index 39 loads Map1Level_40, which is expected to be the last level, so its result
        // screen has no Next level button.
        EngineHost.prefab("Map1Level_40", Scenes.ballLevel);
        foreach (int level in new[] { 1, 39 }) {
            play(0, level);
            // Four lines give one star and a LINES row of 4.
            find<LineManager>().lineCount = 4;
            touch(ball(), GameObject.Find("Goal"));
            EngineHost.runFor(1.5f);
            Assert.Equal(level == 1, part("Button/Next level Button") != null);
        }
        // The Parameter rows are read from the last run, level 39.
        Transform[] rows = part("Parameter").Cast<Transform>().ToArray();
        Assert.Equal(new[] { "LINES", "Collected Coin", "Total Coin" }, rows.Select(r => r.Find("Label").GetComponent<Text>().text));
        Assert.Equal(new[] { "4", "0", "0" }, rows.Select(r => r.Find("Param").GetComponent<Text>().text));
        // Each value or label is expected in its own fixed colour.
        Assert.Equal(new Color(0x32 / 255f, 0xB0 / 255f, 0, 1), rows[0].Find("Param").GetComponent<Text>().color);
        Assert.Equal(new Color(1, 0xBC / 255f, 0, 1), rows[1].Find("Param").GetComponent<Text>().color);
        Assert.Equal(new Color(0x4D / 255f, 0x4E / 255f, 0x6A / 255f, 1), rows[2].Find("Label").GetComponent<Text>().color);
        Assert.Equal(Vector3.one, result().transform.Find("Background").localScale);
        Transform stars = part("Top/Star");
        // With one star earned, only the first of the three star images is enabled; the true flag
        // also collects inactive images.
        Assert.Equal(new[] { true, false, false }, stars.GetComponentsInChildren<Image>(true).Select(i => i.enabled));
        LevelComplete_StarController starController = stars.GetComponent<LevelComplete_StarController>();
        starController.starAudio = AudioClip.create("Star", 1);
        // With one star, the star at index 1 stays silent and index 0 plays the clip.
        starController.playSound(1);
        Assert.Null(stars.GetComponent<AudioSource>().lastOneShot);
        starController.playSound(0);
        Assert.Equal(starController.starAudio, stars.GetComponent<AudioSource>().lastOneShot);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void informParameterRowShowsNameValueAndIcon() {
        Scenes.setUp();
        Texture2D icon = new Texture2D(2, 2);
        EngineHost.registerResource("Icons/Coin", icon);
        // Children are made in the order Value, Label, Icon, which the asserts then read by index
        // 0, 1 and 2.
        RectTransform row = Scenes.ui("Row", null);
        Scenes.text("Value", row, "");
        Scenes.text("Label", row, "");
        Scenes.ui("Icon", row, typeof(RawImage));
        InformParameterInterface inform = row.gameObject.AddComponent<InformParameterController>();
        inform.setName("Coins");
        inform.setValue(12);
        inform.setIcon("Icons/Coin");
        // An unknown icon path logs a message and keeps the icon already set, so the texture stays
        // the registered one.
        inform.setIcon("Icons/None");
        Assert.Equal("Coins", row.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("12", row.GetChild(0).GetComponent<Text>().text);
        Assert.Equal(icon, row.GetChild(2).GetComponent<RawImage>().texture);
        Assert.Contains("Not found icon Icons/None", EngineHost.log);
    }

    /// <summary>
    /// Builds a ball level plus a trigger coin that reacts only to objects tagged Hunter.
    /// </summary>
    static GameObject coinLevel() {
        GameObject level = Scenes.ballLevel();
        RectTransform coin = Scenes.ui("Coin", level.transform, typeof(CircleCollider2D), typeof(AudioSource));
        coin.GetComponent<CircleCollider2D>().isTrigger = true;
        coin.gameObject.AddComponent<CoinElementController>().hunterTags = new[] { "Hunter" };
        return level;
    }

    [Fact]
    public void hunterTakesALevelCoinOnceAndItNeverComesBack() {
        Scenes.setUp();
        // Level index 1 loads Map1Level_2, so play(0, 1) opens the coin level.
        EngineHost.prefab("Map1Level_2", coinLevel);
        play(0, 1);
        GameObject coin = GameObject.Find("Coin");
        // A contact from a Line-tagged object is expected not to collect the coin.
        touch(coin, box("Line", 0, 0, 5, 5));
        EngineHost.frame();
        Assert.Equal(0, GamePref.getCoin());
        touch(coin, ball());
        // The ball gives both a collision and a trigger entry; after 1.3 s the coin has added 10
        // and the coin object is destroyed.
        coin.SendMessage("OnTriggerEnter2D", ball().GetComponent<Collider2D>());
        EngineHost.runFor(1.3f);
        Assert.Equal(10, GamePref.getCoin());
        Assert.Equal(10, find<CoinController>().addedCoin);
        // Unity's overloaded equality makes a destroyed object equal null even though the C#
        // reference still exists, so Assert.Null would not catch it.
        Assert.True(coin == null);
        Assert.Equal("10", find<CoinController>().GetComponentInChildren<Text>().text);
        touch(ball(), GameObject.Find("Goal"));
        EngineHost.runFor(1.5f);
        // The rows read 0 lines, 10 coins collected and 10 in total.
        Assert.Equal(new[] { "0", "10", "10" }, part("Parameter").Cast<Transform>().Select(r => r.Find("Param").GetComponent<Text>().text));
        play(0, 1);
        // A collected coin is not placed again when the level is replayed, while the rest of the
        // level still loads.
        Assert.Null(GameObject.Find("Coin"));
        Assert.NotNull(ball());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void collectedCoinsFlyAsAGroupAndGather() {
        Scenes.setUp();
        GameObject holder = new GameObject("Collected", typeof(CollectedCoinController));
        // The controller is expected to hide its object as soon as it is created and to show it
        // when the animation starts.
        Assert.False(holder.activeSelf);
        Transform coins = new GameObject("Coins").transform;
        Transform child = new GameObject("Coin").transform;
        child.SetParent(coins);
        child.localPosition = new Vector3(30, 0, 0);
        Transform from = new GameObject("From").transform, to = new GameObject("To").transform;
        from.position = new Vector3(-100, 0, 0);
        to.position = new Vector3(100, 50, 0);
        holder.GetComponent<CollectedCoinController>().collectedCoinAnimation(coins, from, to, 1, 0.2f, 0.5f, true);
        Assert.True(holder.activeSelf);
        EngineHost.runFor(0.3f);
        // By 0.3 s the child has been drawn into the group's origin, while the group is partway
        // from x -100 to 100.
        Assert.Equal(Vector3.zero, child.localPosition);
        Assert.InRange(coins.position.x, 0, 40);
        EngineHost.runFor(0.3f);
        // By 0.6 s the group has been destroyed.
        Assert.True(coins == null);
    }

    /// <summary>
    /// Builds a ball level with a Hint that holds a two-point path from (-100, 0) to (100, 0), a
    /// Button marker at (50, 60) and one more child.
    /// </summary>
    static GameObject hintLevel() {
        GameObject level = Scenes.ballLevel();
        RectTransform hint = Scenes.ui("Hint", level.transform);
        RectTransform line = Scenes.ui("Line1", hint, typeof(EdgeCollider2D));
        line.GetComponent<EdgeCollider2D>().points = new[] { new Vector2(-100, 0), new Vector2(100, 0) };
        Scenes.ui("Button", hint).localPosition = new Vector3(50, 60, 0);
        Scenes.ui("Other", hint);
        hint.gameObject.AddComponent<LevelHintController>();
        return level;
    }

    static void hintScene(int level) {
        // Prefab names are one-based, so level index 0 needs Map1Level_1.
        EngineHost.prefab("Map1Level_" + (level + 1), hintLevel);
        play(0, level);
        // An extra frame lets the hint set itself up after the level loads.
        EngineHost.frame();
    }

    [Fact]
    public void freeHintWalksTheHandAlongEachPathInTurnAndLoops() {
        Scenes.setUp();
        hintScene(0);
        // Level index 0 shows its hint at once, with no button to buy it.
        Assert.True(GameObject.Find("Hint").activeInHierarchy);
        Assert.Null(GameObject.Find("HintButton"));
        Transform hand = find<LevelHintHandController>().transform;
        Assert.Equal(new Vector2(-100, 0), (Vector2)hand.position);
        EngineHost.runFor(1f);
        // After one second the hand has reached the end of the path at x 100.
        Assert.Equal(100f, hand.position.x, 2);
        EngineHost.runFor(3.1f);
        // Later the hand moves to the Button marker and blinks there.
        Assert.Equal(new Vector2(50, 60), (Vector2)hand.position);
        Assert.True(hand.Find("Hand").GetComponent<Animator>().GetBool("blinking"));
        EngineHost.runFor(7.4f);
        // After 11.5 s in all, the hand is back on the path near its middle, so the walk repeats.
        Assert.InRange(hand.position.x, -10, 10);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void lockedHintIsBoughtOnceWithMoreThanItsCost() {
        Scenes.setUp();
        GamePref.addCoin(100);
        hintScene(2);
        // Level index 2 has a locked hint behind a HintButton.
        Button button = GameObject.Find("HintButton").GetComponent<Button>();
        Assert.True(button.transform.Find("Locked").gameObject.activeSelf);
        // 100 coins are not enough: the coin board shakes and nothing is spent.
        button.onClick.Invoke();
        Assert.NotNull(GameObject.Find("CoinManager").GetComponent<iTween>());
        Assert.Equal(100, GamePref.getCoin());
        GamePref.addCoin(1);
        // At 101 coins the purchase goes through and leaves 1, so the price is 100 and the balance
        // has to exceed it.
        button.onClick.Invoke();
        Assert.Equal(1, GamePref.getCoin());
        Assert.True(GamePref.isHintOpened(0, 2));
        Assert.False(button.transform.Find("Locked").gameObject.activeSelf);
        EngineHost.frames(3);
        Assert.NotNull(find<LevelHintHandController>());
        // The purchase is saved, so a replay shows the button unlocked and opening the hint costs
        // nothing.
        play(0, 2);
        Assert.False(GameObject.Find("HintButton").transform.Find("Locked").gameObject.activeSelf);
        GameObject.Find("HintButton").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, GamePref.getCoin());
        Assert.True(GameObject.Find("Hint").activeInHierarchy);
        Assert.Empty(EngineHost.errors);
    }
}
