/*
 * Provides two components that call an event a set number of times and then remove themselves: one
 * on rect size changes, one on local position changes. MapsPanelController uses the size-change
 * one to centre the list horizontally on the map last played, once that entry's rect has been laid
 * out. preOpenMap buys and opens a map with coins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ContentDimensionChangeCallBack : MonoBehaviour {

    public UnityEvent onChange = new UnityEvent();

    /// <summary>
    /// Number of firings before the component destroys itself. At the default of 1 it fires once.
    /// </summary>
    public int callTimes = 1;
    void OnRectTransformDimensionsChange() {
        if (onChange == null) {
            Destroy(this);
            return;
        }
        onChange.Invoke();
        callTimes --;
        if (callTimes <= 0)
            Destroy(this);
    }
}

public class ContentPositionChangeCallBack : MonoBehaviour {

    Vector3 lastPosition;
    public UnityEvent onChange = new UnityEvent();
    public int callTimes = 1;
    void Start() {
        lastPosition = transform.localPosition;
    }

    void Update() {
        if (onChange == null) {
            Destroy(this);
        }
        // Only an actual change of local position fires the event and uses up a call.
        if (lastPosition != transform.localPosition) {
            lastPosition = transform.localPosition;
            if (onChange != null)
                onChange.Invoke();

            callTimes --;
            if (callTimes <= 0)
                Destroy(this);
            
        }
    }
}

public class MapsPanelController : MonoBehaviour {

    Transform lastPlayLevel;
    ScrollRect scrollRect;
    void Start() {
        scrollRect = GetComponent<ScrollRect>();
        
        // Clamps the playing-map index to the content's children. Example: map 7 with 5 children
        // gives index 4, and a negative value gives 0.
        lastPlayLevel = scrollRect.content.GetChild( 
        Mathf.Max(
            Mathf.Min(
                GamePref.getPlayingMap() ,
                scrollRect.content.childCount - 1)
        ,0));

        lastPlayLevel.gameObject.AddComponent<ContentDimensionChangeCallBack>()
        .onChange.AddListener(() => {
            levelPositionChange();
        });
    }

    void levelPositionChange() {
        var fromPositon = getMidPosition(scrollRect.transform.GetComponent<RectTransform>());
        var toPosition = getMidPosition(lastPlayLevel.GetComponent<RectTransform>());
        // Shifts the content only along x, by the world-space gap between the viewport's midpoint
        // and the entry's midpoint.
        scrollRect.content.Translate(new Vector3(fromPositon.x - toPosition.x,0,0));
    }

    Vector2 getMidPosition(RectTransform transform) {
        return transform.TransformPoint
        (transform.rect.min + (transform.rect.max - transform.rect.min) / 2);

    }


    public void openMap(int mapID) {
        SceneSwitch.loadScene(mapID, -1);
    }

    /// <summary>
    /// Expects "id_cost", for example "3_500" for map 3 at 500 coins. If coins fall short, the coin
    /// board shakes. Otherwise the map is marked pre-open, the cost is subtracted and the map
    /// loads.
    /// </summary>
    public void preOpenMap(string mapidandcost) {
        var strs = mapidandcost.Split('_');
        var mapID = int.Parse(strs[0]);
        var cost = int.Parse(strs[1]);
        var board = (CoinBoardController) FindObjectOfType(typeof(CoinBoardController));
        if (GamePref.getCoin() < cost)
        {
            if (board != null) {
                iTween.ShakePosition(board.gameObject,new Vector2(8,8),0.5f);
            }
        } else {
            GamePref.setMapPreOpen(mapID);
            GamePref.addCoin(-cost);
            openMap(mapID);
        }
    }
}
