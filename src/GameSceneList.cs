/*
 * Holds the static catalogue of maps, built once on the first read of mapsInformation. Each
 * MapInformation carries display and resource names, scene names, a level count, how many leading
 * levels are always open, and optional background music. LevelInformation entries override the
 * scene and prefab prefix for chosen levels.
 */
using System;
using UnityEngine;


public class GameSceneList: MonoBehaviour {


    private static MapInformation[] _mapsInformation;

    #region MapsInformation

    public static MapInformation[] mapsInformation
    {
        get
        {
            // The same array is returned on every later read, so changes to its entries last for
            // the session.
            if (_mapsInformation == null)
            {
                _mapsInformation = initMapInformation();
            }
            return _mapsInformation;
        }
    }

    private static MapInformation[] initMapInformation()
    {
        // The array index is the map ID used by GamePref and the panels, so reordering entries
        // moves saved progress to other maps. Map 2 passes no music list, so its backgroundMusics
        // is null, and its addLevel call sends levels 0 to 5 to Map2_Playing2 with the
        // Map2P2Level_ prefix.
        MapInformation[] result = {
            new MapInformation(
            "Map 1",
            "Map1_Preview_Image",
            "Map1_Background_Sound",
            "Map1_Scene",
            "Map1_Playing",
            "Map1Level_",
            40,
            2,
            new string[]{
                "backgroundAudioMap1_1",
                "backgroundAudioMap1_2",
                "backgroundAudioMap1_3",
                "backgroundAudioMap1_4"
            }
        ),
            new MapInformation(
            "Map 2",
            "Map2_Preview_Image",
                "Map1_Background_Sound",
                "Map1_Scene",
            "Map1_Playing",
            "Map2Level_",
             6, 2).addLevel("Map2_Playing2","Map2P2Level_",new int[]{1,2,3,4,5,6},true),
            new MapInformation(
            "Map 3",
            "Map3_Preview_Image",
            "Map1_Background_Sound",
                "Map1_Scene",
            "Map3_Playing",
            "Map3Level_",
             11, 
             2,
             new string[]{
                   "backgroundAudioMap1_1",
                   "backgroundAudioMap1_2",
                   "backgroundAudioMap1_3",
                   "backgroundAudioMap1_4"
             }),

			new MapInformation(
			"Map 4",
			"Map4_Preview_Image",
			"Map1_Background_Sound",
			"Map1_Scene",
			"Map4_Playing",
			"Map4Level_",
			1, 
			2,
			new string[]{
				"backgroundAudioMap1_1",
				"backgroundAudioMap1_2",
				"backgroundAudioMap1_3",
				"backgroundAudioMap1_4"
			}),

			new MapInformation(
				"Map 5",
				"Map4_Preview_Image",
				"Map1_Background_Sound",
				"Map1_Scene",
				"Map4_Playing",
				"Map5Level_",
				1, 
				2,
				new string[]{
					"backgroundAudioMap1_1",
					"backgroundAudioMap1_2",
					"backgroundAudioMap1_3",
					"backgroundAudioMap1_4"
				}),

			new MapInformation(
				"Map 6",
				"Map4_Preview_Image",
				"Map1_Background_Sound",
				"Map1_Scene",
				"Map4_Playing",
				"Map6Level_",
				2, 
				2,
				new string[]{
					"backgroundAudioMap1_1",
					"backgroundAudioMap1_2",
					"backgroundAudioMap1_3",
					"backgroundAudioMap1_4"
		})
			
    };
        return result;
    }

    #endregion

    #region MapInformation

    public class MapInformation
    {
        public string mapName;
        public string mapImage;
        public string mapSound;
        public string mapSceneName;
        private string levelSceneName;
        private string levelPrefabsPrefix;
        public int numberOfLevel;
        /// <summary>
        /// The level panel keeps this many leading levels open whatever the saved stars; every map
        /// here uses 2, which opens indices 0 and 1.
        /// </summary>
        public int preOpenLevel;
        public string[] backgroundMusics;
        /// <summary>
        /// Starts empty so addLevel can grow it and lookups work when a map has no overrides.
        /// </summary>
        private LevelInformation[] specialLevel = new LevelInformation[0];

        public MapInformation(string mapName,
            string mapImage,
            string mapSound,
            string mapSceneName,
            string levelSceneName,
            string levelPrefabsPrefix,
            int numberOfLevel,
            int preOpenLevel,
            string[] backgroundMusics=null)
        {
            this.mapName = mapName;
            this.mapImage = mapImage;
            this.mapSceneName = mapSceneName;
            this.mapSound = mapSound;
            this.levelSceneName = levelSceneName;
            this.levelPrefabsPrefix = levelPrefabsPrefix;
            this.numberOfLevel = numberOfLevel;
            this.preOpenLevel = preOpenLevel;

            this.backgroundMusics = backgroundMusics;
        }

        /// <summary>
        /// Adds levels that use a different scene and prefab prefix. Returns this so calls can be
        /// chained.
        /// </summary>
        public MapInformation addLevel(string levelScene, string levelPrefabPrefix, int[] levelIDs,bool naturalize=false){
            int preLength = specialLevel.Length;
            // The array grows by the number of IDs, and new entries go after the existing ones.
            Array.Resize(ref specialLevel, specialLevel.Length + levelIDs.Length);
            for(var i = 0; i < levelIDs.Length; i++){
                // naturalize treats the IDs as 1-based and subtracts one, so 1 becomes level 0.
                specialLevel[preLength + i] = new LevelInformation(levelScene, levelPrefabPrefix, levelIDs[i]+(naturalize ? -1 : 0));
            }
            return this;
        }

        public string getLevelScene(int levelID) {
            var info = getLevelbyID(levelID);
            return info != null ? info.levelScene : levelSceneName;
        }

        public string getLevelPrefab(int levelID) {
            var info = getLevelbyID(levelID);
            // Prefab names are 1-based: map 1, level 0 gives Map1Level_1, and map 2, level 0 gives
            // Map2P2Level_1 through its override.
            return info != null ? info.levelPrefabPrefix + (levelID+1) : levelPrefabsPrefix + (levelID+1);
        }

        private LevelInformation getLevelbyID(int levelID) {
            for (var i = 0; i < specialLevel.Length; i++) {
                // The search is linear, and the first matching entry wins if an ID was added
                // twice; null means the map's defaults apply.
                if (specialLevel[i].levelID == levelID)
                    return specialLevel[i];
            }
            return null;
        }
    }

    #endregion

    #region LevelInformation

    public class LevelInformation {
        public string levelScene;
        public string levelPrefabPrefix;
        public int levelID;
        public LevelInformation(string levelScene, string levelPrefabPrefix, int levelID) {
            this.levelScene = levelScene;
            this.levelPrefabPrefix = levelPrefabPrefix;
            this.levelID = levelID;
        }
    }

    #endregion
}
