/*
 * Builds the end-of-level screen. Each coroutine waits the given delay, reads the line count from
 * LineManager and the coins from CoinController, and instantiates the LevelComplete prefab under
 * the given canvas. It then fills the prefab's controller with stars and a three-row stat list.
 * Only the win path saves stars to preferences.
 */
using UnityEngine;
using System.Collections;

public class GameFinish : MonoBehaviour {

    public IEnumerator gameComplete(Transform upperCanvas,float delay) {
        yield return new WaitForSeconds(delay);
        var coinManager = FindObjectOfType<CoinController>();
        var lineManager = FindObjectOfType<LineManager>();
        var numberOfStar = getCurrentStar();
        var collectedCoin = coinManager.addedCoin;
        var totalCoin = GamePref.getCoin();
        var numberOfLine = lineManager.lineCount;
        // The saved total is read above, before this call. prefUpdate changes only stars, not
        // coins.
        prefUpdate(numberOfStar,collectedCoin);

        var levelCompleteUIPrefab = Resources.Load("LevelComplete",typeof(Transform)) as Transform;
        var newLevelComplete = Instantiate(levelCompleteUIPrefab,upperCanvas);
        var levelCompleteController = newLevelComplete.GetComponent<LevelCompleteController>();
        var maps = GameSceneList.mapsInformation;
        var map = maps[GameGlobalEnviroment.mapID];
        // True when the current level is the last level of the current map.
        levelCompleteController.levelFinish = GameGlobalEnviroment.levelID >= 
                                                map.numberOfLevel - 1;
        levelCompleteController.numberOfStar = numberOfStar;
        levelCompleteController.parameters = new LevelCompleteController.LevelComplete_Parameter[] {
            new LevelCompleteController.LevelComplete_Parameter("LINES",numberOfLine+"",null,"32B000FF"),
            new LevelCompleteController.LevelComplete_Parameter("Collected Coin",collectedCoin+""),
            new LevelCompleteController.LevelComplete_Parameter("Total Coin",totalCoin+"")
        };
       
    }

    /// <summary>
    /// Adds only the improvement to the stored stars. Example: stored 1 and now 3 gives +2. A
    /// stored negative value counts as 0, so a first clear with 3 gives +3. A stored 3 and now 2
    /// gives no change.
    /// </summary>
    void prefUpdate(int starNumber,int coinNumber) {
        var preNumberofStar = Mathf.Max(GamePref.getStarPerLevel(GameGlobalEnviroment.mapID,GameGlobalEnviroment.levelID) ,0);
        if(preNumberofStar <= starNumber) {
            GamePref.addStar(GameGlobalEnviroment.mapID,GameGlobalEnviroment.levelID,starNumber - preNumberofStar);
            
        }
    }

    /// <summary>
    /// Stars by lines drawn: 0 to 1 line gives 3, 2 to 3 give 2, 4 to 5 give 1, and more give 0.
    /// </summary>
    public int getCurrentStar() {
        var line = FindObjectOfType<LineManager>();
        float currentLine = line.lineCount;
        if(currentLine <= 1) {
            return 3;
        } else if (currentLine <= 3) {
            return 2;
        } else if (currentLine <= 5) {
            return 1;
        } else {
            return 0;
        }
    }

    /// <summary>
    /// Loss path: it shows zero stars and sets win to false. It leaves levelFinish untouched and
    /// writes no preferences.
    /// </summary>
    public IEnumerator gameOver(Transform upperCanvas,float delay) {
        yield return new WaitForSeconds(delay);
        var coinManager = FindObjectOfType<CoinController>();
        var lineManager = FindObjectOfType<LineManager>();
        int numberOfStar = 0;
        var collectedCoin = coinManager.addedCoin;
        var totalCoin = GamePref.getCoin();
        var numberOfLine = lineManager.lineCount;

        var levelCompleteUIPrefab = Resources.Load("LevelComplete",typeof(Transform)) as Transform;
        var newLevelComplete = Instantiate(levelCompleteUIPrefab,upperCanvas);
        var levelCompleteController = newLevelComplete.GetComponent<LevelCompleteController>();
        levelCompleteController.win = false;
        levelCompleteController.numberOfStar = numberOfStar;
        levelCompleteController.parameters = new LevelCompleteController.LevelComplete_Parameter[] {
            new LevelCompleteController.LevelComplete_Parameter("LINES",numberOfLine+"",null,"32B000FF"),
            new LevelCompleteController.LevelComplete_Parameter("Collected Coin",collectedCoin+""),
            new LevelCompleteController.LevelComplete_Parameter("Total Coin",totalCoin+"")
        };
    }

}
