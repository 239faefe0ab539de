/*
 * Builds in code the scenes and prefabs that EngineHost serves: setUp resets the engine and shared
 * ids, makes the sprites, then registers a builder delegate for each scene name and prefab name,
 * and these builders run later when a scene or prefab is requested. Each builder creates just the
 * objects, child names, sibling order and components that the game's scripts find, so names here
 * must keep matching the lookups in those scripts and in Program. Controllers usually go on last,
 * after the children they look up exist, because in Unity AddComponent on an active object runs
 * Awake at once. Panels that should start hidden are deactivated only after they are built.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes and prefabs the engine would load, built in code with only the objects, children
/// and components the scripts look up. The start program and the tests both use them.
/// </summary>
public static class Scenes {

    /// <summary>
    /// Keys under which setUp registers the level select and level scene builders, next to
    /// SceneSwitch.MAIN_SCENE for the menu.
    /// </summary>
    public const string levelSelect = "Map1_Scene";
    public const string map1Playing = "Map1_Playing";

    /// <summary>
    /// isOpen in Program compares against levelEnabled by reference, so it must be the same object
    /// levelItem hands to each level button; every setUp call replaces these sprites with new
    /// objects.
    /// </summary>
    public static Sprite levelEnabled, levelLocked;
    /// <summary>
    /// Four sprites, Star0 to Star3, given as one shared array to every level button.
    /// </summary>
    public static Sprite[] starSprites;

    /// <summary>
    /// Empties the engine and registers every scene and prefab below; the scripts' Debug.Log lines
    /// are kept in EngineHost.log, not printed.
    /// </summary>
    public static void setUp() {
        // The engine is emptied first, so builders registered below replace anything left over
        // from an earlier run.
        EngineHost.reset();
        EngineHost.echo = false;
        // The ids are static and outlive scene loads, so they are set back to -1 here to keep a
        // previous run's map and level out of this one.
        GameGlobalEnviroment.mapID = -1;
        GameGlobalEnviroment.levelID = -1;
        levelEnabled = sprite("LevelEnabled");
        levelLocked = sprite("LevelLocked");
        starSprites = new[] { sprite("Star0"), sprite("Star1"), sprite("Star2"), sprite("Star3") };
        // Method groups are passed as builders; none of these scenes is built at this point.
        EngineHost.registerScene(SceneSwitch.MAIN_SCENE, mainMenu);
        EngineHost.registerScene(levelSelect, levelSelectScene);
        EngineHost.registerScene(map1Playing, playingScene);
        EngineHost.prefab("BackgroundMusic", backgroundMusic);
        EngineHost.prefab("ShopCoins", () => ui("ShopCoins", null, typeof(ShopCoinController)).gameObject);
        EngineHost.prefab("LevelComplete", levelComplete);
        // Registers "Map1Level_1" to "Map1Level_3", all with the same ballLevel builder, so the
        // three levels share one ball-and-goal layout.
        for (int i = 1; i <= 3; i++) {
            EngineHost.prefab("Map1Level_" + i, ballLevel);
        }
        EngineHost.prefab("StarExplode", () => new GameObject("StarExplode", typeof(ParticleSystem)));
        EngineHost.prefab("HintHand", hintHand);
        EngineHost.prefab("HintLineRenderer", () => ui("HintLineRenderer", null, typeof(LineRenderer)).gameObject);
        EngineHost.prefab("Box", () => ui("Box", null, typeof(Rigidbody2D), typeof(BoxCollider2D)).gameObject);
        EngineHost.prefab("Canon", canon);
        EngineHost.prefab("Rubber", rubber);
    }

    public static Sprite sprite(string name) {
        // A 4 by 4 texture with the whole rect and a centred pivot; the name is set because
        // Program prints it.
        Sprite s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    /// <summary>An object with a RectTransform under parent, keeping its local pose.</summary>
    public static RectTransform ui(string name, Transform parent, params Type[] components) {
        // Every object is made with a RectTransform, which is why the cast at the end holds; with
        // a null parent it stays a root object.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) {
            go.transform.SetParent(parent, false);
        }
        // Components are added in the order given, after the RectTransform.
        foreach (Type type in components) {
            go.AddComponent(type);
        }
        return (RectTransform)go.transform;
    }

    public static Text text(string name, Transform parent, string value) {
        Text t = ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = value;
        return t;
    }

    public static Button button(string name, Transform parent) {
        // Image is added before Button, so the button has its graphic already in place.
        return ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
    }

    public static RectTransform canvas(float width = 1280, float height = 720) {
        // A root object named "Canvas"; the default size 1280 by 720 matches the level holder and
        // the level prefab.
        RectTransform canvas = ui("Canvas", null, typeof(Canvas));
        canvas.sizeDelta = new Vector2(width, height);
        return canvas;
    }

    public static Camera mainCamera() {
        GameObject go = new GameObject("Main Camera", typeof(Camera));
        // The MainCamera tag is what Camera.main looks for; z -10 places the camera in front of
        // the z 0 plane, where every object here sits.
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        return go.GetComponent<Camera>();
    }

    /// <summary>The coin board: child 0 the coin text, "Icon" where flying coins land.</summary>
    public static CoinController coinBoard(string name, Transform parent, Type type) {
        // "Number" is created first, so it is child 0; a second "Icon" sits directly under the
        // board, apart from the one under the number.
        RectTransform board = ui(name, parent);
        Transform number = text("Number", board, "0").transform;
        ui("Icon", number, typeof(Image));
        ui("Icon", board, typeof(Image));
        // type must be CoinController or a subclass, otherwise the cast throws.
        return (CoinController)board.gameObject.AddComponent(type);
    }

    public static void mainMenu() {
        mainCamera();
        RectTransform canvas = Scenes.canvas();
        // Made again on each menu load; PurchaseInappHandler.Awake destroys a new copy when an
        // earlier instance is still kept.
        new GameObject("AdManager", typeof(AdManager));
        new GameObject("PurchaseInappHandler", typeof(PurchaseInappHandler));
        coinBoard("CoinBoard", canvas, typeof(CoinBoardController));

        RectTransform maps = ui("Maps", canvas, typeof(ScrollRect), typeof(MapsPanelController));
        RectTransform content = ui("Content", maps, typeof(HorizontalLayoutGroup));
        // The scroll view's content is its own "Content" child, which holds the map buttons.
        maps.GetComponent<ScrollRect>().content = content;
        RectTransform unlock = ui("UnlockPanel", canvas);
        // The path UnlockPanel/Board/Content/Buttons is built before the panel is hidden and
        // handed to each map button.
        ui("Buttons", ui("Content", ui("Board", unlock)));
        unlock.gameObject.SetActive(false);
        // "Map 1" (mapID 0) gets requireMapID -1 and zero level and star needs; "Map 2" (mapID 1)
        // names map 0, level 9 and 20 stars; what these mean for the lock is up to
        // MapButtonController.
        mapButton(content, unlock, 0, -1, 0, 0);
        mapButton(content, unlock, 1, 0, 9, 20);

        dailyBonus(canvas);
    }

    public static MapButtonController mapButton(Transform content, Transform unlockPanel, int mapID, int requireMapID, int requireLevel, int requireStar) {
        // The name is one-based, "Map " + (mapID + 1), while the id stays zero-based, so mapID 0
        // is found as "Map 1".
        Button b = button("Map " + (mapID + 1), content);
        ui("Lock", b.transform, typeof(Image));
        MapButtonController map = b.gameObject.AddComponent<MapButtonController>();
        map.unlockPanel = unlockPanel;
        map.mapID = mapID;
        map.requireMapID = requireMapID;
        map.requireLevel = requireLevel;
        map.requireStar = requireStar;
        return map;
    }

    public static DailyBonusController dailyBonus(Transform canvas) {
        RectTransform bonus = ui("DailyBonus", canvas);
        // Background, panel, day texts and collected coins all start inactive.
        ui("Background", bonus, typeof(Image)).gameObject.SetActive(false);
        RectTransform panel = ui("Panel", bonus);
        panel.gameObject.SetActive(false);
        RectTransform content = ui("Content", panel);
        RectTransform number = ui("NumberOfCoin", content);
        // The "NumberOfCoin" holder has a text child of the same name, next to a "CoinIcon".
        text("NumberOfCoin", number, "");
        ui("CoinIcon", number, typeof(Image));
        RectTransform day = ui("Day", ui("Items", content));
        text("Title", day, "").gameObject.SetActive(false);
        text("CoinsOfThisDay", day, "").gameObject.SetActive(false);
        text("Collected", day, "Collected").gameObject.SetActive(false);
        RectTransform coins = ui("CollectedCoins", panel);
        for (int i = 0; i < 3; i++) {
            // Three coin images placed at local x 0, 20 and 40.
            ui("Coin", coins, typeof(Image)).localPosition = new Vector3(i * 20, 0, 0);
        }
        coins.gameObject.SetActive(false);
        return bonus.gameObject.AddComponent<DailyBonusController>();
    }

    public static void levelSelectScene() {
        mainCamera();
        RectTransform canvas = Scenes.canvas();
        coinBoard("CoinBoard", canvas, typeof(CoinBoardController));
        text("Title", canvas, "").gameObject.AddComponent<Map1Scene_TitleController>();
        Map1_SelectLevelButtons select = ui("SelectLevel", canvas).gameObject.AddComponent<Map1_SelectLevelButtons>();
        // Loaded through the "BackgroundMusic" prefab name that setUp registers; the component is
        // read from the loaded object.
        select.backgroundMusic = Resources.Load<GameObject>("BackgroundMusic").GetComponent<AutomaticLoopAudioController>();

        RectTransform panel = ui("LevelPanel", canvas, typeof(ScrollRect));
        panel.sizeDelta = new Vector2(1280, 600);
        RectTransform levels = ui("Levels", panel, typeof(HorizontalLayoutGroup));
        panel.GetComponent<ScrollRect>().content = levels;
        // Sibling order in "Levels" is ClampLeft, LevelLayout, ClampRight, with the single level
        // item inside the 1000 by 500 layout.
        ui("ClampLeft", levels);
        RectTransform layout = ui("LevelLayout", levels);
        layout.sizeDelta = new Vector2(1000, 500);
        levelItem(layout);
        ui("ClampRight", levels);
        // The "Button" holder has the two arrow buttons "Left" and "Right" under the panel.
        RectTransform arrows = ui("Button", panel);
        button("Left", arrows);
        button("Right", arrows);
        // The panel controller is added after the levels and arrows under it exist.
        panel.gameObject.AddComponent<GameMap_LevelPanelController>();
        askPanel(canvas);
    }

    /// <summary>A level button: "Main" (image, number text, "Star") and the "Button" to press.</summary>
    public static void levelItem(Transform layout) {
        // Builds one item named "Level"; its controller receives the shared sprites from setUp.
        RectTransform item = ui("Level", layout);
        RectTransform main = ui("Main", item, typeof(Image));
        text("Number", main, "");
        ui("Star", main, typeof(Image));
        button("Button", item);
        GameMap_LevelButtonController controller = item.gameObject.AddComponent<GameMap_LevelButtonController>();
        controller._levelEnabled = levelEnabled;
        controller._levelLocked = levelLocked;
        controller.starSprite = starSprites;
    }

    public static AskPanelController askPanel(Transform canvas) {
        RectTransform panel = ui("AskPanel", canvas);
        text("LevelName", ui("Board", panel), "");
        // Path AskPanel/Buttons/Button/Name for the button label, and AskPanel/Board/LevelName for
        // the title.
        text("Name", button("Button", ui("Buttons", panel)).transform, "");
        Button close = button("Close", panel);
        AskPanelController ask = panel.gameObject.AddComponent<AskPanelController>();
        // Close hides the whole panel through a persistent listener rather than through a
        // controller method.
        close.onClick.addPersistentListener(() => panel.gameObject.SetActive(false));
        // Hidden only after AskPanelController is added, so the panel starts out of view.
        panel.gameObject.SetActive(false);
        return ask;
    }

    public static GameObject backgroundMusic() {
        GameObject music = new GameObject("BackgroundMusic", typeof(AudioSource));
        AutomaticLoopAudioController loop = music.AddComponent<AutomaticLoopAudioController>();
        // Takes the music name of map index 0, the first map.
        loop.audioName = GameSceneList.mapsInformation[0].backgroundMusics;
        return music;
    }

    /// <summary>
    /// The level scene: camera, line drawing, game state with its counter, coins, the hint
    /// button and the level holder that loads the chosen level's prefab.
    /// </summary>
    public static void playingScene() {
        mainCamera();
        RectTransform canvas = Scenes.canvas();
        LineManager lines = ui("LineManager", canvas).gameObject.AddComponent<LineManager>();
        // A fresh material with a 32 by 8 texture.
        lines.material = new Material();
        lines.material.mainTexture = new Texture2D(32, 8);
        lines.physic_material = new PhysicsMaterial2D();
        lines.lineSize = 4;
        lines.ignoreTouchTags = new[] { "NoDraw" };
        // Touches on objects tagged "NoDraw" are ignored, and "Goal" is listed as throughable for
        // the line manager.
        lines.throughableTags = new[] { "Goal" };

        // The level scene's coin board uses the plain CoinController under the name "CoinManager".
        CoinController coins = coinBoard("CoinManager", canvas, typeof(CoinController));
        RectTransform upper = ui("UpperCanvas", canvas);

        RectTransform counterObject = ui("Counter", canvas, typeof(Animator));
        Animator animator = counterObject.GetComponent<Animator>();
        // The two states, Idle of 1 second and Counting of 3 seconds, must carry the exact names
        // given to the counter below.
        animator.addState("Idle", AnimationClip.create("Idle", 1f));
        animator.addState("Counting", AnimationClip.create("Counting", 3f));
        LevelCompleteCounter counter = counterObject.gameObject.AddComponent<LevelCompleteCounter>();
        counter.idleAnimation = "Idle";
        counter.countingAnimation = "Counting";

        GameStateController state = ui("GameState", canvas).gameObject.AddComponent<GameStateController>();
        state.countTime = 1f;
        state.upperCanvas = upper;
        // Holds the loaded "LevelComplete" prefab's transform, not an instance of it.
        state.levelComplete = Resources.Load<GameObject>("LevelComplete").transform;
        state.counter = counter;

        RectTransform level = ui("Level", canvas);
        level.sizeDelta = new Vector2(1280, 720);
        // A 1280 by 720 holder whose GameInitializeLevel loads the chosen level's prefab.
        level.gameObject.AddComponent<GameInitializeLevel>();

        Button hint = button("HintButton", canvas);
        // The hint button's "Locked" overlay starts hidden; the button gets the scene's coin board
        // and the upper canvas.
        ui("Locked", hint.transform, typeof(Image)).gameObject.SetActive(false);
        HintButtonController hintButton = hint.gameObject.AddComponent<HintButtonController>();
        hintButton.coinController = coins;
        hintButton.canvas_2 = upper;
    }

    /// <summary>A level: a ball that wins inside the goal trigger, and the goal.</summary>
    public static GameObject ballLevel() {
        RectTransform level = ui("Level", null);
        level.sizeDelta = new Vector2(1280, 720);
        RectTransform ball = ui("Ball", level, typeof(Rigidbody2D), typeof(CircleCollider2D));
        // Ball at local (-300, 200) and goal at (300, -200): 600 units across and 400 down, so
        // Program moves the ball there instead of waiting for a fall.
        ball.localPosition = new Vector3(-300, 200, 0);
        ball.GetComponent<CircleCollider2D>().radius = 20;
        ball.tag = "Hunter";
        HunterController hunter = ball.gameObject.AddComponent<HunterController>();
        // The tags pair up: the ball, tagged "Hunter", looks for "Goal", and the goal, tagged
        // "Goal", looks for "Hunter".
        hunter.goalTags = new[] { "Goal" };
        hunter.breakTags = new[] { "Spike" };

        RectTransform goal = ui("Goal", level, typeof(BoxCollider2D), typeof(Animator));
        goal.localPosition = new Vector3(300, -200, 0);
        goal.tag = "Goal";
        BoxCollider2D box = goal.GetComponent<BoxCollider2D>();
        box.size = new Vector2(100, 100);
        // A 100 by 100 trigger, so contacts arrive as trigger callbacks rather than collisions.
        box.isTrigger = true;
        GoalController goalController = goal.gameObject.AddComponent<GoalController>();
        goalController.animCondition = "Goaled";
        goalController.hunterTags = new[] { "Hunter" };
        return level.gameObject;
    }

    /// <summary>
    /// The result screen: title, star row, parameter rows from a template, the buttons, and the
    /// cover ("Coater") over the screen.
    /// </summary>
    public static GameObject levelComplete() {
        RectTransform root = ui("LevelComplete", null);
        LevelCompleteController controller = root.gameObject.AddComponent<LevelCompleteController>();
        RectTransform background = ui("Background", root);
        RectTransform top = ui("Top", background);
        text("Text", ui("Title", top), "LEVEL COMPLETE!");
        // "Star" carries the AudioSource and no Image of its own; each of Star1 to Star3 holds one
        // "Image" child.
        RectTransform stars = ui("Star", top, typeof(AudioSource));
        for (int i = 0; i < 3; i++) {
            ui("Image", ui("Star" + (i + 1), stars), typeof(Image));
        }
        stars.gameObject.AddComponent<LevelComplete_StarController>();
        // One "Row" with "Label" and "Param" texts under "Parameter".
        RectTransform row = ui("Row", ui("Parameter", background));
        text("Label", row, "Label");
        text("Param", row, "0");
        RectTransform buttons = ui("Button", background);
        // Buttons are wired to the controller's own methods; Program finds them by the path
        // Background/Button/<name>.
        button("Next level Button", buttons).onClick.addPersistentListener(controller.nextLevelButton);
        button("Reset Button", buttons).onClick.addPersistentListener(controller.resetButton);
        button("Main menu Button", buttons).onClick.addPersistentListener(controller.mainMenuButton);
        // The cover spans the full 1280 by 720 screen with a collider and starts inactive.
        RectTransform coater = ui("Coater", root, typeof(Image), typeof(BoxCollider2D));
        coater.sizeDelta = new Vector2(1280, 720);
        coater.gameObject.SetActive(false);
        return root.gameObject;
    }

    /// <summary>The hint's hand: the "Touch" and "Hand" children, each with its Animator.</summary>
    public static GameObject hintHand() {
        RectTransform hand = ui("HintHand", null);
        // "Touch" comes first and "Hand" second, each with its own Animator.
        ui("Touch", hand, typeof(Animator));
        ui("Hand", hand, typeof(Animator));
        hand.gameObject.AddComponent<LevelHintHandController>();
        return hand.gameObject;
    }

    /// <summary>
    /// The cannon item: "Base", then the "Frame" that turns, holding the bullet, the barrel and the
    /// path preview.
    /// </summary>
    public static GameObject canon() {
        // The ActionTransform starts with running true, so the cannon is in play as soon as it is
        // made.
        RectTransform canon = ui("Canon", null, typeof(BoxCollider2D), typeof(ActionTransform));
        canon.sizeDelta = new Vector2(100, 100);
        // The collider matches the 100 by 100 rect.
        canon.GetComponent<BoxCollider2D>().size = new Vector2(100, 100);
        ui("Base", canon);
        RectTransform turn = ui("Frame", canon);
        // simulated false keeps the bullet's Rigidbody2D out of the physics step while it waits in
        // the frame.
        ui("Bullet", turn, typeof(Rigidbody2D), typeof(BulletController)).GetComponent<Rigidbody2D>().simulated = false;
        ui("Barrel", turn);
        ui("Suggest", turn, typeof(LineRenderer), typeof(SuggestController)).gameObject.SetActive(false);
        CanonController controller = canon.gameObject.AddComponent<CanonController>();
        controller.minimumVelocity = 100;
        controller.maximumVelocity = 1000;
        // The chained assignment sets both touchMagnitudeScale and bulletLoadTime to 1.
        controller.touchMagnitudeScale = controller.bulletLoadTime = 1;
        controller.bulletTag = "Bullet";
        return canon.gameObject;
    }

    /// <summary>
    /// The slingshot item: the band's two ends, the band, and the ball with its bullet and path
    /// preview.
    /// </summary>
    public static GameObject rubber() {
        RectTransform rubber = ui("Rubber", null, typeof(BoxCollider2D));
        rubber.sizeDelta = new Vector2(100, 100);
        rubber.GetComponent<BoxCollider2D>().size = new Vector2(100, 100);
        // The band ends sit at local x -50 and 50, the left and right edges of the 100-wide
        // collider.
        ui("S1", rubber).localPosition = new Vector3(-50, 0, 0);
        ui("S2", rubber).localPosition = new Vector3(50, 0, 0);
        ui("Band", rubber, typeof(LineRenderer), typeof(Rubber_LineController));
        RectTransform ball = ui("Ball", rubber, typeof(Rigidbody2D), typeof(ConstantForce2D));
        // The bullet sits inside the ball with physics off; the path preview under the ball starts
        // hidden.
        ui("Bullet", ball, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>().simulated = false;
        ui("Suggest", ball, typeof(LineRenderer), typeof(SuggestController)).gameObject.SetActive(false);
        RubberController controller = rubber.gameObject.AddComponent<RubberController>();
        controller.bulletLoadTime = 1;
        controller.touchScale = 0.5f;
        controller.maxForce = 300;
        controller.velocityScaleRatio = 2;
        return rubber.gameObject;
    }
}
