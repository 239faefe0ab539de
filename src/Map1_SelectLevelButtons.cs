/*
 * On load, clamps the global map ID, clears the level ID and spawns the background music object
 * when the map lists music. The other methods stop that music through its static instance or
 * return to the parent scene.
 */
using UnityEngine;

public class Map1_SelectLevelButtons : MonoBehaviour {

	public AutomaticLoopAudioController backgroundMusic;

	void Awake(){
		var mapInformations = GameSceneList.mapsInformation;
		int mapID = Mathf.Max(0, Mathf.Min(GameGlobalEnviroment.mapID, mapInformations.Length - 1));
		GameGlobalEnviroment.mapID = mapID;
		GameGlobalEnviroment.levelID = -1;
		var backgroundMusics = mapInformations[mapID].backgroundMusics;
		if(backgroundMusics != null){
			Instantiate(backgroundMusic.transform);
		}
	}

	public void stopBackgroundMusic(){
		if (AutomaticLoopAudioController.instance != null) {
            AutomaticLoopAudioController.instance.destroyBackgroundMusic();
        }
	}

	public void backButton() {
		SceneSwitch.loadParentScene();
	}

}
