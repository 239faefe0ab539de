/*
 * Builds small Unity scenes for maps 3 to 6 and drives them frame by frame through EngineHost to
 * check when a level is won or lost, what the result screen shows and which stars and coins are
 * saved. Scene helpers store the objects they create in shared static fields, so each test reads
 * the scene its last setup call built. The map3 scenes count stacked pieces. The map4 scenes draw
 * one line to start play and then feed collisions or triggers to a goal. Tests advance time with
 * frame, frames and runFor and read the result through the result helper.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Map3to6Tests {
    /// <summary>
    /// Each scene build overwrites these fields, so a test that builds two scenes in turn only
    /// reaches the second one's objects after the second call.
    /// </summary>
    static RectTransform canvas, upper, goal, ball, star, coin;
    static LevelCompleteCounter counter;
    static GameObject[] pieces;
    static Image wall;
    static readonly string[] hunter = { "Hunter" };

    /// <summary>
    /// Scenes.setUp runs first and the map and level ids are set before the build, so components
    /// created inside the callback already see them. The camera, canvas, coin board and upper
    /// canvas are made before the map-specific build callback, which may use canvas and upper. The
    /// two frames afterwards let the new components start.
    /// </summary>
    static void scene(int map, System.Action build) {
        Scenes.setUp();
        // This is the same index later used to read saved stars, so map3 scenes built with 2 are
        // checked with getStarPerLevel(2, 0).
        GameGlobalEnviroment.mapID = map;
        GameGlobalEnviroment.levelID = 0;
        EngineHost.build(() => {
            Scenes.mainCamera();
            canvas = Scenes.canvas();
            Scenes.coinBoard("CoinManager", canvas, typeof(CoinController));
            upper = Scenes.ui("UpperCanvas", canvas);
            build();
        });
        EngineHost.frames(2);
    }

    /// <summary>
    /// The Idle clip lasts 1 second and the Counting clip 3 seconds. The new counter is also stored
    /// in the shared counter field, which the map4 builder relies on because it ignores the return
    /// value.
    /// </summary>
    static LevelCompleteCounter counterIn(Transform parent, string name) {
        Animator a = Scenes.ui(name, parent, typeof(Animator)).GetComponent<Animator>();
        a.addState("Idle", AnimationClip.create("Idle", 1f));
        a.addState("Counting", AnimationClip.create("Counting", 3f));
        counter = a.gameObject.AddComponent<LevelCompleteCounter>();
        counter.idleAnimation = "Idle";
        counter.countingAnimation = "Counting";
        return counter;
    }

    // Map 3: n pieces in the goal's OwningArea at height y (the first moving at v), one more outside.
    static void map3(int n, float y = -100, float v = 0) {
        scene(2, () => {
            goal = Scenes.ui("Goal", canvas, typeof(BoxCollider2D), typeof(Animator));
            goal.tag = "Goal";
            goal.localPosition = new Vector3(0, -150, 0);
            // Pieces placed at x 0 near this goal are the ones the goal can count as owned.
            Scenes.ui("OwningArea", goal, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(300, 300);
            Map3_GoalController g = goal.gameObject.AddComponent<Map3_GoalController>();
            g.hunterTags = new[] { "Piece" };
            g.animCondition = "Goaled";
            pieces = new GameObject[n + 1];
            for (int i = 0; i <= n; i++) {
                RectTransform p = Scenes.ui("Piece", canvas, typeof(Rigidbody2D), typeof(BoxCollider2D));
                p.tag = "Piece";
                // Pieces 0 to n-1 stack at x 0, and the extra piece goes to x -500, away from the
                // goal. With map3(8) the result row reads WOODS:8, so the outside piece is not
                // counted.
                p.localPosition = new Vector3(i < n ? 0 : -500, y, 0);
                CharacterInterface c = p.gameObject.AddComponent<CharacterInterface>();
                c.goalTags = new[] { "Goal" };
                c.breakTags = new[] { "Spike" };
                pieces[i] = p.gameObject;
            }
            // Only the first piece gets the optional horizontal speed, so one moving piece can
            // hold up or delay the outcome.
            speed(pieces[0], v);
            Map3_GameStateController s = Scenes.ui("GameState", canvas).gameObject.AddComponent<Map3_GameStateController>();
            // A one-second count. The win test sees no result at 0.9 s and sees one at 1.2 s.
            s.countTime = 1;
            s.upperCanvas = upper;
            // The result screen comes from the LevelComplete prefab. The result helper asserts
            // that it ends up under the upper canvas.
            s.levelComplete = Resources.Load<GameObject>("LevelComplete").transform;
            s.counter = counterIn(canvas, "Counter");
        });
    }

    // Maps 4-6: a trigger or solid goal at (300, 0), a hunter that can fall out, a coin, the
    // completion effects, then a line is drawn, which starts the time.
    static void map4(int map, bool trigger, float ballY, bool noneCount = false) {
        scene(map, () => {
            LineManager lines = Scenes.ui("LineManager", canvas).gameObject.AddComponent<LineManager>();
            lines.material = new Material();
            // The line manager gets a material with a 32 by 8 texture, which the line drawn at the
            // end of map4 uses.
            lines.material.mainTexture = new Texture2D(32, 8);
            goal = Scenes.ui("Goal", canvas, typeof(BoxCollider2D), typeof(Animator));
            goal.localPosition = new Vector3(300, 0, 0);
            // The trigger flag decides which goal controller is added. Only the solid one has the
            // noneCountAtComplete switch.
            goal.GetComponent<BoxCollider2D>().isTrigger = trigger;
            Scenes.ui("OwningArea", goal, typeof(BoxCollider2D));
            if (trigger) {
                goal.gameObject.AddComponent<Map4_TriggerGoalConroller>().hunterTags = hunter;
            } else {
                Map4_SolidGoalController s = goal.gameObject.AddComponent<Map4_SolidGoalController>();
                s.hunterTags = hunter;
                s.noneCountAtComplete = noneCount;
            }
            // The ball carries ConditionFallout. Tests that place it at y -500 expect a loss
            // unless a forced win has already happened.
            ball = Scenes.ui("Ball", canvas, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(ConditionFallout));
            ball.tag = "Hunter";
            ball.localPosition = new Vector3(300, ballY, 0);
            coin = Scenes.ui("Coin", canvas, typeof(CircleCollider2D), typeof(AudioSource));
            coin.gameObject.AddComponent<CoinElementController>().hunterTags = hunter;
            wall = Scenes.ui("Wall", canvas, typeof(Image), typeof(WallGoalAnimateAtGameComplete)).GetComponent<Image>();
            star = Scenes.ui("Star", canvas, typeof(ParticleAtGameComplete));
            counterIn(upper, "LevelCompleteCounter");
            Scenes.ui("GameState", canvas).gameObject.AddComponent<Map4_GameStateController>().upperCanvas = upper;
        });
        // A press, two moves and a release from (50, 50) to (250, 50) draw one line, which shows
        // up as LINES:1. After it, Time.timeScale reads 1.
        EngineHost.press(new Vector2(50, 50));
        EngineHost.moveMouse(new Vector2(150, 50));
        EngineHost.moveMouse(new Vector2(250, 50));
        EngineHost.release(new Vector2(250, 50));
        EngineHost.frames(6);
    }

    /// <summary>
    /// Sends OnCollisionEnter2D to both objects, each naming the other, the same way two real
    /// colliders would both be notified.
    /// </summary>
    static void touch(GameObject a, GameObject b) {
        a.SendMessage("OnCollisionEnter2D", new Collision2D(b));
        b.SendMessage("OnCollisionEnter2D", new Collision2D(a));
    }

    /// <summary>
    /// Sets only the x velocity. Tests give a piece or the ball 20 to keep it moving and 0 to bring
    /// it to rest.
    /// </summary>
    static void speed(GameObject go, float v) {
        go.GetComponent<Rigidbody2D>().velocity = new Vector2(v, 0);
    }

    // The result screen's title and rows, or null when none is shown.
    static string result() {
        // Returns null while no result screen exists, so tests can assert that nothing is shown
        // yet.
        LevelCompleteController r = Object.FindObjectOfType<LevelCompleteController>();
        if (r == null) {
            return null;
        }
        Assert.Same(upper, r.transform.parent);
        // The string is the title followed by " Label:Param" for each row in child order, for
        // example "LEVEL COMPLETE! WOODS:8 Collected Coin:20 Total Coin:20".
        string s = r.transform.Find("Background/Top/Title/Text").GetComponent<Text>().text;
        foreach (Transform row in r.transform.Find("Background/Parameter")) {
            s += " " + row.Find("Label").GetComponent<Text>().text + ":" + row.Find("Param").GetComponent<Text>().text;
        }
        return s;
    }

    [Fact]
    public void stackingEightPiecesWinsThreeStarsAndTwentyCoins() {
        map3(8);
        // One touch on the bottom piece is enough to set Goaled and start the counter. The other
        // seven pieces rest at the same spot.
        touch(pieces[0], goal.gameObject);
        EngineHost.frame();
        Assert.True(goal.GetComponent<Animator>().GetBool("Goaled"));
        Assert.True(counter.Counting());
        // 0.9 s is inside the one-second count and 1.2 s is past it, so the screen should show up
        // only between these two checks.
        EngineHost.runFor(0.9f);
        Assert.Null(result());
        EngineHost.runFor(0.3f);
        Assert.Equal("LEVEL COMPLETE! WOODS:8 Collected Coin:20 Total Coin:20", result());
        // Eight pieces give 3 stars and 20 coins, and the coins also reach the saved total.
        Assert.Equal(3, GamePref.getStarPerLevel(2, 0));
        Assert.Equal(20, GamePref.getCoin());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void oneOwnedPieceWinsWithNoStarsAndStillMarksTheLevelPlayed() {
        map3(1);
        touch(pieces[0], goal.gameObject);
        EngineHost.runFor(1.2f);
        Assert.Equal(0, Object.FindObjectOfType<LevelCompleteController>().numberOfStar);
        // A win with one piece saves 0 stars, not the -1 that the lose tests expect, and pays no
        // coins.
        Assert.Equal(0, GamePref.getStarPerLevel(2, 0));
        Assert.Equal(0, GamePref.getCoin());
    }

    [Fact]
    public void aWinNeedsEveryPieceAtRestForTheWholeCount() {
        map3(3);
        touch(pieces[0], goal.gameObject);
        // The second piece keeps moving, so for 1.5 s nothing counts. Once it stops, counting
        // starts within half a second.
        speed(pieces[1], 20);
        EngineHost.runFor(1.5f);
        Assert.Null(result());
        Assert.False(counter.Counting());
        speed(pieces[1], 0);
        EngineHost.runFor(0.5f);
        Assert.True(counter.Counting());
        // The bottom piece leaves the goal and touches it again, so the count starts over. The
        // result is still absent 0.8 s after the new touch and present 1.1 s after it.
        pieces[0].SendMessage("OnCollisionExit2D", new Collision2D(goal.gameObject));
        EngineHost.frame();
        touch(pieces[0], goal.gameObject);
        EngineHost.runFor(0.8f);
        Assert.Null(result());
        EngineHost.runFor(0.3f);
        Assert.StartsWith("LEVEL COMPLETE!", result());
    }

    [Fact]
    public void lowPiecesAtRestOrAFailedPieceLose() {
        // Two pieces at y -250, the first moving at 20. There is no result while it moves, and a
        // LEVEL FAILED screen with star -1 once it stops.
        map3(2, -250, 20);
        Assert.Null(result());
        speed(pieces[0], 0);
        EngineHost.frames(2);
        Assert.Equal("LEVEL FAILED! WOODS:2 Collected Coin:0 Total Coin:0", result());
        Assert.Equal(-1, GamePref.getStarPerLevel(2, 0));

        map3(2);
        // A collision with an object tagged Spike, which is in each piece's breakTags, ends the
        // second scene in a loss.
        GameObject spike = new GameObject("Spike");
        spike.tag = "Spike";
        pieces[1].SendMessage("OnCollisionEnter2D", new Collision2D(spike));
        EngineHost.frames(2);
        Assert.StartsWith("LEVEL FAILED!", result());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void aHunterAtRestInTheTriggerGoalCountsThenWinsWithTheEffects() {
        map4(3, true, 30);
        Assert.Equal(1f, Time.timeScale);
        // The ball collects the coin before entering the goal, which gives the 10 coins on the
        // result screen.
        coin.SendMessage("OnTriggerEnter2D", ball.GetComponent<Collider2D>());
        EngineHost.runFor(0.3f);
        goal.SendMessage("OnTriggerEnter2D", ball.GetComponent<Collider2D>());
        EngineHost.frame();
        Assert.True(counter.Counting());
        Assert.True(goal.GetComponent<Animator>().GetBool("Goaled"));
        Assert.Null(result());
        // The test calls countCompleted directly instead of waiting for the counting animation to
        // end.
        counter.countCompleted();
        EngineHost.frames(2);
        Assert.Equal("LEVEL COMPLETE! LINES:1 Collected Coin:10 Total Coin:10", result());
        Assert.Equal(3, GamePref.getStarPerLevel(3, 0));
        // On a win the wall turns red, the star object gets a ParticleSystem and the map's game
        // state controller is removed.
        Assert.Equal(Color.red, wall.color);
        Assert.NotNull(star.GetComponentInChildren<ParticleSystem>());
        Assert.Null(Object.FindObjectOfType<Map4_GameStateController>());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void conditionsNeedAllOrASelfishOneAndCountBeatsForce() {
        // Uses a bare GameController with two completion and two game-over conditions and no map
        // scene.
        Scenes.setUp();
        GameObject go = new GameObject("Game", typeof(GameController));
        GameConditionCompleteCharacter a = go.AddComponent<GameConditionCompleteCharacter>();
        GameConditionCompleteCharacter b = go.AddComponent<GameConditionCompleteCharacter>();
        GameConditionOverCharacter o = go.AddComponent<GameConditionOverCharacter>();
        go.AddComponent<GameConditionOverCharacter>();
        EngineHost.frame();
        GameController g = go.GetComponent<GameController>();
        a.isAvailableForGameComplete = true;
        a.isGameCompleteCount = false;
        o.isAvailableForGameOver = true;
        // With only one of the two conditions available and none selfish, both answers are no.
        Assert.Equal(GameController.GameAffectStatus.no, g.isAvailableForGameComplete());
        Assert.Equal(GameController.GameAffectStatus.no, g.isAvailabeForGameOver());
        a.isSelfishAtGameComplete = o.isSelfishAtGameOver = true;
        // A selfish available condition turns the answer into force, even though its partner is
        // not available.
        Assert.Equal(GameController.GameAffectStatus.force, g.isAvailableForGameComplete());
        Assert.Equal(GameController.GameAffectStatus.force, g.isAvailabeForGameOver());
        a.isSelfishAtGameComplete = false;
        // Once both completion conditions are available, or the selfish game-over condition also
        // counts, the answer becomes count. So count takes priority over force.
        b.isAvailableForGameComplete = o.isGameOverCount = true;
        Assert.Equal(GameController.GameAffectStatus.count, g.isAvailableForGameComplete());
        Assert.Equal(GameController.GameAffectStatus.count, g.isAvailabeForGameOver());
    }

    [Fact]
    public void aForcedWinComesBeforeAForcedLossAndBothWaitTheDelay() {
        map4(5, false, 30, true);
        // The ball first hits the solid goal and is then moved to y -500. The test expects the win
        // to hold over the fall-out loss.
        ball.localPosition = new Vector3(300, -500, 0);
        goal.SendMessage("OnCollisionEnter2D", new Collision2D(ball.gameObject));
        // The forced outcome appears after a delay of between 2.4 s and 2.6 s.
        EngineHost.runFor(2.4f);
        Assert.Null(result());
        EngineHost.runFor(0.2f);
        Assert.StartsWith("LEVEL COMPLETE!", result());
        Assert.Equal(Color.red, wall.color);
        Assert.NotNull(star.GetComponentInChildren<ParticleSystem>());
        Assert.Null(Object.FindObjectOfType<Map4_GameStateController>());

        // Here the ball starts at y -500 and never hits the goal, so only the loss applies. It
        // saves star -1 and leaves the wall white.
        map4(5, false, -500, true);
        EngineHost.runFor(2.6f);
        Assert.StartsWith("LEVEL FAILED!", result());
        Assert.Equal(-1, GamePref.getStarPerLevel(5, 0));
        Assert.Equal(Color.white, wall.color);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void aSolidGoalCountsWhileOwnedAndACountedLossFails() {
        map4(4, false, 30);
        // While the ball is owned by the solid goal, the counter runs. When the ball leaves
        // OwningArea, counting stops.
        goal.SendMessage("OnCollisionEnter2D", new Collision2D(ball.gameObject));
        EngineHost.frame();
        Assert.True(counter.Counting());
        goal.Find("OwningArea").SendMessage("OnTriggerExit2D", ball.GetComponent<Collider2D>());
        EngineHost.frame();
        Assert.False(counter.Counting());
        // A condition that is selfish, counting and available for game over starts the counter
        // again. Completing the count then gives a loss instead of a win.
        GameConditionOverCharacter over = Scenes.ui("Over", canvas).gameObject.AddComponent<GameConditionOverCharacter>();
        over.isGameOverCount = over.isSelfishAtGameOver = over.isAvailableForGameOver = true;
        EngineHost.frames(2);
        Assert.True(counter.Counting());
        counter.countCompleted();
        EngineHost.frames(2);
        Assert.StartsWith("LEVEL FAILED!", result());
    }

    [Fact]
    public void aHunterLeftBelowTheTriggerGoalLosesOnceAtRest() {
        map4(4, true, -100);
        // The ball sits below the trigger goal and keeps moving for 3 s with no result. Only 2.6 s
        // after it stops does the level fail.
        speed(ball.gameObject, 20);
        EngineHost.runFor(3f);
        Assert.Null(result());
        speed(ball.gameObject, 0);
        EngineHost.runFor(2.6f);
        Assert.StartsWith("LEVEL FAILED!", result());
        Assert.Empty(EngineHost.errors);
    }
}
