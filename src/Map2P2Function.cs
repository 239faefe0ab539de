/*
 * Holds the level logic for a run. A static instance, set in Awake, lets stars and the runnable
 * object reach it. addStar saves a checkpoint and counts a star. gameComplete records the stars
 * and shows the level-complete panel once. RunnableObjectController.Start reads instance, which
 * works because every Awake in the scene runs before any Start.
 */
using UnityEngine;

public class Map2P2Function : MonoBehaviour
{

    public static Map2P2Function instance;
    public LevelCompleteController levelComplete;
    /// <summary>
    /// Counts the stars taken this run; addStar increments it. Kept out of serialization so it
    /// starts at 0.
    /// </summary>
    [System.NonSerialized]
    public int star = 0;
    public RunnableObjectController runnableObject;
    public Canvas upperCanvas;

    /// <summary>
    /// Cleared by the first gameComplete, so any later call returns at once.
    /// </summary>
    bool playing = true;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    public void toParent()
    {
        GlobalFunction.showIntersitialAds();
        SceneSwitch.loadParentScene();
    }

    public void restart()
    {
        SceneSwitch.loadScene();
    }

    /// <summary>
    /// Reads the stored coin total before saving anything. prefUpdate here stores only stars, so
    /// Total Coin shows GamePref's value as it was read.
    /// </summary>
    public void gameComplete()
    {
        if (!playing)
        {
            return;
        }
        playing = false;
        CoinController coinController = FindObjectOfType<CoinController>();
        int addedCoin = coinController.addedCoin;
        int currentCoin = GamePref.getCoin();
        int starNumber = star;
        prefUpdate(starNumber, addedCoin);
        // Creates the panel under upperCanvas from the levelComplete prefab, then fills in its
        // fields.
        Transform tf = Instantiate(levelComplete.transform, upperCanvas.transform);
        LevelCompleteController levelCompleteController = tf.GetComponent<LevelCompleteController>();
        levelCompleteController.numberOfStar = starNumber;
        levelCompleteController.parameters = new LevelCompleteController.LevelComplete_Parameter[] { new LevelCompleteController.LevelComplete_Parameter("Collected Coin", addedCoin.ToString()), new LevelCompleteController.LevelComplete_Parameter("Total Coin", currentCoin.ToString())};
    }

    /// <summary>
    /// Adds only the gain over the stored star count, which is floored at 0, so the stored value
    /// rises to starNumber. Example: stored 1 and now 3 adds 2; stored 3 and now 2 adds nothing.
    /// </summary>
    private void prefUpdate(int starNumber, int coinNumber)
    {
        int lastNumberOfStar = Mathf.Max(GamePref.getStarPerLevel(GameGlobalEnviroment.mapID, GameGlobalEnviroment.levelID), 0);
        if (lastNumberOfStar <= starNumber)
        {
            GamePref.addStar(GameGlobalEnviroment.mapID, GameGlobalEnviroment.levelID, starNumber - lastNumberOfStar);
        }
    }

    /// <summary>
    /// Saves the checkpoint before incrementing, so a later reset returns to the moment this star
    /// was taken.
    /// </summary>
    public void addStar()
    {
        runnableObject.saveStatus();
        ++star;
    }

}
