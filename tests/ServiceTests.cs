/*
 * Tests store purchases, ads, settings buttons, sound, the magnifier, background music, scene
 * navigation and analytics screen logging against the host's fake services. Most payments are
 * observed through payEvent, which both credits GamePref and records each amount in the paid list
 * in call order. Scenes are either the real menu scenes or small ones built inline or registered
 * with EngineHost.registerScene. Each test ends by checking that the host logged no errors.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using Store;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ServiceTests {
    /// <summary>
    /// Amounts paid through payEvent in this test's instance, checked as an exact sequence.
    /// </summary>
    private List<int> paid = new List<int>();

    private GlobalFunction.IntEvent payEvent() {
        // Both listeners get the same amount, so GamePref and paid can be compared against each
        // other.
        GlobalFunction.IntEvent e = new GlobalFunction.IntEvent();
        e.AddListener(GamePref.addCoin);
        e.AddListener(paid.Add);
        return e;
    }

    private static string scene() {
        return SceneManager.GetActiveScene().name;
    }

    private static void mainMenu() {
        EngineHost.loadScene(SceneSwitch.MAIN_SCENE);
        EngineHost.frames(2);
    }

    [Fact]
    public void buyingCoinsPaysTheButtonsPackOnlyWhenTheStorePays() {
        Scenes.setUp();
        mainMenu();
        int coins = GamePref.getCoin();
        // Without payNext(true) the store does not pay and the balance stays the same. After it,
        // pack 2 adds 8000.
        GlobalFunction.purchase(2, payEvent());
        Assert.Equal(coins, GamePref.getCoin());
        StoreService.payNext(true);
        GlobalFunction.purchase(2, payEvent());
        Assert.Equal(coins + 8000, GamePref.getCoin());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void adAndStoreHandlersStayOneAcrossSceneLoads() {
        Scenes.setUp();
        // A script reads Instance while the scene loads, before the manager's own Awake.
        EngineHost.build(() => { new GameObject("AdManager", typeof(AdManager)); Assert.NotNull(AdManager.Instance); });
        EngineHost.frame();
        Assert.Single(Object.FindObjectsOfType<AdManager>());
        // Two more menu loads must still leave one AdManager and one purchase handler.
        mainMenu();
        mainMenu();
        Assert.Single(Object.FindObjectsOfType<AdManager>());
        Assert.Single(Object.FindObjectsOfType<PurchaseInappHandler>());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void rewardedVideoPaysByResultAndLessFromTheFifthAdOfTheDay() {
        Scenes.setUp();
        mainMenu();
        GlobalFunction.IntEvent e = payEvent();
        // This first click comes before any ad is ready and pays nothing.
        GlobalFunction.videoButtonClicked(e);
        foreach (ShowResult r in new[] { ShowResult.Finished, ShowResult.Skipped, ShowResult.Failed, ShowResult.Finished, ShowResult.Skipped, ShowResult.Finished, ShowResult.Skipped }) {
            Advertisement.makeReady(r);
            GlobalFunction.videoButtonClicked(e);
        }
        // Finished pays 100 and Skipped pays 50 for the first four paid ads. Failed pays nothing.
        // After that, Finished pays 50 and Skipped pays 10.
        Assert.Equal(new[] { 100, 50, 100, 50, 50, 10 }, paid);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void rewardedVideoCountIsKeptForTheDayOnly() {
        Scenes.setUp();
        // A stored ad record that the test expects to be replaced. After one skipped ad it pays
        // the full 50 and the record ends in ":1".
        PlayerPrefs.SetString("adsunity", "19991:9");
        new GameObject("AdManager", typeof(AdManager));
        Advertisement.makeReady(ShowResult.Skipped);
        GlobalFunction.videoButtonClicked(payEvent());
        Assert.Equal(new[] { 50 }, paid);
        Assert.EndsWith(":1", PlayerPrefs.GetString("adsunity"));
    }

    [Fact]
    public void bannerShowsAndHidesAndAnInterstitialShowsOnceLoaded() {
        Scenes.setUp();
        // Hiding before any banner exists must not fail. Showing again reuses the same banner
        // object.
        GlobalFunction.showAds(false);
        GlobalFunction.showAds(true);
        BannerView banner = BannerView.last;
        Assert.True(banner.visible);
        GlobalFunction.showAds(false);
        Assert.False(banner.visible);
        GlobalFunction.showAds(true);
        Assert.True(banner.visible && banner == BannerView.last);
        GlobalFunction.showIntersitialAds();
        InterstitialAd ad = InterstitialAd.last;
        // A second request before the ad has loaded shows nothing and keeps the same ad.
        GlobalFunction.showIntersitialAds();
        Assert.True(ad.requested && !ad.shown && ad == InterstitialAd.last);
        ad.load();
        GlobalFunction.showIntersitialAds();
        // Once loaded, the ad is shown and destroyed, and a new one is requested at once.
        Assert.True(ad.shown && ad.destroyed && InterstitialAd.last.requested && ad != InterstitialAd.last);
        Assert.Single(Object.FindObjectsOfType<ShowAdmob>());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void settingAndRollButtonsShowTheirContentAndHideItASecondLater() {
        Scenes.setUp();
        foreach (System.Type type in new[] { typeof(SettingButtonController), typeof(RollButtonController) }) {
            GameObject go = new GameObject(type.Name, typeof(Animator));
            GameObject content = new GameObject("Content");
            content.transform.SetParent(go.transform);
            content.SetActive(false);
            go.AddComponent(type);
            // The first call shows the content and sets show. The second clears show but keeps the
            // content active for at least half a second.
            go.SendMessage("showSetting");
            Assert.True(content.activeSelf && go.GetComponent<Animator>().GetBool("show"));
            go.SendMessage("showSetting");
            EngineHost.runFor(0.5f);
            Assert.True(content.activeSelf && !go.GetComponent<Animator>().GetBool("show"));
            // Showing again during the hide keeps the content active. After hiding again, the
            // content is inactive by 1.1 s.
            go.SendMessage("showSetting");
            EngineHost.runFor(1f);
            Assert.True(content.activeSelf);
            go.SendMessage("showSetting");
            EngineHost.runFor(1.1f);
            Assert.False(content.activeSelf);
        }
        // The setting button's content is also scaled to zero after hiding.
        Assert.Equal(Vector3.zero, GameObject.Find("SettingButtonController").transform.Find("Content").localScale);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void soundRateMoreGamesAndAdminSettingsWork() {
        Scenes.setUp();
        Assert.True(GamePref.isSoundEnable());
        GamePref.setSoundEnable(false);
        Assert.Equal(0f, AudioListener.volume);
        // isSoundEnable also sets the volume back to 0 while sound is off, so an outside change to
        // 1 does not last.
        AudioListener.volume = 1f;
        Assert.False(GamePref.isSoundEnable());
        Assert.Equal(0f, AudioListener.volume);
        GamePref.setSoundEnable(true);
        Assert.True(GamePref.isSoundEnable() && AudioListener.volume == 1f);
        GlobalFunction.rateButtonClicked();
        GlobalFunction.moreGameClicked();
        // Rate and more-games open two store links in that order.
        Assert.Equal(2, Application.openedURLs.Count);
        Assert.Contains("play.google.com/store/apps/details?id=", Application.openedURLs[0]);
        Assert.Contains("play.google.com/store/apps/dev?id=", Application.openedURLs[1]);
        new GameObject("Admin").AddComponent<AdminButtonController>().openAdminScene();
        EngineHost.frame();
        Assert.Equal("AdminScene", scene());
    }

    private static void magnifierScene() {
        Scenes.mainCamera();
        RectTransform root = Scenes.ui("Magnify", Scenes.canvas(800, 600));
        RectTransform toggle = Scenes.ui("Toggle", root);
        toggle.sizeDelta = new Vector2(100, 100);
        // The toggle sits in the top-left corner of the 800 by 600 canvas. The press at (60, 540)
        // lands on it and must not open the magnifier.
        toggle.localPosition = new Vector3(-350, 250, 0);
        Scenes.ui("MagnifyOn", toggle);
        Scenes.ui("MagnifyOff", toggle);
        Scenes.ui("MiniCamera", root).gameObject.SetActive(false);
        Scenes.ui("Image", root, typeof(RawImage)).gameObject.SetActive(false);
        MagnifyController magnify = root.gameObject.AddComponent<MagnifyController>();
        magnify.button = toggle;
        toggle.gameObject.AddComponent<MagnifyButton>().magnify = magnify;
    }

    /// <summary>
    /// The mini view must appear on press and follow the pointer, then hide on release. After a
    /// move of -100, -100 it sits at the pointer minus (400, 300), which is half the canvas size.
    /// </summary>
    private static bool pressShowsMagnifier(Vector2 at) {
        EngineHost.press(at);
        EngineHost.frame();
        Transform mini = part("MiniCamera").transform;
        bool shown = mini.gameObject.activeSelf && part("Image").activeSelf;
        EngineHost.moveMouse(at + new Vector2(-100, -100));
        EngineHost.frame();
        shown = shown && mini.gameObject.activeSelf && (Vector2)mini.position == at + new Vector2(-500, -400);
        EngineHost.release(at);
        EngineHost.frame();
        return shown && !mini.gameObject.activeSelf;
    }

    private static GameObject part(string path) {
        return GameObject.Find("Canvas").transform.Find("Magnify/" + path).gameObject;
    }

    [Fact]
    public void magnifierFollowsThePointerWhilePressingOnlyWhenEnabled() {
        Scenes.setUp();
        EngineHost.registerScene("Magnify", magnifierScene);
        EngineHost.loadScene("Magnify");
        EngineHost.frame();
        // The magnifier starts off, so a press shows nothing. Turning it on shows MagnifyOn and
        // stays on after a scene reload.
        Assert.True(part("Toggle/MagnifyOff").activeSelf && !part("Toggle/MagnifyOn").activeSelf);
        Assert.False(pressShowsMagnifier(new Vector2(600, 400)));
        part("Toggle").GetComponent<MagnifyButton>().showMaginfy(true);
        Assert.True(part("Toggle/MagnifyOn").activeSelf && !part("Toggle/MagnifyOff").activeSelf);
        EngineHost.loadScene("Magnify");
        EngineHost.frame();
        Assert.True(part("Toggle/MagnifyOn").activeSelf);
        Assert.True(pressShowsMagnifier(new Vector2(600, 400)));
        EngineHost.press(new Vector2(60, 540));
        EngineHost.frame();
        Assert.False(part("MiniCamera").activeSelf);
        EngineHost.release(new Vector2(60, 540));
        EngineHost.frame();
        part("Toggle").GetComponent<MagnifyButton>().showMaginfy(false);
        // Turning the magnifier off deletes its saved key instead of storing false.
        Assert.False(PlayerPrefs.HasKey("Magnify"));
        Assert.False(pressShowsMagnifier(new Vector2(600, 400)));
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void backgroundMusicShufflesWithoutRepeatsAsOneCopyUntilDestroyed() {
        Scenes.setUp();
        string[] names = GameSceneList.mapsInformation[0].backgroundMusics;
        foreach (string n in names) {
            // Each track lasts 0.5 s, so 1200 frames should cycle through many tracks.
            EngineHost.registerResource(n, AudioClip.create(n, 0.5f));
        }
        EngineHost.loadScene(Scenes.levelSelect);
        EngineHost.frame();
        List<string> runs = new List<string>();
        int longest = 0, length = 0;
        for (int i = 0; i < 1200; i++) {
            EngineHost.frame();
            string clip = AutomaticLoopAudioController.instance.GetComponent<AudioSource>().clip.name;
            // A run is a stretch of frames with the same clip, and only its first frame adds an
            // entry. Back-to-back plays of one track merge into one run and push it toward the
            // 45-frame limit.
            length = runs.Count > 0 && runs.Last() == clip ? length + 1 : 1;
            longest = Mathf.Max(longest, length);
            if (length == 1) {
                runs.Add(clip);
            }
        }
        Assert.True(longest < 45 && runs.Count > 35);
        // Every track of map 0 must have played.
        Assert.Equal(names.OrderBy(n => n), runs.Distinct().OrderBy(n => n));
        EngineHost.loadScene(Scenes.levelSelect);
        EngineHost.frames(2);
        // Reloading the scene keeps a single player. stopBackgroundMusic removes it.
        Assert.Single(Object.FindObjectsOfType<AutomaticLoopAudioController>());
        Object.FindObjectOfType<Map1_SelectLevelButtons>().stopBackgroundMusic();
        EngineHost.frame();
        Assert.Empty(Object.FindObjectsOfType<AutomaticLoopAudioController>());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void levelSongReplacesTheRunnersSong() {
        Scenes.setUp();
        RectTransform canvas = Scenes.canvas();
        RectTransform runner = Scenes.ui("RunnableObject", Scenes.ui("Map2", canvas, typeof(Map2P2Function)), typeof(AudioSource));
        runner.gameObject.AddComponent<RunnableObjectController>().song = AudioClip.create("Song", 60);
        EngineHost.frame();
        Assert.Equal("Song", runner.GetComponent<AudioSource>().clip.name);
        // The runner under Map2 plays its own song until a LevelSongController appears. Then the
        // level's clip takes its place.
        new GameObject("Level").AddComponent<LevelSongController>().clip = AudioClip.create("LevelSong", 30);
        EngineHost.frame();
        Assert.Equal("LevelSong", runner.GetComponent<AudioSource>().clip.name);
        Assert.Empty(EngineHost.errors);
    }

    private static void afterInterstitial(System.Action go, string toScene, int map, int level) {
        // Each step loads the current interstitial, acts and expects the ad shown before the
        // target scene and ids are checked.
        InterstitialAd ad = InterstitialAd.last;
        ad.load();
        go();
        Assert.True(ad.shown);
        EngineHost.frames(2);
        Assert.Equal(toScene, scene());
        Assert.Equal(map, GameGlobalEnviroment.mapID);
        Assert.Equal(level, GameGlobalEnviroment.levelID);
    }

    private static System.Action result(string button) {
        return () => {
            // A LevelComplete prefab copy is made in the current scene and one of its buttons,
            // found by name, is pressed.
            Object.Instantiate(Resources.Load<GameObject>("LevelComplete"));
            EngineHost.frame();
            GameObject.Find("LevelComplete(Clone)/Background/Button/" + button).GetComponent<Button>().onClick.Invoke();
        };
    }

    [Fact]
    public void navigationLoadsTheRightSceneAndIdsAfterAnInterstitial() {
        Scenes.setUp();
        // Requests the first interstitial so InterstitialAd.last exists for the first step.
        GlobalFunction.showIntersitialAds();
        SceneSwitch.loadScene(0, 0);
        EngineHost.frames(2);
        // Next level from level 0 opens level 1. Reset and GameOver keep level 1. The back buttons
        // leave levelID at -1.
        afterInterstitial(result("Next level Button"), Scenes.map1Playing, 0, 1);
        afterInterstitial(result("Reset Button"), Scenes.map1Playing, 0, 1);
        afterInterstitial(() => new GameObject("GameOver").AddComponent<GameOver>().reset(), Scenes.map1Playing, 0, 1);
        afterInterstitial(() => new GameObject("Back").AddComponent<BackToMenuController>().backToMapMenu(), Scenes.levelSelect, 0, -1);
        afterInterstitial(() => new GameObject("Back").AddComponent<BackToMenuController>().backToMainMenu(), SceneSwitch.MAIN_SCENE, 0, -1);
        // From level 2, the result screen's main menu button goes to level select, not to the main
        // menu.
        SceneSwitch.loadScene(0, 2);
        EngineHost.frames(2);
        afterInterstitial(result("Main menu Button"), Scenes.levelSelect, 0, -1);
        Assert.Empty(EngineHost.errors);
    }

    private static void map2(Transform canvas) {
        RectTransform holder = Scenes.ui("Map2", canvas, typeof(Map2P2Function));
        RectTransform playing = Scenes.ui("Playing", holder);
        Scenes.ui("RunnableObject", playing, typeof(AudioSource), typeof(RunnableObjectController));
        GameObject failed = new GameObject("LevelFailed");
        failed.SetActive(false);
        Map2PlayingController controller = playing.gameObject.AddComponent<Map2PlayingController>();
        // The level failed object starts inactive and is linked to the playing controller along
        // with a tap-to-play button.
        controller.levelFailed = failed.AddComponent<Map2_LevelBreakController>();
        controller.tapToPlayButton = Scenes.button("TapToPlay", canvas);
    }

    [Fact]
    public void stateControllersLogTheirScreenWhenAnalyticsIsThere() {
        Scenes.setUp();
        EngineHost.registerScene("Analytics", () => {
            GoogleAnalyticsV3 analytics = new GameObject("GA").AddComponent<GoogleAnalyticsV3>();
            Scenes.playingScene();
            Transform canvas = GameObject.Find("Canvas").transform;
            Scenes.ui("Map3State", canvas).gameObject.AddComponent<Map3_GameStateController>().counter = Object.FindObjectOfType<LevelCompleteCounter>();
            map2(canvas);
        });
        EngineHost.loadScene("Analytics");
        EngineHost.frames(2);
        // The map 2 and map 3 controllers log one screen each, along with the screen from the
        // playing scene. Sorting makes the order irrelevant.
        Assert.Equal(new[] { "playing map 1", "playing map 2", "playing map 3" }, Object.FindObjectOfType<GoogleAnalyticsV3>().loggedScreens.OrderBy(s => s));
        Assert.Empty(EngineHost.errors);
    }
}
