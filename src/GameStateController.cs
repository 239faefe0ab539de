/*
 * Decides each frame whether the level is won or lost from the collision status of registered
 * characters. Any failable character reporting Failed ends it as a loss. If every satisfy
 * character reports Satisfy without a break for countTime seconds, it ends as a win, with the
 * counter animation shown while that time runs. Either ending builds the LevelComplete panel under
 * upperCanvas with line and coin figures, and only a win saves stars. Characters must be
 * registered through the addAs methods, since empty lists never win or lose.
 */
using System;
using UnityEngine;

public class GameStateController : MonoBehaviour {

    public float countTime;

    // dung de them vao danh sach de kiem tra game complete hay ko.
    private CharacterInterface[] satisfyCharacters = new CharacterInterface[0];
    // dung de them vao danh sach de kiem tra game over hay ko.
    private CharacterInterface[] failableCharacter = new CharacterInterface[0];

    /// <summary>
    /// Set by both ending paths, so whichever runs second returns without building a second panel.
    /// </summary>
    private bool gameCompleted = false;
    public RectTransform upperCanvas;
    public Transform levelComplete;
    public LevelCompleteCounter counter;

    /// <summary>
    /// Seconds the win condition has held without a break; reset to zero on any frame it fails.
    /// </summary>
    private float currentCount;

    private GoogleAnalyticsV3 googleanalytics;

    void Start() {
        googleanalytics = FindObjectOfType<GoogleAnalyticsV3>();
        if (googleanalytics != null) {
            googleanalytics.LogScreen("playing map 1");
        }
    }

    // Update is called once per frame
    void Update() {
        // Loss is checked first, so a fail and a finished win timer in the same frame end as a
        // loss; gameCompleted then makes gameComplete return.
        if (isAvailableForGameOver()) {
            gameBreak();
        }

        if (isAvailableForGameComplete()) {
            // Example: countTime 2 at 60 fps needs about 120 satisfied frames in a row; one
            // unsatisfied frame starts over.
            currentCount += Time.deltaTime;
            // Count returns at once while already counting, so calling it every frame restarts the
            // animation only after a stop or after its 3-second auto-hide.
            counter.Count();
            if (currentCount >= countTime) {
                gameComplete();
            }
        } else {
            counter.stopCount();
            currentCount = 0f;
        }
    }

    private void gameComplete() {
        if (gameCompleted) {
            return;
        }
        // Needs a scene object named exactly CoinManager with a CoinController, and a LineManager.
        CoinController coinManager = GameObject.Find("CoinManager").GetComponent<CoinController>();
        LineManager lineManager = FindObjectOfType<LineManager>();
        gameCompleted = true;
        int starNumber = getCurrentStar();
        int collectedCoin = coinManager.addedCoin;
        int totalCoin = GamePref.getCoin();
        int lineNumber = lineManager.lineCount;
        // Stars are saved before the panel is built; the coin total above was read before this
        // call.
        prefUpdate(starNumber, collectedCoin);
        Transform complete = Instantiate(levelComplete, upperCanvas);
        LevelCompleteController levelCompleteController = complete.GetComponent<LevelCompleteController>();
        GameSceneList.MapInformation[] maps = GameSceneList.mapsInformation;
        GameSceneList.MapInformation map = maps[GameGlobalEnviroment.mapID];
        // True on the map's last level, for example levelID 9 when numberOfLevel is 10; the panel
        // then removes its Next level button.
        levelCompleteController.levelFinish = GameGlobalEnviroment.levelID >= (map.numberOfLevel - 1);
        levelCompleteController.numberOfStar = starNumber;
        levelCompleteController.parameters = new LevelCompleteController.LevelComplete_Parameter[] {
            new LevelCompleteController.LevelComplete_Parameter("LINES",value:lineNumber.ToString(),valueColor:"32B000FF"),
            new LevelCompleteController.LevelComplete_Parameter("Collected Coin",value:collectedCoin.ToString()),
            new LevelCompleteController.LevelComplete_Parameter("Total Coin",value:totalCoin.ToString())
        };
        counter.stopCount();
        // The counter is stopped before this object is destroyed, which ends all further win and
        // loss checks.
        Destroy(gameObject);
    }

