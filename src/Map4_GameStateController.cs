/*
 * Runs the Map4 win or lose decision. Each frame it asks a GameController it added for the
 * completion and game-over status. A forced status ends the level after 2.5 s. A counted status
 * runs the LevelCompleteCounter, whose completion ends the level with the outcome remembered in
 * countForGameComplete. Any other status stops the counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class Map4_GameStateController : MonoBehaviour {

    GameController affectController;
    public RectTransform upperCanvas;
    LevelCompleteCounter counter;
    GameFinish gameFinish;

    bool gameCompleted;
    bool countForGameComplete = true; // 카운트 가능한 상황이 어떤거였는지.
    void Awake() {
        affectController = gameObject.AddComponent<GameController>();
        counter = upperCanvas.Find("LevelCompleteCounter").GetComponent<LevelCompleteCounter>();
        counter.onCounterComplete.AddListener(counterComplete);
        // The scene starts paused here; this class never sets the time scale back.
        Time.timeScale = 0;
        gameFinish = gameObject.AddComponent<GameFinish>();
    }

    void Update() {
        var forceWin = affectController.isAvailableForGameComplete();
        var forceLose = affectController.isAvailabeForGameOver();
        // A forced win is checked before a forced loss, and a counted win before a counted loss. A
        // frame that qualifies for both therefore favours winning.
        if(forceWin == GameController.GameAffectStatus.force) {
            gameComplete(2.5f);
        } else if(forceLose == GameController.GameAffectStatus.force) {
            gameOver(2.5f);
        } else if(forceWin == GameController.GameAffectStatus.count) {
            counter.Count();
            countForGameComplete = true;
        } else if(forceLose == GameController.GameAffectStatus.count) {
            counter.Count();
            countForGameComplete = false;
        } else {
            counter.stopCount();
        }
    }

    public void counterComplete() {
        if (countForGameComplete) {
            gameComplete(0);
        } else {
            gameOver(0);
        }
    }

    public void gameComplete(float delay) {
        // Guard shared with gameOver, so only the first outcome is shown.
        if (gameCompleted)
        return;

        gameCompleted = true;

        // The coroutine runs on the GameFinish component, so it keeps running after this
        // controller destroys itself below. Destroying the controller also stops further Update
        // checks.
        gameFinish.StartCoroutine(gameFinish.gameComplete(upperCanvas,delay));
        counter.stopCount();
        // Only a win triggers the AnimateAtGameComplete hooks.
        foreach(AnimateAtGameComplete a in FindObjectsOfType<AnimateAtGameComplete>() ) {
            a.animate.Invoke();
        }
        Destroy(this);
    }

    public void gameOver(float delay) {
        if (gameCompleted)
        return;

        gameCompleted = true;
        gameFinish.StartCoroutine(gameFinish.gameOver(upperCanvas,delay));
        counter.stopCount();
        Destroy(this);
    }
}
