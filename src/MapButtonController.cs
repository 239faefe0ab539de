/*
 * Sets a map button's lock state and click behaviour. With a non-negative requireMapID, the map
 * opens when the required level has a non-negative star record and the required map's star total
 * reaches requireStar. A map marked pre-open in GamePref is open either way. A locked button shows
 * unlockPanel, and an open one loads the map.
 */
using UnityEngine;
using UnityEngine.UI;
public class MapButtonController : MonoBehaviour {

    public Transform unlockPanel;
    public int mapID;
    public int requireMapID;
    public int requireStar;
    public int requireLevel;

    void Start() {
        var requireMapPassed = true;
        var requireStarPassed = true;
        // A negative requireMapID means no requirement, so both checks pass.
        if (requireMapID >= 0) {
            requireMapPassed = isMapLevelPassed(requireMapID,requireLevel);
            requireStarPassed = getMapStars(requireMapID) >= requireStar;
        }
        // If the required level is not passed, the Buttons part of the unlock panel is removed.
        // The lock icon is hidden when both requirements pass or the map is pre-open.
        if (!requireMapPassed) {
            Destroy(unlockPanel.Find("Board/Content/Buttons").gameObject);
        }
        // not Open condition

        if ( (requireMapPassed && requireStarPassed) || isMapOpen(mapID) ) {
            // open condition;
            transform.Find("Lock").gameObject.SetActive(false);
        } else {
            transform.Find("Lock").gameObject.SetActive(true);
        }
        GetComponent<Button>().onClick.AddListener(buttonClicked);
    }

    void buttonClicked() {
        // Whether the Lock child is active decides the click action.
        if (transform.Find("Lock").gameObject.activeSelf) {
            // 해금텍스트 보여주기
            unlockPanel.gameObject.SetActive(true);
        } else {
            // 입장하기
            openMap(mapID);
        }
    }

    bool isMapOpen(int mapID) {
        return GamePref.isMapPreOpen(mapID);
    }

    bool isMapLevelPassed(int mapID,int levelID) {
        return GamePref.getStarPerLevel(mapID,levelID) >= 0;
    }

    /// <summary>
    /// Negative star records add nothing. Example: records 3, -1 and 2 total 5.
    /// </summary>
    int getMapStars(int mapID) {
        var maps = GameSceneList.mapsInformation;
        var map = maps[mapID];
        var stars = 0;
        for(int ix = 0; ix < map.numberOfLevel; ix ++) {
            var star = GamePref.getStarPerLevel(mapID,ix);
            if(star > 0) {
                stars += star;
            }
        }
        return stars;
    }

    public void setMapOpen(bool open) {
        var lockImage = transform.FindChild("Lock");
        lockImage.gameObject.SetActive(!open);
    }

    public void openMap(int mapID) {
        // Level -1 is passed when loading a map.
        SceneSwitch.loadScene(mapID, -1);
    }

}