    /// <summary>
    /// Adds only the improvement over the saved stars for this map and level, and a stored negative
    /// value counts as zero. Example: saved 1 and new 3 adds 2; saved 3 and new 2 adds nothing.
    /// </summary>
    private void prefUpdate(int starNumber, int coinNumber) {
        int saveStarNumber = Mathf.Max(GamePref.getStarPerLevel(GameGlobalEnviroment.mapID, GameGlobalEnviroment.levelID), 0);
        if (saveStarNumber <= starNumber) {
            GamePref.addStar(GameGlobalEnviroment.mapID, GameGlobalEnviroment.levelID, starNumber - saveStarNumber);
        }
    }

    /// <summary>
    /// Maps line count to stars: 0 or 1 line gives 3, 2 to 3 give 2, 4 to 5 give 1, and more give
    /// 0. Example: 4 lines give 1 star.
    /// </summary>
    public int getCurrentStar() {
        LineManager lineManager = FindObjectOfType<LineManager>();
        float lineCount = lineManager.lineCount;
        if (lineCount <= 1) {
            return 3;
        } else if (lineCount <= 3) {
            return 2;
        } else if (lineCount <= 5) {
            return 1;
        }
        return 0;
    }

    private void gameBreak() {
        if (gameCompleted) {
            return;
        }
        CoinController coinManager = GameObject.Find("CoinManager").GetComponent<CoinController>();
        LineManager lineManager = FindObjectOfType<LineManager>();
        gameCompleted = true;
        // A loss always shows zero stars and saves nothing to GamePref.
        int starNumber = 0; // that bai
        int collectedCoin = coinManager.addedCoin;
        int totalCoin = GamePref.getCoin();
        int lineNumber = lineManager.lineCount;
        Transform complete = Instantiate(levelComplete, upperCanvas);
        LevelCompleteController levelCompleteController = complete.GetComponent<LevelCompleteController>();
        // With win false, the panel's title reads LEVEL FAILED and its Next level button is
        // removed, whatever levelFinish holds.
        levelCompleteController.win = false;
        levelCompleteController.numberOfStar = starNumber;
        levelCompleteController.parameters = new LevelCompleteController.LevelComplete_Parameter[] {
            new LevelCompleteController.LevelComplete_Parameter("LINES",value:lineNumber.ToString(),valueColor:"32B000FF"),
            new LevelCompleteController.LevelComplete_Parameter("Collected Coin",value:collectedCoin.ToString()),
            new LevelCompleteController.LevelComplete_Parameter("Total Coin",value:totalCoin.ToString())
        };
        counter.stopCount();
        Destroy(gameObject);
    }

    /// <summary>
    /// return whenever all character is available to win.
    /// </summary>
    /// <returns></returns>
    public bool isAvailableForGameComplete() {
        // An empty list never counts as won, so a level with no registered satisfy characters
        // cannot complete.
        if (satisfyCharacters == null || satisfyCharacters.Length == 0) {
            return false;
        }
        foreach (CharacterInterface ci in satisfyCharacters) {
            if (ci.collisionStatus != CharacterInterface.CharacterStatus.Satisfy) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// return whenever any character is available to lose.
    /// </summary>
    /// <returns></returns>
    public bool isAvailableForGameOver() {
        // One Failed character is enough; with none registered, the level cannot be lost this way.
        if (failableCharacter == null || failableCharacter.Length == 0) {
            return false;
        }
        foreach (CharacterInterface ci in failableCharacter) {
            if (ci.collisionStatus == CharacterInterface.CharacterStatus.Failed) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Ignores null, and duplicates are kept, so a character added twice is checked twice. Each
    /// call copies the array into a new one that is one longer.
    /// </summary>
    public void addAsSatisfyCharacter(CharacterInterface character) {
        if (character == null) {
            return;
        }
        CharacterInterface[] temp = new CharacterInterface[satisfyCharacters.Length + 1];
        for (int i = 0; i < satisfyCharacters.Length; i++) {
            temp[i] = satisfyCharacters[i];
        }
        temp[temp.Length - 1] = character;
        satisfyCharacters = temp;
    }

    /// <summary>
    /// Same growth pattern as the satisfy list, for characters whose Failed status ends the game.
    /// </summary>
    public void addAsFailableCharacter(CharacterInterface character) {
        if (character == null) {
            return;
        }
        CharacterInterface[] temp = new CharacterInterface[failableCharacter.Length + 1];
        for (int i = 0; i < failableCharacter.Length; i++) {
            temp[i] = failableCharacter[i];
        }
        temp[temp.Length - 1] = character;
        failableCharacter = temp;
    }
}
