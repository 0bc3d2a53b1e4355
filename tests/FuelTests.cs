/*
 * Checks the fuel system of the city scene. The tank drains with game time, the gauge scales and
 * turns red, an empty tank stops the engine and offers help, and the tank is filled either by a
 * rewarded video or at a gas station. The level is read from the gasoline PlayerPrefs key and
 * written back to it, which is why Drive sets the key before loading. The second argument to
 * Frames is the step of game time per frame, so whole seconds of draining or refuelling happen in
 * one frame.
 */
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FuelTests : GameTest
{
    static RCC_CarControllerV3 Car => Find<GameController3>().carController;
    static Gasoline Fuel => Car.GetComponent<Gasoline>();
    static GuiController3 Gui => Find<GuiController3>();

    static void Drive(float savedFuel, bool withAds = false)
    {
        PlayerPrefs.SetFloat("gasoline", savedFuel);
        if (withAds)
            new GameObject("AdsManager").AddComponent<AdsManager>();
        Load(Scenes.CITY);
        Frames(3);
    }

    [Fact]
    public void FuelDrainsTurnsTheGaugeRedBelowTheThresholdAndAnEmptyTankStopsTheEngine()
    {
        // Starting at 10.02 puts the tank just above the red threshold, so one second of drain
        // crosses it. The gauge bar's x scale is the fuel level divided by 100.
        Drive(10.02f);
        Assert.Equal(Fuel.normalLevelColor, Gui.gasLevel.color);
        Frames(1, 1f);
        Assert.Equal(Fuel.lowLevelColor, Gui.gasLevel.color);
        Assert.Equal(Fuel.gasoline / 100, Gui.gasIndicator.localScale.x, 4);
        Assert.True(Car.engineRunning);
        // 200 seconds empty the tank. The level stops at zero rather than going below it, is saved
        // as zero, stops the engine and shows the help panel; more time leaves it at zero.
        Frames(1, 200f);
        Assert.Equal(0f, Fuel.gasoline);
        Assert.Equal(0f, PlayerPrefs.GetFloat("gasoline", -1));
        Assert.False(Car.engineRunning);
        Assert.True(Gui.helpWhenFuelEnded.activeSelf);
        Frames(1, 10f);
        Assert.Equal(0f, Fuel.gasoline);
        Click("RefuelWithCans");
        Assert.False(Gui.helpWhenFuelEnded.activeSelf);
        Assert.True(Gui.refuelWithCansDialog.activeSelf);
    }

    [Fact]
    public void RefuelButtonGrantsFuelAfterARewardedVideo()
    {
        Drive(0, true);
        Assert.False(Car.engineRunning);
        Assert.True(Gui.helpWhenFuelEnded.activeSelf);
        // With a completed video cached, Refuel grants 20 units, restarts the engine, closes the
        // help panel and saves the new level.
        Chartboost.HostCacheRewardedVideo(CBLocation.Default, true);
        Click("Refuel");
        Frames(3);
        Assert.Equal(20f, Fuel.gasoline, 1);
        Assert.True(Car.engineRunning);
        Assert.False(Gui.helpWhenFuelEnded.activeSelf);
        Assert.Equal(20f, PlayerPrefs.GetFloat("gasoline"), 1);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RefuelWithoutAnAdShowsTheConnectionOrNoVideoDialogThenCansAreOffered(bool networkUp)
    {
        Drive(0, true);
        // With no cached video, the dialog depends on the network: the no connection dialog when
        // the network is down, the no video dialog when it is up. Fuel stays at zero either way.
        Host.NetworkUp = networkUp;
        Click("Refuel");
        Frames(5);
        Assert.Equal(!networkUp, Gui.noConnectionDialog.activeSelf);
        Assert.Equal(networkUp, Gui.noVideoDialog.activeSelf);
        Assert.Equal(0f, Fuel.gasoline);
        Click("RefuelWithCans");
        Assert.False(Gui.helpWhenFuelEnded.activeSelf);
        Assert.True(Gui.refuelWithCansDialog.activeSelf);
    }

    [Fact]
    public void StationRefuelsThePlayerToAFullTankThenHidesForHalfAMinute()
    {
        Drive(50);
        var station = Named("GasStation");
        var car = Car.GetComponent<Collider>();
        var stranger = new GameObject("Other").AddComponent<BoxCollider>();
        // Another collider entering the station does not reveal the refuel place; only the
        // player's car does.
        station.SendMessage("OnTriggerEnter", stranger);
        Assert.Null(Named("GasPlace"));
        station.SendMessage("OnTriggerEnter", car);
        var place = Named("GasPlace");
        place.SendMessage("OnTriggerEnter", car);
        Frames(2, 1f);
        // Two seconds in the place add 4.95 each. One second after leaving, the level falls from
        // 59.90 to 59.85, so the car burns 0.05 per second.
        Assert.Equal(50f + 2 * 4.95f, Fuel.gasoline, 2);
        place.SendMessage("OnTriggerExit", car);
        Frames(1, 1f);
        Assert.Equal(59.85f, Fuel.gasoline, 2);

        place.SendMessage("OnTriggerEnter", car);
        // Ten more seconds fill the tank to 100, save that level and hide the station. After 31
        // more seconds the station is shown again, and the car leaving the station hides the
        // place.
        Frames(10, 1f);
        Assert.True(Fuel.gasoline > 99.9f);
        Assert.False(station.activeSelf);
        Assert.Equal(100f, PlayerPrefs.GetFloat("gasoline"));
        Frames(31, 1f);
        Assert.True(station.activeSelf);
        station.SendMessage("OnTriggerExit", car);
        Assert.False(place.activeSelf);
    }
}
