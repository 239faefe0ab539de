/*
 * Writes the current level as a 1-based number into its first child's Text. The global map and
 * level ids are clamped into range first; levelID 4 shows 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNameController : MonoBehaviour {

    private Text text;

	// Use this for initialization
	void Start () {
        text = transform.GetChild(0).GetComponent<Text>();
        GameSceneList.MapInformation[] maps = GameSceneList.mapsInformation;
        GameSceneList.MapInformation map = maps[Mathf.Min(Mathf.Max(GameGlobalEnviroment.mapID,0),maps.Length-1)]; 
        text.text = "" + (Mathf.Min(Mathf.Max(GameGlobalEnviroment.levelID,0),map.numberOfLevel-1) + 1);
	}
	
}
