/*
 * Fills the end-of-level panel from fields assigned in code after instantiation and before Start
 * runs. UpdateValue hides the Background panel and sizes the Coater collider to its rect. It sets
 * the title, removes the Next level button on a loss or on the last level, clones the first
 * Parameter row once per entry and destroys the original rows. It then sets the stars and shows
 * the panel after 0.25 s while the coater fades out. Each button shows an interstitial ad before
 * switching scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleteController : MonoBehaviour {

    /// <summary>
    /// NonSerialized, so none of these come from the prefab; they keep these defaults unless set in
    /// code before Start.
    /// </summary>
    [NonSerialized]
    public int numberOfStar;
    [NonSerialized]
    public bool levelFinish;
    [NonSerialized]
    public LevelComplete_Parameter[] parameters = new LevelComplete_Parameter[] { };
    [NonSerialized]
    public bool win = true;

    void Start() {
        UpdateValue();
    }

    public void UpdateValue() {
        // Zero scale hides the panel until activePanel restores it.
        Transform panel = transform.FindChild("Background");
        panel.localScale = new Vector3(0, 0, 0);
        
        RectTransform coater = transform.FindChild("Coater").GetComponent<RectTransform>();
        coater.gameObject.SetActive(true);
        BoxCollider2D coaterCollider = coater.GetComponent<BoxCollider2D>();
        // Matches the coater's collider to the coater's current rect size.
        coaterCollider.size = coater.rect.size;

        Text titleText = transform.Find("Background/Top/Title/Text").GetComponent<Text>();
        Transform button = transform.Find("Background/Button");
        if (!win) {
            titleText.text = "LEVEL FAILED!";
            Destroy(button.FindChild("Next level Button").gameObject);
        }
        // A win on the map's last level has no next level, so the button is removed there too.
        if (win && levelFinish) {
            Destroy(button.FindChild("Next level Button").gameObject);
        }
        Transform parentPar = transform.Find("Background/Parameter");
        Transform forPar = parentPar.GetChild(0);
        // The existing rows, template included, are captured before cloning, so the clones made
        // below are not in this list and survive the cleanup.
        GameObject[] forParDefault = UniGOFunc.getAllChildren(parentPar.gameObject);
        // Bat dau tao cac chi so dien vao man hinh hoan thanh mot level.
        foreach (LevelComplete_Parameter p in parameters) {
            // Each clone goes under the template's parent; three parameters give three new rows.
            Transform clone = Instantiate(forPar, forPar.parent);
            Text cloneTextLabel = clone.Find("Label").GetComponent<Text>();
            Text cloneTextParam = clone.Find("Param").GetComponent<Text>();
            cloneTextLabel.text = p.name;
            cloneTextLabel.color = p.nameColor;
            cloneTextParam.text = p.value;
            cloneTextParam.color = p.valueColor;
        }
        // loai bo cac cac chi so mac dinh.
        foreach (GameObject go in forParDefault) {
            // Destroy takes effect at the end of the frame, so the default rows are gone before
            // the panel appears 0.25 s later.
            Destroy(go);
        }

        LevelComplete_StarController starController = transform.Find("Background/Top/Star").GetComponent<LevelComplete_StarController>();
        starController.setValue(numberOfStar);

        //final
        StartCoroutine(activePanel(0.25f));
        // The coater fades to zero alpha over 0.3 s, overlapping the panel reveal at 0.25 s.
        iTween.FadeTo(coater.gameObject, iTween.Hash("alpha", 0f, "time", 0.3, "easeType", "easeInSine"));
    }

    /// <summary>
    /// Restores full scale after the delay, revealing the panel that UpdateValue hid.
    /// </summary>
    private IEnumerator activePanel(float time) {
        yield return new WaitForSeconds(time);
        Transform panel = transform.FindChild("Background");
        panel.localScale = new Vector3(1, 1, 1);
    }

    public void nextLevelButton() {
        GlobalFunction.showIntersitialAds();
        SceneSwitch.loadNextLevel();
    }

    public void resetButton() {
        GlobalFunction.showIntersitialAds();
        SceneSwitch.loadScene();
    }

    public void mainMenuButton() {
        GlobalFunction.showIntersitialAds();
        SceneSwitch.loadParentScene();
    }

    /// <summary>
    /// how to wirte:  new LevelComplete_Parameter("Line numbers",value:"10",valueColor:"FF6633")
    /// </summary>
    public class LevelComplete_Parameter {
        /// <summary>
        /// Iv'e choose HEX code with no '#' char.
        /// </summary>
		/// <param name="name">name of this parameter.</param>
		/// <param name="value">value of this parameter.</param>
        /// <param name="nameColor">default color.</param>
        /// <param name="valueColor">default color.</param>
        public LevelComplete_Parameter(string name, string value, string nameColor = null, string valueColor = null) {
            // When a color is null, the defaults 4D4E6A for names and FFBC00 for values are passed
            // to parseColor as the fallback.
            this.nameColor = UniversalFunc.parseColor(nameColor, UniversalFunc.parseColor("4D4E6A"));
            this.valueColor = UniversalFunc.parseColor(valueColor, UniversalFunc.parseColor("FFBC00"));
            this.name = name;
            this.value = value;
        }

        public string name, value;
        public Color nameColor, valueColor;


    }

}
