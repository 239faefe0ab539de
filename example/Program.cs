/*
 * Drives the game through one scripted session against EngineHost: each numbered step acts on the
 * UI or the pointer as a player would, advances frames or simulated time, and prints what the
 * game's scripts produced. Scenes.setUp has to run first, since it empties the engine and
 * registers the scene and prefab builders that every load below relies on. Objects are looked up
 * by the names and child paths that Scenes gives them, so renaming a child there breaks the
 * matching Find here. Errors gathered in EngineHost.errors are printed at the end and make the
 * exit code 1.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part (scenes, frames, input, contacts) and walks through the
/// menus into level 1 of map 1, draws a line, wins and goes back to the level select.
/// </summary>
public static class Program {

    public static int Main() {
        Scenes.setUp();

        step("1. main menu");
        EngineHost.loadScene(SceneSwitch.MAIN_SCENE);
        EngineHost.frames(2);
        Console.WriteLine("coins after the daily bonus: " + GamePref.getCoin());
        // A map button counts as locked while its "Lock" child is active; Scenes.mainMenu builds
        // two of them, "Map 1" and "Map 2".
        foreach (MapButtonController map in UnityEngine.Object.FindObjectsOfType<MapButtonController>()) {
            Console.WriteLine(map.name + (map.transform.Find("Lock").gameObject.activeSelf ? " is locked" : " is open"));
        }
        // Closes the bonus panel through its own handler, then lets three seconds of simulated
        // time pass, so the board text is read after the scripts have had time to update it.
        UnityEngine.Object.FindObjectOfType<DailyBonusController>().closeButton();
        EngineHost.runFor(3f);
        Console.WriteLine("coin board shows " + GameObject.Find("CoinBoard").GetComponentInChildren<Text>().text);

        step("2. click map 1");
        // Calls the button's onClick listeners directly; no pointer event or raycast is simulated
        // for UI clicks.
        GameObject.Find("Map 1").GetComponent<Button>().onClick.Invoke();
        EngineHost.frames(2);
        Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ": " + levelButtons());

        step("3. click level 1");
        GameObject.Find("Level 1").transform.Find("Button").GetComponent<Button>().onClick.Invoke();
        EngineHost.frames(3);
        Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " map " + GameGlobalEnviroment.mapID + " level " + GameGlobalEnviroment.levelID
            + ", ball: " + (GameObject.Find("Ball") != null) + ", goal: " + (GameObject.Find("Goal") != null));

        step("4. draw a stroke");
        // A horizontal stroke at y 150: press at x 200, moves to 260, 320, 380 and 440, release at
        // 440, so the line manager sees five pointer positions and then gets six frames.
        EngineHost.press(new Vector2(200, 150));
        for (int x = 260; x <= 440; x += 60) {
            EngineHost.moveMouse(new Vector2(x, 150));
        }
        EngineHost.release(new Vector2(440, 150));
        EngineHost.frames(6);
        LineManager lines = UnityEngine.Object.FindObjectOfType<LineManager>();
        LineRenderer line = lines.GetComponentInChildren<LineRenderer>();
        Console.WriteLine("lineCount " + lines.lineCount + ", the line has " + line.numPositions + " points");

        step("5. the ball reaches the goal");
        Transform ball = GameObject.Find("Ball").transform;
        Collider2D goal = GameObject.Find("Goal").GetComponent<Collider2D>();
        // The ball is put on the goal's position, and both sides receive OnTriggerStay2D by hand
        // each frame; the loop ends once no "GameState" object is found or after 90 frames,
        // whichever comes first.
        ball.position = goal.transform.position;
        for (int i = 0; i < 90 && GameObject.Find("GameState") != null; i++) {
            ball.gameObject.SendMessage("OnTriggerStay2D", goal);
            goal.gameObject.SendMessage("OnTriggerStay2D", ball.GetComponent<Collider2D>());
            EngineHost.frame();
        }
        EngineHost.runFor(0.5f);
        LevelCompleteController result = UnityEngine.Object.FindObjectOfType<LevelCompleteController>();
        Console.WriteLine("result: " + result.transform.Find("Background/Top/Title/Text").GetComponent<Text>().text);
        // Iterates the direct children of "Parameter"; each row prints its "Label" text and its
        // "Param" text.
        foreach (Transform row in result.transform.Find("Background/Parameter")) {
            Console.WriteLine("  " + row.Find("Label").GetComponent<Text>().text + ": " + row.Find("Param").GetComponent<Text>().text);
        }
        // Counts the enabled Image components under the star row; Scenes.levelComplete builds
        // three, one under each of Star1 to Star3.
        int shown = result.transform.Find("Background/Top/Star").GetComponentsInChildren<Image>().Count(image => image.enabled);
        // The ids are zero-based: map 0 is the button named "Map 1" and level 0 is "Level 1".
        Console.WriteLine("stars shown " + shown + ", saved " + GamePref.getStarPerLevel(0, 0));

        step("6. main menu button");
        result.transform.Find("Background/Button/Main menu Button").GetComponent<Button>().onClick.Invoke();
        EngineHost.frames(2);
        Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ": " + levelButtons());
        Image star = GameObject.Find("Level 1").transform.Find("Main/Star").GetComponent<Image>();
        // Scenes.setUp names the star sprites Star0 to Star3, so the printed name shows which of
        // the four the level button picked.
        Console.WriteLine("level 1 star sprite " + star.sprite.name + ", level 2 " + (isOpen(2) ? "open" : "locked"));

        foreach (string error in EngineHost.errors) {
            Console.WriteLine("error: " + error);
        }
        return EngineHost.errors.Count == 0 ? 0 : 1;
    }

    private static void step(string name) {
        Console.WriteLine("== " + name);
    }

    public static bool isOpen(int level) {
        // Compares sprite references: the "Main" image must hold the very object stored in
        // Scenes.levelEnabled, so another sprite showing the same picture counts as locked.
        return GameObject.Find("Level " + level).transform.Find("Main").GetComponent<Image>().sprite == Scenes.levelEnabled;
    }

    private static string levelButtons() {
        GameMap_LevelButtonController[] buttons = UnityEngine.Object.FindObjectsOfType<GameMap_LevelButtonController>();
        // Checks the names "Level 1" up to "Level n", where n is the number of buttons found; with
        // three buttons and only the first open, this gives "3 level buttons, open: 1".
        return buttons.Length + " level buttons, open: " + string.Join(" ", Enumerable.Range(1, buttons.Length).Where(isOpen));
    }
}
