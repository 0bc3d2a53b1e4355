/*
 * Starts the game from its first scene, waits until the menu is active, then clicks the menu's
 * buttons by name and checks the resulting scene, the stored scene-to-load preference, log lines
 * and exit state. The loading scene sits between the menu and each target scene. The market link
 * buttons depend on an AdsManager being present, and whether TryOurGames is shown depends on its
 * market setting. The first-launch date is stored once and kept across menu reloads.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{

    /// <summary>
    /// The 360 frames let the start-up scenes run through to the menu before any click.
    /// </summary>
    static void ToMenu()
    {
        Scenes.Register();
        Host.LoadFirstScene();
        Frames(360);
        Assert.Equal(Constants.MENU_SCENE, Scene);
    }

    [Theory]
    [InlineData("Play", Scenes.SELECT_LEVEL)]
    [InlineData("FreeRide", Scenes.CITY)]
    [InlineData("Garage", Scenes.GARAGE)]
    public void MenuButtonsLoadTheirSceneThroughTheLoadingScene(string button, string scene)
    {
        ToMenu();
        Click(button);
        Frames(1);
        // One frame after the click, the loading scene is active and has the target stored in
        // prefs. It shows an ad, then loads the target within 70 frames.
        Assert.Equal(Constants.LOAD_SCENE, Scene);
        Assert.Equal(scene, PlayerPrefs.GetString(Constants.SCENE_TO_LOAD_PREF));
        Assert.Contains("AdsManager : Show ad - Loading", Log);
        Frames(70);
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void LinksOpenTheMarketPagesAndExitQuits()
    {
        ToMenu();
        foreach (var b in new[] { "Rate", "TryOurGames", "VK", "FB", "Exit" })
            Click(b);
        Assert.Contains("Application.OpenURL: market://details?id=" + Application.bundleIdentifier, Log);
        Assert.Contains("Application.OpenURL: https://vk.com/example", Log);
        // A social link with no configured address logs this message and opens nothing.
        Assert.Contains("Social Group Link not defined", Log);
        Assert.True(Named("ExitPanel").activeSelf);
        Click("ExitTryOurGames");
        // The exit panel's TryOurGames opens the same publisher search as the menu's button, so
        // the link is logged twice.
        Assert.Equal(2, Regex.Matches(Log, "Application.OpenURL: market://search\\?q=pub:Example").Count);
        Click("ExitOk");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void FirstLaunchDateIsKeptAndTryOurGamesFollowsTheMarket()
    {
        ToMenu();
        long first = PlayerInfo.FirstLaunchDate;
        // The first launch date is stored as UTC ticks and must fall within a minute of now.
        Assert.InRange(DateTime.UtcNow.Ticks - first, 0, TimeSpan.TicksPerMinute);
        Assert.NotNull(Named("TryOurGames"));

        AdsManager.Instance.market = AdsManager.Market.Amazon;
        Host.LoadScene(Constants.MENU_SCENE); Frames(1);
        Assert.Equal(first, PlayerInfo.FirstLaunchDate);
        // With the market changed, reloading the menu keeps the stored date but removes the
        // TryOurGames button.
        Assert.Null(Named("TryOurGames"));

        // Without an AdsManager the button keeps its scene state and the market buttons do nothing.
        UnityEngine.Object.DestroyImmediate(AdsManager.Instance.gameObject);
        Host.LoadScene(Constants.MENU_SCENE); Frames(1);
        Click("Rate");
        Click("TryOurGames");
        Assert.DoesNotContain("OpenURL", Log);
    }
}
