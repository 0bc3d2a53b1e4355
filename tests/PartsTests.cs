/*
 * Exercises the garage part components by building small object trees with Go, assigning fields
 * while an object is inactive and then activating it, so each component starts from a finished
 * setup. Parts are driven by sending OnBtnPart or by calling their public methods. The tests then
 * check the scene state and the PlayerPrefs entries those components read and write: lock strings,
 * money with its verification hash, bonus times, colour states and selected colours. The menu-side
 * tests cover the garage labels, the money flash and the car unlock trigger.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : GameTest
{
    /// <summary>
    /// Builds a material on the Standard shader with a given name, so later assertions can tell
    /// materials apart by name or by identity.
    /// </summary>
    static Material Mat(string name) => new Material(Shader.Find("Standard")) { name = name };

    [Fact]
    public void CategoryLoadsUnlockedPartsPerCarAndSavesTheBoughtOne()
    {
        // Lock string for car index 2 in the body category, with one character per part; the first
        // assertion shows that "010" loads only the middle part as unlocked.
        PlayerPrefs.SetString("LockedParts2" + (int)CarPartCategories.BODY, "010");
        var car = Go("Car");
        car.AddComponent<CarLocked>().carIndex = 2;
        // The category stays inactive until its three parts, the stock link and its category name
        // are set, so its startup reads the complete hierarchy.
        var cat = Go("Body", Go("Parts", car.transform).transform, false);
        for (int i = 0; i < 3; i++) Go("P" + i, cat.transform).AddComponent<CommonPart>();
        var stock = Go("Stock", car.transform);
        // Part 0 records the stock object as the original it stands for: installing any other part
        // hides the stock object, and installing part 0 again shows it.
        cat.transform.GetChild(0).gameObject.AddComponent<OriginalPart>().originalPart = new[] { stock.transform };
        var category = cat.AddComponent<CarPartCategory>();
        category.carPartCategoryName = CarPartCategories.BODY;
        cat.SetActive(true);

        Assert.Equal(new[] { false, true, false }, Array.ConvertAll(category.parts, p => p.unlocked));
        // Buying part 2 turns its character into 1, so "010" becomes "011". It also makes 2 the
        // installed index and the only selected part.
        category.UnlockedPart(2);
        Assert.Equal("011", PlayerPrefs.GetString("LockedParts2" + (int)CarPartCategories.BODY));
        Assert.Equal(2, category.installedPartIndex);
        Assert.Equal(new[] { false, false, true }, Array.ConvertAll(category.parts, p => p.selected));
        Assert.False(stock.activeSelf);
        category.UnlockedPart(0);
        Assert.True(stock.activeSelf);
    }

    [Fact]
    public void ReplaceablePartSpawnsOnceRegistersDeformationAndToggles()
    {
        var car = Go("Car");
        var damage = car.AddComponent<DamageParts>();
        damage.deformMeshesList = new List<MeshFilter>();
        var chassis = Go("Chassis", car.transform).transform;
        // The chassis has scale 2, so a lossyScale of 2 on the spawned part proves that the part
        // was parented under the chassis at local scale 1.
        chassis.localScale = new Vector3(2, 2, 2);
        // The prefab has a mesh on its root, a Wing child with a mesh, and a Deep grandchild
        // without one. The checks below expect layer 9 on the first two levels only, and two
        // meshes registered for deformation.
        var prefab = Host.Prefab("Spoiler", () => { var s = new GameObject("Spoiler"); s.AddComponent<MeshFilter>(); Go("Wing", s.transform).AddComponent<MeshFilter>(); Go("Deep", s.transform.GetChild(0)); return s; });
        // The part holder sits under two intermediate objects below the car and is created
        // inactive.
        var holder = Go("Part", Go("B", Go("A", car.transform).transform).transform, false);
        var part = holder.AddComponent<ReplaceablePart>();
        part.tuningPart = prefab.transform;
        part.mountPoint = Go("Mount", car.transform).transform;
        part.mountPoint.position = new Vector3(0, 1, -2);
        part.chassis = chassis;
        holder.SetActive(true);

        // The first selection instantiates the prefab under the chassis, at the mount point's
        // world position.
        holder.SendMessage("OnBtnPart", true);
        var spoiler = chassis.GetChild(0);
        Assert.Equal(new Vector3(0, 1, -2), spoiler.position);
        Assert.Equal(new Vector3(2, 2, 2), spoiler.lossyScale);
        Assert.Equal(9, spoiler.gameObject.layer);
        Assert.Equal(9, spoiler.GetChild(0).gameObject.layer);
        Assert.Equal(0, spoiler.GetChild(0).GetChild(0).gameObject.layer);
        Assert.Equal(2, damage.deformMeshesList.Count);
        // Turning the part off only hides the instance. Turning it back on reuses that instance,
        // so the chassis keeps one child and the deform list stays at two entries.
        holder.SendMessage("OnBtnPart", false);
        Assert.False(spoiler.gameObject.activeSelf);
        holder.SendMessage("OnBtnPart", true);
        Assert.True(spoiler.gameObject.activeSelf);
        Assert.Equal(1, chassis.childCount);
        Assert.Equal(2, damage.deformMeshesList.Count);
    }

    [Fact]
    public void LengthAndMaterialPartsApplyOnSelection()
    {
        var car = Go("Car");
        var holder = Go("Part", Go("B", Go("A", car.transform).transform).transform, false);
        var wheel = Go("Wheel", car.transform).transform;
        wheel.localPosition = new Vector3(1, 0.5f, 0);
        var length = holder.AddComponent<LengthSetting>();
        length.wheels = new[] { wheel };
        // The wheel starts at local y 0.5 and this delta is 0.2, so one selection in garage mode
        // puts it at 0.7.
        length.wheelDeltaPosY = 0.2f;
        length.isGarage = true;
        var body = Go("Body", car.transform).AddComponent<MeshRenderer>();
        body.sharedMaterial = Mat("Old");
        var material = holder.AddComponent<MaterialPart>();
        material.materialModel = body.transform;
        material.material = Mat("Chrome");
        holder.SetActive(true);

        // A deselection before any selection leaves both the material and the wheel height
        // unchanged.
        holder.SendMessage("OnBtnPart", false);
        Assert.Equal("Old", body.sharedMaterial.name);
        Assert.Equal(0.5f, wheel.localPosition.y, 4);
        // Two selections in a row give 0.7 and not 0.9, so the offset is applied from the starting
        // height and does not stack. The car root ends at y -0.3.
        for (int i = 0; i < 2; i++) holder.SendMessage("OnBtnPart", true);
        Assert.Same(material.material, body.sharedMaterial);
        Assert.Equal(0.7f, wheel.localPosition.y, 4);
        Assert.Equal(-0.3f, car.transform.localPosition.y, 4);

        // Outside the garage, with the wheel listed in carParts, the same two selections put the
        // wheel at 0.3.
        length.isGarage = false;
        length.carParts = new[] { wheel };
        for (int i = 0; i < 2; i++) holder.SendMessage("OnBtnPart", true);
        Assert.Equal(0.3f, wheel.localPosition.y, 4);
    }

    [Fact]
    public void MoneyIsSavedWithItsHashAndResetWhenTampered()
    {
        var money = Go("Money").AddComponent<PlayerMoney>();
        // One frame lets Start run. A fresh install reports 0 and does not write the money key
        // yet.
        Frames(1);
        Assert.Equal(0, money.GetMoney());
        Assert.False(PlayerPrefs.HasKey("money"));
        money.AddMoney(50, false);
        money.AddMoney(25, false);
        // A new instance reads 75, which shows that both additions were saved.
        var again = Go("Money2").AddComponent<PlayerMoney>();
        Frames(1);
        Assert.Equal(75, again.GetMoney());

        // Writing the money key directly leaves the saved hash stale. The next instance sees the
        // mismatch, resets the balance to 0 and rewrites the hash field with the hash of "0".
        PlayerPrefs.SetInt("money", 9999);
        var hacked = Go("Money3").AddComponent<PlayerMoney>();
        Frames(1);
        Assert.Equal(0, hacked.GetMoney());
        Assert.Equal(0, PlayerPrefs.GetInt("money", -1));
        Assert.Equal(Utilities.Md5Sum("0"), PlayerPrefs.GetString(Utilities.moneyVerifyField));
    }

    [Fact]
    public void DailyBonusRunsOnlyForOpenCarsAndKeepsItsTime()
    {
        // With default car and colour numbers the bonus counts as open. It is reached at once and
        // reports a window of just under 24 hours.
        var first = Go("Bonus").AddComponent<DailyBonus>();
        Frames(1);
        Assert.True(first.IsReached());
        Assert.InRange(first.GetRemainingTime().TotalHours, 23.9, 24);
        var again = Go("Bonus2").AddComponent<DailyBonus>();
        Frames(1);
        Assert.InRange(again.GetRemainingTime().TotalHours, 23.9, 24);

        // Car 1, colour 3 counts as closed: it is not reached and no LastPlayTime_1_3 key exists
        // until PlayerBuyedCar marks it reached and writes that key.
        var closed = Go("Closed", null, false).AddComponent<DailyBonus>();
        closed.carNum = 1; closed.colorNum = 3;
        closed.gameObject.SetActive(true);
        Frames(1);
        Assert.False(closed.IsReached());
        Assert.False(PlayerPrefs.HasKey("LastPlayTime_1_3"));
        closed.PlayerBuyedCar();
        Assert.True(closed.IsReached());
        Assert.True(PlayerPrefs.HasKey("LastPlayTime_1_3"));

        // Saved colour state 0 for car 0, colour 2 is written before this instance is activated.
        // Its IsReached is checked with no frame run after activation.
        PlayerPrefs.SetInt("ColorState_0_2", 0);
        var opened = Go("Opened", null, false).AddComponent<DailyBonus>();
        opened.colorNum = 2;
        opened.gameObject.SetActive(true);
        Assert.False(opened.IsReached());
    }

    [Fact]
    public void ColorSettingPaintsSavesAndUnlocksColours()
    {
        Load("Garage");
        var garage = Find<GarageController2>();
        // The garage controller gets the main tag before the colour setting starts; the two
        // dialogs checked below belong to that controller.
        garage.gameObject.tag = Constants.MAIN_TAG;
        var go = Go("Colors", null, false);
        var body = Go("Body", go.transform).AddComponent<MeshRenderer>();
        body.sharedMaterial = Mat("Base");
        var setting = go.AddComponent<ColorSetting>();
        setting.carNum = 1;
        setting.btnOpacity = 0.5f;
        setting.colorableParts = new[] { body.transform };
        var colors = new[] { Color.white, Color.red, new Color(0, 0, 1) };
        // Entry states are cast from the indices 0, 1 and 2. Per the checks, entry 0 is open,
        // entry 1 opens the video dialog and entry 2 opens the time-remaining dialog.
        setting.carColorEntity = new ColorSetting.CarColorClass[3];
        for (int i = 0; i < 3; i++)
            setting.carColorEntity[i] = new ColorSetting.CarColorClass { carColors = colors[i], carMaterials = Mat("M" + i), colorState = (ColorState)i,
                colorBtns = Go("Btn" + i, go.transform).AddComponent<Image>().transform, color_lock = Go("Lock" + i, go.transform) };
        // This bonus is tied to colour 2, the time-locked entry.
        go.AddComponent<DailyBonus>().colorNum = 2;
        go.SetActive(true);

        Assert.Equal(Color.white, body.material.GetColor("_RedColor"));
        Assert.Equal(new[] { false, true, true }, Array.ConvertAll(setting.carColorEntity, c => c.color_lock.activeSelf));
        // The button for entry 1 takes its colour from the entry and its alpha from btnOpacity:
        // (1, 0, 0, 0.5).
        Assert.Equal(new Color(1, 0, 0, 0.5f), setting.carColorEntity[1].colorBtns.GetComponent<Image>().color);
        setting.SetColor(1);
        Assert.True(garage.dialogShowVideo.activeSelf);
        setting.SetColor(2);
        Assert.True(garage.dialogTimeRemain.activeSelf);
        // Picking a locked colour only opens a dialog and saves no colour choice for car 1.
        Assert.False(PlayerPrefs.HasKey(Constants.CAR_COLOR_PREF + 1));

        setting.SetColor(1);
        // The video reward opens the selected colour 1 by saving state 0 under COLOR_STATE_PREF
        // plus "1_1". Selecting it again paints red and saves 1 as the car's colour.
        setting.OpenedRewardColor();
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.COLOR_STATE_PREF + "1_1", -1));
        setting.SetColor(1);
        Assert.Equal(Color.red, body.material.GetColor("_AlphaColor"));
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.CAR_COLOR_PREF + 1));
        setting.OpenedTimeColor();
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.COLOR_STATE_PREF + "1_2", -1));

        // Re-enabling reloads states from prefs. Entry 2, set back to ClosedByTime in memory,
        // comes back Opened with its lock hidden, and the body gets M1 from the saved colour.
        go.SetActive(false);
        setting.carColorEntity[2].colorState = ColorState.ClosedByTime;
        go.SetActive(true);
        Assert.Equal(ColorState.Opened, setting.carColorEntity[2].colorState);
        Assert.False(setting.carColorEntity[2].color_lock.activeSelf);
        Assert.StartsWith("M1", body.sharedMaterial.name);
    }

    [Fact]
    public void GarageGuiShowsLockAndFlashesMoney()
    {
        var gui = Go("Gui").AddComponent<GarageGUIController>();
        // The array order here is select, selected, price, buy, lock, and it matches the expected
        // flag arrays below.
        GameObject[] items = { gui.selectBtn = Go("Select"), gui.selectLbl = Go("Selected"), gui.priceLbl = Go("Price"), gui.buyBtn = Go("Buy"), gui.lockIcon = Go("Lock") };
        gui.priceLbl.AddComponent<Text>();
        gui.moneyTxt = Go("Money").AddComponent<Text>();
        gui.moneyTxt.color = Color.white;
        gui.CarLocked(true);
        gui.SetPrice(300);
        Assert.Equal(new[] { false, false, true, true, true }, Array.ConvertAll(items, g => g.activeSelf));
        Assert.Equal("price : 300", gui.priceLbl.GetComponent<Text>().text);
        gui.CarLocked(false);
        Assert.Equal(new[] { true, false, false, false, false }, Array.ConvertAll(items, g => g.activeSelf));

        // The flash sets red text at once; after 65 more frames the colour is back to the white it
        // had before.
        gui.ShowMoney("10", Color.red);
        Frames(1);
        Assert.Equal(Color.red, gui.moneyTxt.color);
        Assert.Equal("10", gui.moneyTxt.text);
        Frames(65);
        Assert.Equal(Color.white, gui.moneyTxt.color);
    }

    [Fact]
    public void UnlockTriggerShowsOnlyForLockedCars()
    {
        // With the first launch set to now, the trigger for car_timed stays visible on enable
        // until MakeCarAvailable makes the car available; after that, re-enabling hides it.
        PlayerInfo.FirstLaunchDate = DateTime.UtcNow.Ticks;
        var trigger = Go("Trigger", null, false).AddComponent<CarUnlockTrigger>();
        trigger.carId = "car_timed";
        trigger.gameObject.SetActive(true);
        Assert.True(trigger.gameObject.activeSelf);
        trigger.MakeCarAvailable();
        Assert.True(ContentSettings.Instance.FindCarById("car_timed").Available);
        trigger.gameObject.SetActive(false);
        trigger.gameObject.SetActive(true);
        Assert.False(trigger.gameObject.activeSelf);

        var unknown = Go("Unknown", null, false).AddComponent<CarUnlockTrigger>();
        unknown.carId = "nope";
        // An id that no content entry has still shows when showAnyway is set.
        unknown.showAnyway = true;
        unknown.gameObject.SetActive(true);
        Assert.True(unknown.gameObject.activeSelf);
    }
}
