/*
 * Grants and shows the daily login reward. At Start it works out today's slot in a seven-entry
 * coin table and credits those coins at once. It then builds one row per day from a template and
 * pops the panel in. closeButton moves the coin group onto the canvas and animates it toward the
 * coin board before the popup destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusController : MonoBehaviour {

    public Transform moveTo;
    Transform moveFrom;

    /// <summary>
    /// Rewards for days 1 to 7; the slot index wraps around this table.
    /// </summary>
    int[] coinsOfDays = {
        50,
        100,
        150,
        200,
        300,
        400,
        500
    };

    int addCoin;
    int todayCount;

    void Start() {
        // Example: a reward count of 9 gives 9 % 7 = 2, so 150 coins. A negative count keeps its
        // sign under C# %, so the popup is removed and no coins are given.
        var dayID = GamePref.todayRewardCount() % coinsOfDays.Length ;
        if (dayID < 0) {
            Destroy(gameObject);
            return;
        }

        // The coins are credited here, before any animation. Closing the popup only plays the
        // visual effect.
        GamePref.addCoin(coinsOfDays[dayID]);

        todayCount = dayID;
        // Without an assigned target, the coins fly to the Icon child of the scene's
        // CoinBoardController, if one exists.
        if (moveTo == null) {
            var targetBoard = (CoinBoardController) FindObjectOfType(typeof(CoinBoardController));
            if (targetBoard != null) {
                moveTo = targetBoard.transform.FindChild("Icon");
            }
        }
        var numberOfText = transform.Find("Panel/Content/NumberOfCoin/NumberOfCoin").GetComponent<Text>();
        var itemsParent = transform.Find("Panel/Content/Items");
        var day = itemsParent.Find("Day");
        todayIsDay(numberOfText,itemsParent,day,dayID,coinsOfDays.Length);
        // The template row is only a source for the clones and is removed once all days are built.
        Destroy(day.gameObject);

        var back = transform.Find("Background");
        var panel = transform.Find("Panel");
        back.gameObject.SetActive(true);
        panel.gameObject.SetActive(true);
        // The zero-time ScaleFrom sets the panel to scale 0 first. The following ScaleTo then
        // grows it to full size over 0.25 s.
        iTween.ScaleFrom(panel.gameObject,iTween.Hash(
            "x",0,
            "y",0,
            "easeType","linear",
            "time",0
        ));
        iTween.ScaleTo(panel.gameObject,iTween.Hash(
            "x",1,
            "y",1,
            "easeType","linear",
            "time",0.25f
        ));
    }

    /// <summary>
    /// Builds a row for every day. It also records the reward amount and keeps today's row as the
    /// start point of the fly animation.
    /// </summary>
    void todayIsDay(Text text,Transform itemsParent,Transform day,int dayID,int numberOfDay) {
        text.text = coinsOfDays[dayID] +" COINS!";
        addCoin = coinsOfDays[dayID];
        for(int ix = 0; ix < numberOfDay; ix ++) {
            var newDay = instantiateDay(itemsParent,day,"Day " + (ix + 1),coinsOfDays[ix] + " Coins",ix == dayID);
            if (ix == dayID) {
                moveFrom = newDay;
            }
        }
    }

    /// <summary>
    /// Today's row keeps only its Collected marker. Every other row shows its day name and coin
    /// amount, and its marker is destroyed.
    /// </summary>
    Transform instantiateDay(Transform parent,Transform day,string dayname,string coinsOfDay,bool isCollected) {
        var newDay = Transform.Instantiate(day,parent);
        var title = newDay.FindChild("Title");
        var coinsText = newDay.FindChild("CoinsOfThisDay");
        var collected = newDay.FindChild("Collected");
        if (!isCollected) {
            title.GetComponent<Text>().text = dayname;
            coinsText.GetComponent<Text>().text = coinsOfDay;
            Destroy(collected.gameObject);
            title.gameObject.SetActive(true);
            coinsText.gameObject.SetActive(true);

        } else {
            Destroy(title.gameObject);
            Destroy(coinsText.gameObject);
            collected.gameObject.SetActive(true);
        }
        return newDay;
    }

    /// <summary>
    /// Requires a non-null moveTo, because the coin board is reached through moveTo.parent. The
    /// coin group is destroyed when its travel ends.
    /// </summary>
    void collectedCoinAnimation(Transform coinsTransform,Transform moveFrom,Transform moveTo,float childScale,float childDuration,float parentDuration) {
        moveTo.parent.GetComponent<CoinBoardController>().updateUI(0.6f,1.5f);
        iTween.MoveFrom(coinsTransform.gameObject,moveFrom.position,0);
        iTween.MoveTo(coinsTransform.gameObject,iTween.Hash(
            "position",moveTo.position,
            "easeType","linear",
            "time",parentDuration
        ));
        coinsTransform.gameObject.SetActive(true);

        for(int ix = 0; ix < coinsTransform.childCount; ix ++) {
            var child = coinsTransform.GetChild(ix);
            iTween.MoveTo(child.gameObject,iTween.Hash(
                "position",new Vector3(0,0,0),
                "islocal",true,
                "easeType","linear",
                "time",childDuration
            ));
            iTween.ScaleTo(child.gameObject,iTween.Hash(
                "x",childScale,
                "y",childScale,
                "easeType","linear",
                "time",childDuration
            ));
        }
        Destroy(coinsTransform.gameObject,parentDuration);
    }

    public void shareButton() {

    }

    public void closeButton() {
        // This local start point, the coin icon beside the amount, hides the field filled by
        // todayIsDay.
        var moveFrom = transform.Find("Panel/Content/NumberOfCoin/CoinIcon");
        
        var panel = transform.Find("Panel/CollectedCoins");
        // The group is reparented to the Canvas so it survives the Destroy(gameObject) below and
        // can finish its flight.
        panel.SetParent(UniGOFunc.getParent(transform,typeof(Canvas)));
        collectedCoinAnimation(panel,moveFrom,moveTo,1.2f,0.4f,0.7f);
        Destroy(panel.gameObject,5);
        Destroy(gameObject);
    }
}
