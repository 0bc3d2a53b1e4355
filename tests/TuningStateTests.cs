/*
 * Checks the car tuning controller's state string, whose fields are colour, number, wheel colour,
 * tone and a bracketed decal part. It covers applying, resetting, change lists, randomizing, a
 * round trip with a decal texture, the fallback for a bad saved string, and saving per car id in
 * the garage for the City scene to read.
 */
using UnityEngine;
using Xunit;
using Options = CarTuningController.TuningOptions;

public class TuningStateTests : GameTest
{
    static CarTuningController NewCar()
    {
        Scenes.Register();
        // Each call registers the scenes and instantiates a fresh sedan from Resources.
        return Object.Instantiate(Resources.Load<GameObject>("Cars/SedanGarage")).GetComponent<CarTuningController>();
    }

    static Material Body(CarTuningController car) => car.transform.Find("Body").GetComponent<Renderer>().sharedMaterial;

    [Fact]
    public void ApplyResetRandomizeAndChanges()
    {
        var car = NewCar();
        // Apply sets the baseline. Against it, colour, number and tone count as changes but wheel
        // colour does not, and Reset returns everything to the baseline.
        car.Apply();
        car.SetCarColor(1);
        car.SetNumber("X1");
        car.SetTone(0.8f);
        car.SetWheelColor(2);
        Assert.Equal(new[] { Options.PAINT, Options.NUMBER, Options.TONE }, car.GetChanges());
        car.Reset();
        Assert.Empty(car.GetChanges());
        Assert.Equal(0, car.WheelColor);
        Assert.Equal(Color.white, Body(car).color);

        // Applying colour 1 makes it the new baseline, so Reset from 2 returns to 1. The state
        // reads colour 1, number PLAYER, wheel 0, tone 0.5, no decal.
        car.SetCarColor(1);
        car.Apply();
        car.SetCarColor(2);
        car.Reset();
        Assert.Equal(1, car.ColorIndex);
        Assert.Equal("1|PLAYER|0|0.5|[False-]", car.TuningState);

        // With a fixed seed, Randomize resets the custom number to PLAYER and picks a colour in 0
        // to 5 and a tone in 0 to 1.
        Host.Seed(3);
        car.SetNumber("X2");
        car.Randomize();
        Assert.Equal("PLAYER", car.Number);
        Assert.InRange(car.ColorIndex, 0, 5);
        Assert.InRange(car.ToneValue, 0f, 1f);
    }

    [Fact]
    public void StateRoundTripsWithDecals()
    {
        var a = NewCar();
        a.SetCarColor(1);
        a.SetNumber("N7");
        a.SetWheelColor(2);
        a.SetTone(0.25f);
        // An 8 by 8 render texture cleared to red stands in as the body decal. ReadDecalState
        // captures it, and the state's decal part begins with True.
        var decal = new RenderTexture(8, 8, 0);
        RenderTexture.active = decal;
        GL.Clear(true, true, Color.red);
        RenderTexture.active = null;
        Body(a).SetTexture("_DecalTex", decal);
        a.ReadDecalState();
        string state = a.CreateTuningState();
        Assert.StartsWith("1|N7|2|0.25|[True-", state);

        var b = NewCar();
        // A fresh car given that state restores every field and rebuilds the decal as an 8 by 8
        // red Texture2D, so recreating the state yields the identical string.
        b.ApplyTuningState(state);
        Assert.Equal(new object[] { 1, "N7", 2, 0.25f }, new object[] { b.ColorIndex, b.Number, b.WheelColor, b.ToneValue });
        var texture = (Texture2D)Body(b).GetTexture("_DecalTex");
        Assert.Equal(8, texture.width);
        Assert.Equal(Color.red, texture.GetPixel(4, 4));
        Assert.Equal(state, b.CreateTuningState());
    }

    [Fact]
    public void UnreadableSavedStateFallsBackToDefaults()
    {
        // The saved string for car_free has the non-numeric wheel field "bad". The new car falls
        // back to colour 0, number PLAYER and a white body, and logs the failure.
        PlayerPrefs.SetString(CarTuningController.TuningPrefsTagOf("car_free"), "2|N9|bad|0.5|[False-]");
        var car = NewCar();
        Assert.Equal(0, car.ColorIndex);
        Assert.Equal("PLAYER", car.Number);
        Assert.Equal(Color.white, Body(car).color);
        Assert.Contains("Cannot deserrialize tuning state 2|N9|bad", Log);

        var prefab = Resources.Load<GameObject>("Cars/SedanGarage");
        // With number customising off and prefs cleared, the applied state has the default PLAYER
        // number.
        prefab.GetComponent<CarTuningController>().customizeNumber = false;
        PlayerPrefs.DeleteAll();
        var plain = Object.Instantiate(prefab).GetComponent<CarTuningController>();
        plain.Apply();
        Assert.Equal("0|PLAYER|0|0.5|[False-]", plain.TuningState);
    }

    [Fact]
    public void StateIsSavedPerCarAndReadInTheDrivingScene()
    {
        Load("Garage");
        Frames(2);
        // A number is saved for the first car, Next moves to the second car to save another
        // number, and Previous returns to the first. The City scene then loads car_free with FREE1
        // on its number plate.
        Find<GarageController2>().numberField.text = "FREE1";
        Click("SaveNumber");
        Click("Next");
        Find<GarageController2>().numberField.text = "TIMED2";
        Click("SaveNumber");
        Click("Previous");
        Host.LoadScene("City");
        Frames(3);
        var car = Find<CarTuningController>();
        Assert.Equal("car_free", car.carStateId);
        Assert.Equal("FREE1", car.Number);
        Assert.Equal("FREE1", car.GetComponentInChildren<CarNumber>().numberText.text);
        var content = ContentSettings.Instance;
        Assert.Equal("0|FREE1|0|0.5|[False-]", CarTuningController.TuningStateOf(content.FindCarById("car_free")));
        // Each car id keeps its own saved state string.
        Assert.StartsWith("0|TIMED2|", CarTuningController.TuningStateOf(content.FindCarById("car_timed")));
    }
}
