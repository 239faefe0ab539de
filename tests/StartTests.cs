/*
 * Runs the program once, then checks for exit code 0, three stars stored under 0, 0, and the
 * level-select scene as the active one.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests {
    [Fact]
    public void playThroughWinsLevelOneAndSavesThreeStars() {
        Assert.Equal(0, Program.Main());
        // This reads state left behind by Main, so it must come after that call.
        Assert.Equal(3, GamePref.getStarPerLevel(0, 0));
        Assert.Equal(Scenes.levelSelect, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
