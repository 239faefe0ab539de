/*
 * Sets up one level button from its saved star value: the star image, an enabled or locked
 * background, and a 1-based level number.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMap_LevelButtonController : MonoBehaviour {

    public Sprite _levelEnabled;
    public Sprite _levelLocked;
    public Sprite[] starSprite;

    public void setInform(int levelID, int star, bool preOpened) {
        var main = transform.GetChild(0);
        var levelText = main.GetChild(0);
        var starImage = main.Find("Star");

        var text = levelText.GetComponent<Text>();

        // Star values 0 to 3 pick that sprite, so starSprite needs four entries; -2 (opened with
        // coins) or preOpened shows an enabled button with sprite 0, and anything else is locked.
        if (star >= 0) {
            setImage(starImage, starSprite[star]);
            setImage(main, _levelEnabled);
        } else if (star == -2 || preOpened) {
            setImage(starImage, starSprite[0]);
            setImage(main, _levelEnabled);
        } else { //Khóa
            setImage(starImage, starSprite[0]);
            setImage(main, _levelLocked);
        }

        text.text = (levelID + 1).ToString();

        main.gameObject.SetActive(true);
        starImage.gameObject.SetActive(true);
    }

    private void setImage(Transform transform, Sprite sprite) {
        transform.GetComponent<Image>().sprite = sprite;
    }



}
