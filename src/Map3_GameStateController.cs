/*
 * Watches map 3 play every frame and ends the level as either a win or a loss. Characters are
 * added through addAsSatisfyCharacter and addAsFailableCharacter. Update checks failure first.
 * While the win condition holds it counts up, and it wins once the condition has held for
 * countTime seconds. Both outcomes build the level-complete panel from Map3_GoalController's
 * owned-object count, set gameCompleted so only one ending runs, and destroy this object.
 */
using UnityEngine;

public class Map3_GameStateController : MonoBehaviour
{

    /// <summary>
    /// Grows by one slot per add. Both arrays start empty rather than null so the add methods can
    /// read Length.
    /// </summary>
    CharacterInterface[] satisfyCharacters = new CharacterInterface[0];
    CharacterInterface[] failableCharacter = new CharacterInterface[0];
    /// <summary>
    /// Seconds the win condition must hold without a break before gameComplete runs.
    /// </summary>
    public float countTime;
    private bool gameCompleted; 
    public RectTransform upperCanvas;
    public Transform levelComplete;
    public LevelCompleteCounter counter;
    /// <summary>
    /// Reset to 0 on any frame where the win condition fails, so the countdown starts over.
    /// </summary>
    private float currentCount;
    GoogleAnalyticsV3 googleanalytics;

    class Map3_GameCompleteParameter
    {
        public int numberOfStar, collectedCoin, collectedWood;

        public Map3_GameCompleteParameter(int numberOfStar, int collectedCoin, int collectedWood)
        {
            this.numberOfStar = numberOfStar;
            this.collectedCoin = collectedCoin;
            this.collectedWood = collectedWood;
        }
    }

