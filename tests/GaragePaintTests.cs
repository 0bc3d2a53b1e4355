/*
 * Covers the garage's glass tint, plate number and decal painting, and the paint camera presets.
 * Painting opens a category, then brushes project onto the car while the mouse is held. PaintApply
 * keeps the result in the body material's _DecalTex and in the tuning string, PaintClose drops it,
 * and PaintClean removes it. Saved reads the live car's tuning string; after the body colour its
 * fields are the plate text, the wheel colour, the tint and a bracketed decal flag, as the number
 * test shows. OpenGarage reloads the scene, which is how each test checks that saved state comes
 * back.
 */
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GaragePaintTests : GameTest
{
    static CarTuningController Car => Find<CarTuningController>();
    static GarageController2 Garage => Find<GarageController2>();
    static Material Body => Car.transform.Find("Body").GetComponent<Renderer>().sharedMaterial;
    /// <summary>
    /// Reads the middle pixel, where PaintCenter aims; an alpha of 1 there means paint was laid.
    /// </summary>
    static Color Center(Texture t) => ((Texture2D)t).GetPixel(t.width / 2, t.height / 2);
    static string Saved => Car.TuningState;
    static bool Locked(string brush) => Named(brush).GetComponent<BrushButton>().lockObject.activeSelf;

    static void OpenGarage()
    {
        Load("Garage");
        Frames(2);
    }

    static void PaintCenter()
    {
        // Holds the button at the screen centre for one frame so a brush stroke lands there, then
        // releases it at the bottom-left corner.
        Host.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 2f), true);
        Frames(1);
        Host.SetMouse(Vector3.zero);
    }

    [Fact]
    public void ToneAndNumberAreSavedAndShownAgain()
    {
        OpenGarage();
        // The slider sets the glass alpha at once, and the field updates the plate at once; only
        // SaveNumber writes the tuning string.
        Garage.toneSlider.value = 0.2f;
        Assert.Equal(0.2f, Car.transform.Find("Glass").GetComponent<Renderer>().material.color.a, 3);
        Garage.numberField.text = "AB123";
        Assert.Equal("AB123", Car.GetComponentInChildren<CarNumber>().numberText.text);
        Click("SaveNumber");
        Assert.Equal("0|AB123|0|0.2|[False-]", Saved);
        OpenGarage();
        Assert.Equal(0.2f, Garage.toneSlider.value, 3);
        Assert.Equal("AB123", Garage.numberField.text);
    }

    [Fact]
    public void PaintedDecalsAreAppliedSavedAndLoadedAgain()
    {
        OpenGarage();
        // Entering paint mode hides the main canvas and gives the body a render texture to paint
        // into. Choosing a category hides the list and turns on the projector.
        Click("Paint");
        Assert.Null(Named("MainCanvas"));
        Assert.IsType<RenderTexture>(Body.GetTexture("_DecalTex"));
        Assert.NotNull(Named("Categories"));
        Click("Category0");
        Assert.Null(Named("Categories"));
        Assert.True(Garage.painter.GetComponentInChildren<Projector>().enabled);
        Assert.False(Locked("Brush0") || Locked("Brush1") || Locked("Brush2"));
        // Category 0 has three free brushes and no fourth.
        Assert.Null(Named("Brush3"));
        PaintCenter();
        Click("PaintApply");
        Assert.NotNull(Named("MainCanvas"));
        Assert.Null(Named("PaintCanvas"));
        Assert.Contains("|[True-", Saved);
        Assert.Equal(1f, Center(Body.GetTexture("_DecalTex")).a);
        var first = Body.GetTexture("_DecalTex");
        Click("Paint");
        Click("Category0");
        // Applying again replaces the decal texture and destroys the old one. Unity's overloaded
        // == reports a destroyed object as null, which Assert.Null would not see.
        Click("PaintApply");
        Frames(1);
        Assert.True(first == null);
        Assert.Equal(1f, Center(Body.GetTexture("_DecalTex")).a);

        OpenGarage();
        Assert.Equal(1f, Center(Body.GetTexture("_DecalTex")).a);
    }

    [Fact]
    public void CleanRemovesTheDecals()
    {
        OpenGarage();
        // Without colours, no preset material rewrites the decal slot after the clean.
        foreach (bool colors in new[] { true, false })
        {
            Car.customizeColor = colors;
            Click("Paint");
            Click("Category0");
            PaintCenter();
            Click("PaintApply");
            Click("Paint");
            Click("PaintClean");
            // In both passes, cleaning clears the saved decal flag and empties the texture slot.
            Assert.EndsWith("|[False-]", Saved);
            Assert.Null(Body.GetTexture("_DecalTex"));
        }
        OpenGarage();
        Assert.Null(Body.GetTexture("_DecalTex"));
    }

    [Fact]
    public void ClosingWithoutApplyDropsThePainting()
    {
        OpenGarage();
        Click("Paint");
        Click("Category0");
        PaintCenter();
        Click("PaintClose");
        // Without apply, the painting is discarded and nothing is saved.
        Assert.Null(Body.GetTexture("_DecalTex"));
        Assert.Equal("", Saved);
    }

    [Fact]
    public void LockedBrushIsUnlockedByAWatchedAd()
    {
        new GameObject("AdsManager").AddComponent<AdsManager>();
        OpenGarage();
        Click("Paint");
        Click("Category1");
        Assert.False(Locked("Brush0") || Locked("Brush1"));
        // In category 1 brushes 2 and 3 are locked. A completed video unlocks only brush 2, and
        // the unlock is recorded in PaintSettings.
        Assert.True(Locked("Brush2") && Locked("Brush3"));
        Chartboost.HostCacheRewardedVideo(CBLocation.Default, true);
        Click("Brush2");
        Assert.NotNull(Named("BrushDialog"));
        Click("WatchBrushVideo");
        Frames(3);
        Assert.False(Locked("Brush2"));
        Assert.True(Locked("Brush3"));
        Assert.True(PaintSettings.Instance.categories[1].IsBrushAvailable(2));
        // Back returns to the category list and turns the projector off.
        Click("PaintBack");
        Assert.NotNull(Named("Categories"));
        Assert.False(Garage.painter.GetComponentInChildren<Projector>().enabled);
    }

    [Fact]
    public void PaintCameraTurnsTheOrbitCamera()
    {
        var target = new GameObject("Car").transform;
        var orbit = new GameObject("Camera").AddComponent<Camera>().gameObject.AddComponent<MouseOrbitImproved>();
        orbit.target = target;
        orbit.autoRotate = false;
        var paintCamera = new GameObject("PaintCamera").AddComponent<PaintCameraController>();
        paintCamera.back = new Vector2(180, 30);
        paintCamera.onCameraChanged = new PaintCameraController.Vector2Event();
        // The event passes a preset to SetAngle, with x as yaw and y as pitch.
        paintCamera.onCameraChanged.AddListener(orbit.SetAngle);
        Frames(1);
        // Preset names are matched exactly. Back finds nothing, so the orbit stays at its starting
        // pitch of 10 degrees, while back turns it to a yaw of 180 and a pitch of 30.
        paintCamera.SendMessage("OnCameraChange", "Back");
        Frames(60);
        Assert.Equal(10f, orbit.transform.eulerAngles.x, 0);
        Assert.Equal(0f, orbit.transform.eulerAngles.y, 0);
        paintCamera.SendMessage("OnCameraChange", "back");
        Frames(60);
        Assert.Equal(180f, orbit.transform.eulerAngles.y, 0);
        Assert.Equal(30f, orbit.transform.eulerAngles.x, 0);
    }
}
