/*
 * Tests the level select screen: the locks on levels, the label and single player levels for each
 * game type, and the mode buttons that pass choices on through SceneTransaction and the RCC
 * settings.
 */
using RALNEDEX;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests : GameTest
{
    [Fact]
    public void LockedLevelOpensOnceItsOpeningLevelIsCompleteAndFallsBackToTheFirstLevel()
    {
        Load(Scenes.SELECT_LEVEL);
        Assert.Equal("Free ride", Named("Label").GetComponent<Text>().text);
        Assert.True(Named("Level2").transform.Find("Lock").gameObject.activeSelf);
        // A locked level ignores clicks, so Program.Click reports false.
        Assert.False(Program.Click("Level2"));

        // Completing the city is recorded under its scene name plus Complete, and after a reload
        // Level2 is unlocked.
        PlayerPrefs.SetInt(Scenes.CITY + "Complete", 1);
        Host.LoadScene(Scenes.SELECT_LEVEL); Frames(1);
        Assert.False(Named("Level2").transform.Find("Lock").gameObject.activeSelf);
        Click("Level2"); // index 1 is past the single level
        // The panel is hidden at once, and the city loads as the fallback level.
        Assert.Null(Named("SelectPanel"));
        Frames(70);
        Assert.Equal(Scenes.CITY, SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(GameType.RACE, "Select level", true)]
    [InlineData(GameType.MULTIPLAYER_FREE_RIDE, "Free ride", false)]
    [InlineData(GameType.MULTIPLAYER_RACE, "Select level", false)]
    public void LabelAndSinglePlayerLevelsFollowTheGameType(GameType type, string label, bool shown)
    {
        var select = new GameObject("Main").AddComponent<SelectLevelController>();
        // The controller is built by hand. Only the race types show Select level, and the single
        // player levels are shown only for the single player race.
        select.CurrentGameType = type;
        select.label = new GameObject("Label").AddComponent<Text>();
        select.singplePlayerLevels = new[] { new GameObject("Levels") };
        Frames(1);
        Assert.Equal(label, select.label.text);
        Assert.Equal(shown, select.singplePlayerLevels[0].activeSelf);
    }

    [Fact]
    public void ModeButtonsSetTheGameTypeAndTheCarBehaviour()
    {
        Load(Scenes.SELECT_LEVEL);
        Click("MultiplayerMode");
        // The game type is stored in the scene transaction under game_type, and SetGameMode picks
        // the RCC behaviour by name.
        Assert.Equal(GameType.MULTIPLAYER_FREE_RIDE, SceneTransaction.Instance.Get("game_type", GameType.FREE_RIDE));
        Named("SelectLevelController").SendMessage("SetGameMode", "Drift");
        Assert.Equal(RCC_Settings.BehaviorType.Drift, RCC_Settings.Instance.behaviorType);
    }
}
