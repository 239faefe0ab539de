using UnityEngine;
using UnityEngine.UI;

public class Map1Scene_TitleController : MonoBehaviour {

    void Start () {
        GameSceneList.MapInformation[] maps = GameSceneList.mapsInformation;
        // Clamps the stored map id into range so a stale or negative global never indexes past the
        // map list.
        int mapsID = Mathf.Max(0, Mathf.Min(GameGlobalEnviroment.mapID, maps.Length - 1));
        GetComponent<Text>().text = maps[mapsID].mapName;
	}
	
}
