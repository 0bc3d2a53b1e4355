/*
 * Plays through the city driving scene. It checks that the chosen car and spawn point are used,
 * that the pause menu freezes and unfreezes the game and leads to other scenes, and that each HUD
 * button changes the player's car and the HUD. Car and Gui are looked up again on every use, so
 * they keep working after a restart replaces the scene objects. Drive loads the city and runs a
 * few frames so the car exists before a test reads it. The waits of about 70 frames cover scene
 * changes started by a click.
 */
using RALNEDEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrivingTests : GameTest
{
    static RCC_CarControllerV3 Car => Find<GameController3>().carController;
    static GuiController3 Gui => Find<GuiController3>();
    static Color Hud(string name) => Named(name).GetComponent<Image>().color;

    static void Drive(int frames = 2)
    {
        Load(Scenes.CITY);
        Frames(frames);
    }

    [Fact]
    public void ChosenCarSpawnsAtTheChosenPointAndPauseMenuLeadsOnThroughTheExample()
    {
        // car_timed spawns the Pickup model and StartPoint1 the point at (10, 0, 0). The camera
        // follows this car, and its Gasoline component is running.
        PlayerInfo.CurrentCar = "car_timed";
        Load(Scenes.SELECT_LEVEL);
        Click("StartPoint1");
        Click("Level1");
        Frames(72);
        Assert.Equal(Scenes.CITY, Scene);
        Assert.StartsWith("Pickup", Car.name);
        Assert.Equal(new Vector3(10, 0, 0), Car.transform.position);
        Assert.Same(Car.transform, Find<RCC_Camera>().playerCar);
        Assert.True(Car.GetComponent<Gasoline>().enabled);

        Click("Pause");
        // Pause sets the time scale to FREEZE_TIME, mutes audio through AudioListener.pause, shows
        // the pause panel and hides the pause button. Continue undoes all four.
        Assert.Equal(Constants.FREEZE_TIME, Time.timeScale);
        Assert.True(AudioListener.pause && Gui.pauseGui.activeSelf);
        Assert.False(Gui.btnPause.activeSelf);
        Click("Continue");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause || Gui.pauseGui.activeSelf);

        Click("Pause");
        // Restart clears the freeze and the mute before reloading, and the reloaded car returns to
        // the same spawn point.
        Click("Restart");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
        Frames(72);
        Assert.Equal(new Vector3(10, 0, 0), Car.transform.position);
        Click("Pause");
        Click("ToGarage");
        Frames(70);
        Assert.Equal(Scenes.GARAGE, Scene);
    }

    [Fact]
    public void UnknownCarAndSpawnPointFallBackToTheFirstOnesAndTheMenuButtonUnfreezes()
    {
        PlayerInfo.CurrentCar = "no_such_car";
        // The spawn index is stored in the scene transaction before loading. Index 7 has no point
        // in the city, so the first point, the origin, is used. An unknown car id likewise falls
        // back to the first car, the Sedan.
        SceneTransaction.Instance.Put(GameController3.SPAWN_POSITION_TAG, 7);
        Drive();
        Assert.StartsWith("Sedan", Car.name);
        Assert.Equal(Vector3.zero, Car.transform.position);
        Click("Pause");
        Click("ToMenu");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
        Frames(70);
        Assert.Equal(Constants.MENU_SCENE, Scene);
    }

    [Fact]
    public void LightButtonsSwitchTheCarAndTheHudMirrorsThem()
    {
        Drive();
        // Turn buttons are exclusive: Right replaces Left on the car and greys the Left button,
        // and clicking the lit side again turns the indicators off.
        Click("LeftLight");
        Frames(1);
        Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Left, Car.indicatorsOn);
        Assert.Equal(Gui.turnLightBtnColor, Hud("LeftLight"));
        Click("RightLight");
        Frames(1);
        Assert.Equal(Gui.turnLightBtnColor, Hud("RightLight"));
        Assert.Equal(Gui.inactiveBtnColor, Hud("LeftLight"));
        Click("RightLight");
        Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Off, Car.indicatorsOn);

        // Emergency overrides a lit turn signal with All and greys that signal's button. Clicking
        // Emergency again switches to Off, not back to Left.
        Click("LeftLight");
        Click("Emergency");
        Frames(1);
        Assert.Equal(RCC_CarControllerV3.IndicatorsOn.All, Car.indicatorsOn);
        Assert.Equal(Gui.emergencyBtnColor, Hud("Emergency"));
        Assert.Equal(Gui.inactiveBtnColor, Hud("LeftLight"));
        Click("Emergency");
        Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Off, Car.indicatorsOn);

        Click("Lights");
        Frames(1);
        Assert.True(Car.highBeamHeadLightsOn);
        Assert.Equal(Gui.frontLightBtnColor, Hud("Lights"));
    }

    [Fact]
    public void GearButtonsShiftOnlyFromNeutralAndTheHudShowsTheDirection()
    {
        Drive();
        // With automatic reverse off, the gear buttons alone set the direction, and the gear
        // button sprite shows which way the car goes.
        RCC_Settings.Instance.autoReverse = false;
        Click("GearReverse");
        Frames(1);
        Assert.Equal(-1, Car.direction);
        Assert.Same(Gui.reverseGearSprite, Gui.btnGears.sprite);
        Click("GearDrive");
        Frames(1);
        Assert.Equal(1, Car.direction);
        Assert.Same(Gui.driveGearSprite, Gui.btnGears.sprite);
        // In a gear other than neutral the reverse button is ignored, and the direction stays
        // forward.
        Car.currentGear = 2;
        Click("GearReverse");
        Assert.Equal(1, Car.direction);
    }

    [Fact]
    public void HornSirenAndCameraButtonsWorkTheCarsParts()
    {
        Drive();
        var horn = Car.GetComponentInChildren<Horn>();
        // The horn sounds only while the button is held and stops on release.
        Click("Horn");
        Assert.True(horn.IsPlaying);
        Click("HornUp");
        Assert.False(horn.IsPlaying);

        var siren = Car.GetComponentInChildren<Siren>();
        Assert.False(Gui.sirenBtn.activeSelf);
        // Taking a siren reveals the button and the siren object. The siren stays off until
        // clicked, and within 70 frames both are hidden again.
        Find<GameController3>().SirenTaked(1);
        Assert.True(Gui.sirenBtn.activeSelf && siren.siren.gameObject.activeSelf);
        Assert.False(siren.Active);
        Click("Siren");
        Assert.True(siren.Active);
        Frames(70);
        Assert.False(Gui.sirenBtn.activeSelf || siren.siren.gameObject.activeSelf);

        var hands = Car.GetComponentInChildren<hands>(true).gameObject;
        Assert.False(hands.activeSelf);
        // Camera switches to the FPS view with the driver's hands shown, and a second click hides
        // them again.
        Click("Camera");
        Assert.Equal(RCC_Camera.CameraMode.FPS, Find<RCC_Camera>().cameraMode);
        Assert.True(hands.activeSelf);
        Click("Camera");
        Assert.False(hands.activeSelf);
    }

    [Fact]
    public void ResetPutsAStoppedCarBackOnItsWheelsAfterACooldown()
    {
        // 150 frames let the car settle so that it counts as stopped and the reset button appears.
        Drive(150);
        var rb = Car.GetComponent<Rigidbody>();
        Car.transform.rotation = Quaternion.Euler(80, 30, 40);
        rb.angularVelocity = Vector3.one;
        Frames(1);
        Assert.True(Gui.resetBtn.activeSelf);
        // Reset keeps the heading of 30 degrees of yaw, levels the roll and clears the spin.
        Click("ResetCar");
        Assert.Equal(30f, Car.transform.eulerAngles.y, 3);
        Assert.Equal(0f, Car.transform.eulerAngles.z, 3);
        Assert.Equal(Vector3.zero, rb.angularVelocity);

        Car.transform.rotation = Quaternion.Euler(80, 30, 40);
        // A second click 60 frames later does nothing and the pitch stays at 80. After 70 more
        // frames the cooldown is over and the car is set level.
        Frames(60);
        Click("ResetCar");
        Assert.Equal(80f, Car.transform.eulerAngles.x, 2);
        Frames(70);
        Click("ResetCar");
        Assert.Equal(0f, Car.transform.eulerAngles.x, 3);

        // Moving at 5 m/s hides the reset button.
        rb.velocity = new Vector3(0, 0, 5);
        Frames(1);
        Assert.False(Gui.resetBtn.activeSelf);
    }
}
