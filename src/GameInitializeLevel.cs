/*
 * Picks the level to load at scene start. Negative global map or level ids fall back to the
 * inspector defaults, and both are then clamped to the map list and that map's level count and
 * written back. It then adds an UpdatePrefab named after the chosen level prefab and removes
 * itself.
 */
using UnityEngine;

public class GameInitializeLevel : MonoBehaviour {

    public int defaultMapID;
    public int defaultLevelID;

	// Use this for initialization
	void Start () {
        if (GameGlobalEnviroment.mapID < 0) {
            GameGlobalEnviroment.mapID = defaultMapID;
        }
        if (GameGlobalEnviroment.levelID < 0) {
            GameGlobalEnviroment.levelID = defaultLevelID;
        }


        GameSceneList.MapInformation[] maps = GameSceneList.mapsInformation;
        // Example: mapID 7 with 3 maps clamps to 2, and levelID 12 on a map with 10 levels clamps
        // to 9.
        int mapsID = Mathf.Max(0,Mathf.Min(GameGlobalEnviroment.mapID,maps.Length - 1));
        int levelID = Mathf.Max(0,Mathf.Min(GameGlobalEnviroment.levelID,maps[mapsID].numberOfLevel - 1));

        GameGlobalEnviroment.mapID = mapsID;
        GameGlobalEnviroment.levelID = levelID;

        GameSceneList.MapInformation map = maps[mapsID];
        string prefabName = map.getLevelPrefab(levelID);

	    // AddComponent on an inactive object delays the new component's Awake until reactivation,
	    // so prefabName is set before UpdatePrefab first runs.
	    gameObject.SetActive(false);

        gameObject.AddComponent<UpdatePrefab>().prefabName = prefabName;

        gameObject.SetActive(true);

        Destroy(this);
	}
}
