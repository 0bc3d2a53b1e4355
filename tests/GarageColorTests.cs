/*
 * Tests the body and wheel colour buttons of the garage: which are locked, what their timers show,
 * how a locked colour is previewed and then restored, and how rewarded videos or elapsed time
 * unlock them. Saved reads the stored tuning string of car_free, which stays empty until a colour
 * is applied. Its first field is the body colour index and its third is the wheel colour index.
 * OpenColors resets first launch to now, can add an ads manager, and opens the colour panel named
 * by button.
 */
using System;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageColorTests : GameTest
{
    static CarTuningController Car => Find<CarTuningController>();
    static Color Paint(string part) => Car.transform.Find(part).GetComponent<Renderer>().material.color;
    static bool Locked(int i) => Named("Color" + i).GetComponent<ColorButton>().lockObject.activeSelf;
    static string Timer(int i) => Named("Color" + i).GetComponent<ColorButton>().timeText.text;
    static string Saved => CarTuningController.TuningStateOf(ContentSettings.Instance.FindCarById("car_free"));

    static void OpenColors(string button = "Colors", bool ads = false)
    {
        PlayerInfo.FirstLaunchDate = DateTime.UtcNow.Ticks;
        if (ads)
            new GameObject("AdsManager").AddComponent<AdsManager>().market = AdsManager.Market.GooglePlay;
        Load("Garage");
        Frames(2);
        Click(button);
        Frames(2);
    }

    [Fact]
    public void BodyColorButtonsShowLocksAndTimersAndApplyAFreeColor()
    {
        OpenColors();
        Assert.False(Locked(0) || Locked(1));
        Assert.True(Locked(2) && Locked(3) && Locked(4) && Locked(5));
        // Colours 0 and 1 are free. Colour 4 opens 48 hours after first launch, hence the 47:59:5x
        // timer, while colour 3 shows no timer until its video has been watched.
        Assert.StartsWith("47:59:5", Timer(4));
        Assert.Equal("", Timer(3));
        // Clicking a free colour applies it and saves it at once.
        Click("Color1");
        Assert.Equal(1, Car.ColorIndex);
        Assert.Equal(Color.black, Paint("Body"));
        Assert.StartsWith("1|PLAYER|0|", Saved);
    }

    [Fact]
    public void LockedColorsArePreviewedAndClosingTheDialogRestoresTheAppliedOne()
    {
        OpenColors();
        // A locked ad colour is painted as a preview and opens the video dialog. Closing the
        // dialog repaints the applied colour.
        Click("Color2");
        Assert.Equal(Color.red, Paint("Body"));
        Assert.NotNull(Named("VideoDialog"));
        Click("CloseVideoDialog");
        Assert.Null(Named("VideoDialog"));
        Assert.Equal(Color.white, Paint("Body"));

        // A timed colour opens a dialog showing the time remaining, and closing it keeps the
        // applied index at 0.
        Click("Color4");
        Assert.StartsWith("47:59:5", Named("TimeRemaining").GetComponent<Text>().text);
        Click("CloseTimeDialog");
        Assert.Equal(0, Car.ColorIndex);

        // Colour 5 is previewed with no dialog and is listed as a pending PAINT change, yet
        // nothing is saved.
        Click("Color5");
        Assert.Equal(new Color(0, 1, 0), Paint("Body"));
        Assert.Null(Named("VideoDialog"));
        Assert.Null(Named("TimeDialog"));
        Assert.Contains(CarTuningController.TuningOptions.PAINT, Car.GetChanges());
        Assert.Equal("", Saved);
    }

    [Fact]
    public void WatchedAdUnlocksAdAndTimedColors()
    {
        OpenColors(ads: true);
        Chartboost.HostCacheRewardedVideo(CBLocation.Default, true);
        Click("Color2");
        Click("WatchVideo");
        Frames(3);
        // The reward for colour 2 is kept for good. Colour 3 gets a timed reward, whose timer then
        // counts down from 5 minutes. Each unlock is applied and saved.
        Assert.True(PlayerInfo.IsRewardRecieved("car_free", 2));
        Assert.False(Locked(2));
        Assert.StartsWith("2|", Saved);

        Chartboost.HostCacheRewardedVideo(CBLocation.Default, true);
        Click("Color3");
        Click("WatchVideo");
        Frames(5);
        Assert.True(PlayerInfo.GetLastTimedRewardTime("car_free", 3) > 0);
        Assert.False(Locked(3));
        Assert.Equal("04:59", Timer(3));
        Assert.StartsWith("3|", Saved);
    }

    [Fact]
    public void ASkippedVideoLeavesNoCallbackForTheNextColorsVideo()
    {
        OpenColors(ads: true);
        // A video that is not completed grants nothing, and its handler is not left waiting: the
        // next completed video unlocks colour 3 only.
        Chartboost.HostCacheRewardedVideo(CBLocation.Default, false);
        Click("Color2");
        Click("WatchVideo");
        Frames(3);
        Chartboost.HostCacheRewardedVideo(CBLocation.Default, true);
        Click("Color3");
        Click("WatchVideo");
        Frames(5);
        Assert.False(Locked(3));
        Assert.True(Locked(2));
        Assert.False(PlayerInfo.IsRewardRecieved("car_free", 2));
    }

    [Fact]
    public void ByTimeColorOpensWhenItsHoursHavePassed()
    {
        OpenColors();
        // A minute either side of first launch + 48 h, whatever the time of day.
        PlayerInfo.FirstLaunchDate = DateTime.UtcNow.Ticks - TimeSpan.TicksPerHour * 48 + TimeSpan.TicksPerMinute;
        Frames(10);
        Assert.True(Locked(4));
        PlayerInfo.FirstLaunchDate -= 2 * TimeSpan.TicksPerMinute;
        Frames(10);
        Assert.False(Locked(4));
    }

    [Theory]
    [InlineData(false, "NoConnectionDialog")]
    [InlineData(true, "NoVideoDialog")]
    public void FailedAdChecksTheConnection(bool networkUp, string dialog)
    {
        // The network is set before loading. A failed video shows the dialog named by the case and
        // leaves the colour locked, and picking another colour closes the dialog.
        Host.NetworkUp = networkUp;
        OpenColors(ads: true);
        Click("Color2");
        Click("WatchVideo");
        Frames(3);
        Assert.NotNull(Named(dialog));
        Assert.True(Locked(2));
        Assert.False(PlayerInfo.IsRewardRecieved("car_free", 2));
        Click("Color0");
        Assert.Null(Named(dialog));
    }

    [Fact]
    public void WheelColorsListOnlyTheWheelPaints()
    {
        OpenColors("WheelColors");
        // The wheel panel has fewer colours and no fourth button. Its previews and restores change
        // the wheels, not the body.
        Assert.Null(Named("Color3"));
        Click("Color1");
        Assert.Equal(Color.black, Paint("Wheels"));
        Assert.StartsWith("0|PLAYER|1|", Saved);
        Click("Color2");
        Assert.Equal(Color.red, Paint("Wheels"));
        Assert.Equal(Color.white, Paint("Body"));
        Click("CloseVideoDialog");
        Assert.Equal(Color.black, Paint("Wheels"));
    }
}
