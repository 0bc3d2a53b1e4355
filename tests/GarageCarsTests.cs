/*
 * Steps through the garage's car list and checks, for each car, the stats, the lock panel, the
 * unlock countdown, the purchase product and which navigation buttons exist. Timed locks count
 * from PlayerInfo.FirstLaunchDate, so OpenGarage sets it to now to start every countdown full, and
 * tests move it back to cross the deadline. The chosen car is kept in PlayerInfo.CurrentCar, which
 * the garage reads on load and rewrites as the player browses.
 */
using System;
using RALNEDEX;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GarageCarsTests : GameTest
{
    static string Text(string name) => Named(name).GetComponent<Text>().text;

    static bool Locked => Find<GarageController2>().lockObject.activeSelf;

    static void OpenGarage()
    {
        PlayerInfo.FirstLaunchDate = DateTime.UtcNow.Ticks;
        Load("Garage");
        Frames(2);
    }

    [Fact]
    public void NextAndPreviousShowEachCarWithItsLockStatsAndProduct()
    {
        OpenGarage();
        Assert.Equal("car_free", PlayerInfo.CurrentCar);
        Assert.Equal("120", Text("Power"));
        Assert.Equal("180", Text("MaxSpeed"));
        // On the first car Previous is absent, and the drive buttons are shown because the car is
        // unlocked.
        Assert.Null(Named("Previous"));
        Assert.NotNull(Named("AvailableCarButtons"));
        Assert.False(Locked);
        Assert.Equal("", Text("LockTimer"));

        Click("Next");
        Frames(2);
        Assert.Equal("car_timed", PlayerInfo.CurrentCar);
        Assert.Equal("180", Text("Power"));
        Assert.Equal("160", Text("MaxSpeed"));
        Assert.True(Locked);
        Assert.Null(Named("AvailableCarButtons"));
        // The timed car unlocks two hours after first launch, so a few seconds in the timer reads
        // 1:59:5x. Only its model under Cars is active.
        Assert.StartsWith("Time to unlock\n1:59:5", Text("LockTimer"));
        Transform cars = Named("Cars").transform;
        Assert.False(cars.GetChild(0).gameObject.activeSelf);
        Assert.True(cars.GetChild(1).gameObject.activeSelf);

        Click("Next");
        Frames(1);
        Assert.Equal("car_donate", PlayerInfo.CurrentCar);
        Assert.Equal("250", Text("Power"));
        Assert.Equal("220", Text("MaxSpeed"));
        // The last car is sold through this product id, and Next is absent at the end of the list.
        Assert.Equal("com.game.car_police", Find<IAPButton>().productId);
        Assert.Null(Named("Next"));

        Click("Previous");
        Click("Previous");
        Assert.Equal("car_free", PlayerInfo.CurrentCar);
        Assert.Null(Named("Previous"));
    }

    [Fact]
    public void TimedCarUnlocksWhenItsCountdownEnds()
    {
        OpenGarage();
        Click("Next");
        Frames(2);
        Assert.True(Locked);
        // A minute either side of first launch + 2 h, whatever the time of day.
        PlayerInfo.FirstLaunchDate = DateTime.UtcNow.Ticks - TimeSpan.TicksPerHour * 2 + TimeSpan.TicksPerMinute;
        Frames(10);
        Assert.True(Locked);
        PlayerInfo.FirstLaunchDate -= 2 * TimeSpan.TicksPerMinute;
        Frames(10);
        Assert.False(Locked);
        Assert.NotNull(Named("AvailableCarButtons"));
        Assert.Equal("", Text("LockTimer"));
    }

    [Fact]
    public void PaidDonateCarUnlocksAndStaysUnlocked()
    {
        PlayerInfo.CurrentCar = "car_donate";
        OpenGarage();
        Assert.True(Locked);
        Click("Buy");
        Frames(3);
        // Purchases fail until HostPurchaseSucceeds is set, so the first Buy leaves the car
        // locked. The second Buy unlocks it and marks it Available in the content settings.
        Assert.True(Locked);
        IAPButton.HostPurchaseSucceeds = true;
        Click("Buy");
        Frames(3);
        Assert.False(Locked);
        Assert.NotNull(Named("AvailableCarButtons"));
        Assert.True(ContentSettings.Instance.FindCarById("car_donate").Available);
    }

    [Fact]
    public void UnknownStoredCarFallsBackToTheFirst()
    {
        PlayerInfo.CurrentCar = "car_gone";
        OpenGarage();
        // An unknown stored id is replaced with the first car, and that car's model is shown.
        Assert.Equal("car_free", PlayerInfo.CurrentCar);
        Assert.True(Named("Cars").transform.GetChild(0).gameObject.activeSelf);
    }

    [Theory]
    [InlineData("Exit", "Menu")]
    [InlineData("Drive", "SelectLevel")]
    public void ExitAndDriveLeaveTheGarage(string button, string scene)
    {
        OpenGarage();
        Click(button);
        Frames(200);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }
}
