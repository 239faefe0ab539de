using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes between the main menu, a map's level select and the level scenes. The ids in
/// GameGlobalEnviroment tell where the player is: levelID >= 0 inside a level.
/// </summary>
public static class SceneSwitch {

    public const string MAIN_SCENE = "MainMenu";

    /// <summary>
    /// A negative levelID opens the map's level select, otherwise that level's scene. The choice is
    /// also saved as the last played map and level.
    /// </summary>
    public static void loadScene(int mapID, int levelID) {
        GameSceneList.MapInformation map = GameSceneList.mapsInformation[mapID];
        GameGlobalEnviroment.mapID = mapID;
        GameGlobalEnviroment.levelID = levelID;
        GamePref.setPlayingMap(mapID);
        if (levelID >= 0) {
            GamePref.setMapPlayingLevel(mapID, levelID);
            SceneManager.LoadScene(map.getLevelScene(levelID));
        } else {
            SceneManager.LoadScene(map.mapSceneName);
        }
    }

    /// <summary>
    /// Reloads the active scene; the ids stay as they are.
    /// </summary>
    public static void loadScene() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// The level after the current one, or the map's level select after its last level.
    /// </summary>
    public static void loadNextLevel() {
        int mapID = GameGlobalEnviroment.mapID;
        if (mapID < 0 || mapID >= GameSceneList.mapsInformation.Length) {
            loadMainScene();
            return;
        }
        int next = GameGlobalEnviroment.levelID + 1;
        if (next >= GameSceneList.mapsInformation[mapID].numberOfLevel) {
            loadScene(mapID, -1);
        } else {
            loadScene(mapID, next);
        }
    }

    /// <summary>
    /// One step up: from a level to its map's level select, from anywhere else to the main menu.
    /// </summary>
    public static void loadParentScene() {
        int mapID = GameGlobalEnviroment.mapID;
        if (GameGlobalEnviroment.levelID >= 0 && mapID >= 0 && mapID < GameSceneList.mapsInformation.Length) {
            loadScene(mapID, -1);
        } else {
            loadMainScene();
        }
    }

    /// <summary>
    /// Leaves any level; the map id is kept so the menu can return to it.
    /// </summary>
    public static void loadMainScene() {
        GameGlobalEnviroment.levelID = -1;
        SceneManager.LoadScene(MAIN_SCENE);
    }
}
