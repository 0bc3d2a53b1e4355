/*
 * Drives the pause-menu settings in the City scene. Each test sets toggles, confirms with the
 * matching OK button where there is one, and checks the saved PlayerPrefs value and the state
 * applied to the car, RCC_Settings, the lights or the first-person hands.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
    static Toggle Tgl(string name) => Named(name).GetComponent<Toggle>();
    /// <summary>
    /// The player car's controller, read from the scene's GameController3.
    /// </summary>
    static RCC_CarControllerV3 Car => Find<GameController3>().carController;

    static void OpenSettings()
    {
        Load(Scenes.CITY);
        // Two frames let the City scene start before the pause menu is opened.
        Frames(2);
        Click("Pause");
    }

    [Fact]
    public void DamageOptionLoadsFromPrefsAndTurningItOffIsSavedAndAppliedToTheCar()
    {
        // A saved value of 1 loads the damage toggle as on and enables damage on the car.
        // Confirming it as off saves 0 and disables damage.
        PlayerPrefs.SetInt(Constants.CAR_DAMAGE_PREF, 1);
        OpenSettings();
        Assert.True(Tgl("DamageToggle").isOn);
        Assert.True(Car.useDamage);
        Tgl("DamageToggle").isOn = false;
        Click("DamageOk");
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.CAR_DAMAGE_PREF, -1));
        Assert.False(Car.useDamage);
    }

    [Fact]
    public void ManualTransmissionIsSavedAndShowsTheGearsWithoutAutoReverse()
    {
        OpenSettings();
        // Manual transmission is off by default. Confirming it saves 1, turns off auto reverse and
        // shows the gear button.
        Assert.False(Tgl("ManualToggle").isOn);
        Tgl("ManualToggle").isOn = true;
        Click("TransmissionOk");
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.TRANSMISSION_PREF));
        Assert.False(RCC_Settings.Instance.autoReverse);
        Assert.True(Find<GuiController3>().btnGears.gameObject.activeSelf);
    }

    [Fact]
    public void ControlTypeIsClampedOnLoadSavedAndAppliedToSteering()
    {
        // The stored value 5 is out of range and loads as the wheel option. The confirmations
        // below then show the mapping: G-sensor saves 0, arrows turn both steering modes off, and
        // the wheel saves 2.
        PlayerPrefs.SetInt(Constants.CONTROL_TYPE_PREF, 5);
        OpenSettings();
        Assert.True(Tgl("WheelToggle").isOn);
        Tgl("GSensorToggle").isOn = true;
        Click("ControlsOk");
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.CONTROL_TYPE_PREF));
        Assert.True(RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.False(RCC_Settings.Instance.useSteeringWheelForSteering);
        Tgl("ArrowsToggle").isOn = true;
        Click("ControlsOk");
        Assert.False(RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.False(RCC_Settings.Instance.useSteeringWheelForSteering);
        Tgl("WheelToggle").isOn = false;
        Tgl("WheelToggle").isOn = true;
        Click("ControlsOk");
        Assert.Equal(2, PlayerPrefs.GetInt(Constants.CONTROL_TYPE_PREF));
        Assert.True(RCC_Settings.Instance.useSteeringWheelForSteering);
    }

    [Fact]
    public void SavedShadowsOffDarkensTheLightsAtLevelStartAndTheToggleSwitchesThemBack()
    {
        // Shadows saved as off are applied to every light when the level loads. The toggle works
        // without an OK button: switching it on restores soft shadows on the sun and saves true.
        ExtendedPrefs.SetBool(Constants.SHADOWS_PREF, false);
        Load(Scenes.CITY);
        var sun = Named("Sun").GetComponent<Light>();
        Assert.Equal(LightShadows.None, sun.shadows);
        Assert.All(Object.FindObjectsOfType<Light>(), l => Assert.Equal(LightShadows.None, l.shadows));
        Click("Pause");
        Frames(1);
        Assert.False(Tgl("ShadowsToggle").isOn);
        Assert.Equal(LightShadows.None, sun.shadows);
        Tgl("ShadowsToggle").isOn = true;
        Assert.Equal(LightShadows.Soft, sun.shadows);
        Assert.True(ExtendedPrefs.GetBool(Constants.SHADOWS_PREF, false));
    }

    [Fact]
    public void HandsOptionOffHidesTheHandsInTheFirstPersonCamera()
    {
        OpenSettings();
        // Continue closes the menu, then the Camera button switches views; the hands object under
        // the car is visible there.
        Click("Continue");
        Click("Camera");
        var hands = Car.GetComponentInChildren<hands>(true).gameObject;
        Assert.True(hands.activeSelf);
        Click("Pause");
        Frames(1);
        Assert.True(Tgl("HandsToggle").isOn);
        // Turning the option off hides the hands at once and ToggleHands reports them hidden;
        // turning it on shows them again.
        Tgl("HandsToggle").isOn = false;
        Assert.False(hands.activeSelf);
        Assert.False(ToggleHands.IsHandsVisible());
        Tgl("HandsToggle").isOn = true;
        Assert.True(hands.activeSelf);
    }
}