    // Use this for initialization
    void Start()
    {
        googleanalytics = FindObjectOfType<GoogleAnalyticsV3>();
        if(googleanalytics != null)
        {
            googleanalytics.LogScreen("playing map 3");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // gameBreak runs first. It sets gameCompleted, so a gameComplete later in the same frame
        // returns at once. Destroy takes effect only after the frame.
        if (isAvailableForGameOver())
        {
            gameBreak();
        }
        if (isAvailableForGameComplete())
        {
            currentCount += Time.deltaTime;
            counter.Count();
            if (currentCount >= countTime)
            {
                gameComplete();
            }
        }
        else
        {
            counter.stopCount();
            currentCount = 0;
        }
    }

    /// <summary>
    /// Takes stars and bonus coins from getCurrentParameter and saves both through prefUpdate.
    /// Total Coin adds the bonus to coinController.currentCoin as read before updateUI.
    /// </summary>
    void gameComplete()
    {
        if (gameCompleted)
        {
            return;
        }
        var coinController = GameObject.Find("CoinManager").GetComponent<CoinController>();
        gameCompleted = true;
        Map3_GameCompleteParameter parameter = getCurrentParameter();
        int addedCoin = parameter.collectedCoin;
        int totalCoin = coinController.currentCoin + addedCoin;
        prefUpdate(parameter.numberOfStar, addedCoin);
        var tf = Instantiate(levelComplete, upperCanvas);
        LevelCompleteController levelCompleteController = tf.GetComponent<LevelCompleteController>();
        var maps = GameSceneList.mapsInformation;
        var currentMap = maps[GameGlobalEnviroment.mapID];
        // levelFinish is true on the map's last level, index numberOfLevel - 1, or any index
        // beyond it.
        levelCompleteController.levelFinish = (GameGlobalEnviroment.levelID >= currentMap.numberOfLevel - 1);
        levelCompleteController.numberOfStar = parameter.numberOfStar;
        levelCompleteController.parameters = new LevelCompleteController.LevelComplete_Parameter[] { new LevelCompleteController.LevelComplete_Parameter("WOODS", parameter.collectedWood.ToString(), null, "32B000FF"), new LevelCompleteController.LevelComplete_Parameter("Collected Coin", addedCoin.ToString()), new LevelCompleteController.LevelComplete_Parameter("Total Coin", totalCoin.ToString()) };
        counter.stopCount();
        coinController.updateUI(0f, 0.6f);
        // Destroying this object stops Update, so neither ending can run again.
        Destroy(gameObject);
    }

    /// <summary>
    /// Adds the bonus coins first, then only the star gain over the stored best, which is floored
    /// at 0. Example: stored 2 and now 3 adds 1 star.
    /// </summary>
    private void prefUpdate(int starNumber, int coinNumber)
    {
        GamePref.addCoin(coinNumber);
        int lastNumberOfStar = Mathf.Max(GamePref.getStarPerLevel(GameGlobalEnviroment.mapID, GameGlobalEnviroment.levelID), 0);
        if (lastNumberOfStar <= starNumber)
        {
            GamePref.addStar(GameGlobalEnviroment.mapID, GameGlobalEnviroment.levelID, starNumber - lastNumberOfStar);
        }
    }

    /// <summary>
    /// Maps owned objects to stars: 0–1 gives 0, 2–3 gives 1, 4–5 gives 2, and 6 gives 3. Each
    /// object past 6 adds 10 coins on top of 3 stars. Example: 8 owned gives 3 stars and 20 coins.
    /// The wood count is the owned count itself.
    /// </summary>
    Map3_GameCompleteParameter getCurrentParameter()
    {
        Map3_GoalController goalController = FindObjectOfType<Map3_GoalController>();
        int starNumber = 0, coinNumber = 0;
        int ownedObject = goalController.getOwnedObjects();
        if (ownedObject < 2)
        {
            starNumber = 0;
        }
        else
        if (ownedObject < 4)
        {
            starNumber = 1;
        }
        else
        if (ownedObject < 6)
        {
            starNumber = 2;
        }
        else
        if (ownedObject == 6)
        {
            starNumber = 3;
        }
        else
        if (ownedObject > 6)
        {
            starNumber = 3;
            coinNumber += (ownedObject - 6) * 10;
        }
        return new Map3_GameCompleteParameter(starNumber, coinNumber, ownedObject);
    }

    /// <summary>
    /// The loss path shows the same panel with win false and 0 stars and saves nothing to GamePref.
    /// Its coin lines show coinController.addedCoin and the stored total.
    /// </summary>
    void gameBreak()
    {
        if (gameCompleted)
        {
            return;
        }
        gameCompleted = true;
        var coinController = GameObject.Find("CoinManager").GetComponent<CoinController>();
        var parameter = getCurrentParameter();
        int addedCoin = coinController.addedCoin;
        int totalCoin = GamePref.getCoin();
        var tf = Instantiate(levelComplete, upperCanvas);
        LevelCompleteController levelCompleteController = tf.GetComponent<LevelCompleteController>();
        levelCompleteController.win = false;
        levelCompleteController.numberOfStar = 0;
        levelCompleteController.parameters = new LevelCompleteController.LevelComplete_Parameter[] { new LevelCompleteController.LevelComplete_Parameter("WOODS", parameter.collectedWood.ToString(), null, "32B000FF"), new LevelCompleteController.LevelComplete_Parameter("Collected Coin", addedCoin.ToString()), new LevelCompleteController.LevelComplete_Parameter("Total Coin", totalCoin.ToString()) };
        counter.stopCount();
        Destroy(gameObject);
    }

    /// <summary>
    /// True when at least one satisfy character has Satisfy status and every satisfy character is
    /// idle. An empty or null list never counts as complete.
    /// </summary>
    public bool isAvailableForGameComplete()
    {
        if (satisfyCharacters == null || satisfyCharacters.Length == 0)
        {
            return false;
        }

        //check if one character on goal
        bool result = false;
        foreach (CharacterInterface character in satisfyCharacters)
        {
            if (character.collisionStatus == CharacterInterface.CharacterStatus.Satisfy)
            {
                result = true;
                break;
            }
        }
        // Checks every character, so one character that is not idle cancels a Satisfy found above.
        foreach (CharacterInterface character in satisfyCharacters)
        {
            if (!character.isIdle())
            {
                result = false;
            }
        }
        return result;
    }

    public bool isAvailableForGameOver()
    {
        if (satisfyCharacters == null || satisfyCharacters.Length == 0)
        {
            return false;
        }
        // Starts true and is cleared by the first character found above the line.
        bool isOutOfBoundary = true;
        //check boundary
        RectTransform canvas = UniGOFunc.getParent(transform, typeof(Canvas)).GetComponent<RectTransform>();
        if (isOutOfBoundary)
        {
            foreach (CharacterInterface character in satisfyCharacters)
            {
                // The line is canvas.rect.min shifted up by 170 in the canvas's local space, then
                // converted to world space so it can be compared with the world position.
                if (character.transform.position.y > canvas.TransformPoint(canvas.rect.min + new Vector2(0, 170)).y)
                {
                    isOutOfBoundary = false;
                    break;
                }
            }
        }
        if (isOutOfBoundary)
        {
            foreach (CharacterInterface character in satisfyCharacters)
            {
                if (!character.isIdle())
                {
                    isOutOfBoundary = false;
                }
            }
            if (isOutOfBoundary)
            {
                return true;
            }
        }
        if (failableCharacter == null || failableCharacter.Length == 0)
        {
            return false;
        }
        foreach (CharacterInterface character in failableCharacter)
        {
            if (character.collisionStatus == CharacterInterface.CharacterStatus.Failed)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Copies the array into one a slot longer and appends the character. A null character is
    /// ignored; a duplicate is appended again.
    /// </summary>
    public void addAsSatisfyCharacter(CharacterInterface character)
    {
        if (character == null)
        {
            return;
        }
        CharacterInterface[] result = new CharacterInterface[satisfyCharacters.Length + 1];
        for (int i = 0; i < satisfyCharacters.Length; i++)
        {
            result[i] = satisfyCharacters[i];
        }
        result[result.Length - 1] = character;
        satisfyCharacters = result;
    }

    /// <summary>
    /// Works the same way as addAsSatisfyCharacter, for the characters whose Failed status ends the
    /// game.
    /// </summary>
    public void addAsFailableCharacter(CharacterInterface character)
    {
        if (character == null)
        {
            return;
        }
        CharacterInterface[] result = new CharacterInterface[failableCharacter.Length + 1];
        for (int i = 0; i < failableCharacter.Length; i++)
        {
            result[i] = failableCharacter[i];
        }
        result[result.Length - 1] = character;
        failableCharacter = result;
    }
}
