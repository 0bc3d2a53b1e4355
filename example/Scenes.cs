// The start's scenes and prefabs: what Unity's scene files and prefabs would hold, built here from the game's
// own components with the fields their scripts use, and the buttons wired to the scripts' handlers.
using System;
using System.Reflection;
using RALNEDEX;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds every scene and car prefab in code. Register gives the host one builder per scene name
/// and per prefab path. Each builder creates GameObjects, adds the game's components, fills their
/// fields and hooks UI events to their handlers. The private helpers at the end do the object
/// creation.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are the names registered below, and the Level buttons use CITY directly. The menu and
    /// the level list take OGScene's constants instead.
    /// </summary>
    public const string GARAGE = "Garage", SELECT_LEVEL = "SelectLevel", CITY = "City";

    // The cars of Resources/Content/Content.json: prefab name, content id and top speed.
    static readonly object[,] cars = { { "Sedan", "car_free", 180f }, { "Pickup", "car_timed", 160f }, { "Police", "car_donate", 220f } };

    /// <summary>Registers the scenes in build order and the car prefabs the content settings name.</summary>
    public static void Register()
    {
        // Init comes first. It starts the chain, because its fader names the menu scene as the
        // next level.
        Host.RegisterScene(Constants.INIT_SCENE, Init);
        Host.RegisterScene(Constants.MENU_SCENE, Menu);
        Host.RegisterScene(Constants.LOAD_SCENE, Loading);
        Host.RegisterScene(GARAGE, Garage);
        Host.RegisterScene(SELECT_LEVEL, SelectLevel);
        Host.RegisterScene(CITY, City);
        // GetLength(0) is the number of rows, 3 here, so three pairs of car prefabs are
        // registered.
        for (int i = 0; i < cars.GetLength(0); i++)
        {
            // The row is copied into locals inside the loop so that each lambda captures its own
            // values. A lambda that read cars[i, …] would capture the single shared i, find it at
            // 3 after the loop, and go out of range.
            string name = (string)cars[i, 0], id = (string)cars[i, 1];
            float maxSpeed = (float)cars[i, 2];
            // A builder is registered rather than an object. For example, row 0 gives Cars/Sedan
            // and Cars/SedanGarage, both with id car_free and maxspeed 180, differing only in the
            // garage flag.
            Host.Prefab("Cars/" + name, () => Car(name, id, maxSpeed, false));
            Host.Prefab("Cars/" + name + "Garage", () => Car(name, id, maxSpeed, true));
        }
    }

    /// <summary>
    /// This is the first scene. It holds the build-wide components, the music loop, the ad settings
    /// and a splash that leads to the menu.
    /// </summary>
    static void Init()
    {
        var build = Go("Build");
        build.AddComponent<BuildBehaviour>();
        build.AddComponent<Patches>().newVersionCode = 1;
        build.AddComponent<LockScreenController>();

        var music = Go("Music").AddComponent<StaticSoundManager>();
        music.musicLoop = new[] { Resources.Load<AudioClip>("Music/Theme1"), Resources.Load<AudioClip>("Music/Theme2") };

        // The GooglePlay market, with no ad network ids.
        var ads = Go("AdsManager").AddComponent<AdsManager>();
        ads.market = AdsManager.Market.GooglePlay;
        // The store link is built from the bundle identifier, so it follows whatever id the
        // application reports.
        ads.googlePlayUrl = "market://details?id=" + Application.bundleIdentifier;
        ads.profileGooglePlayUrl = "market://search?q=pub:Example";
        ads.adsInLoading = true;
        ads.delayBetweenAds = 60;

        var splash = Go("Splash", NewCanvas());
        splash.AddComponent<Image>();
        // The fader sits on the same object as the splash Image. Its nextLevelName is how Init
        // hands control on to the menu scene.
        var fader = splash.AddComponent<ScreenFader>();
        fader.showLogoDelay = 3.5f;
        fader.nextLevelName = Constants.MENU_SCENE;
    }

    /// <summary>
    /// The menu's three destinations come from OGScene. Every button calls a MainMenuController
    /// handler directly, except Cancel on the exit panel.
    /// </summary>
    static void Menu()
    {
        var menu = Go("MainMenu").AddComponent<MainMenuController>();
        menu.playLevel = OGScene.SELECT_LEVEL;
        menu.freeRideLevel = OGScene.CITY;
        menu.garageLevel = OGScene.GARAGE;
        menu.vkLink = "https://vk.com/example";
        menu.fbLink = string.Empty;

        var canvas = NewCanvas();
        // menuPanel is assigned before the buttons are made, because their parent is read from it.
        menu.menuPanel = Go("MenuPanel", canvas);
        var panel = menu.menuPanel.transform;
        Btn("Play", panel, menu.OnBtnPlay);
        Btn("FreeRide", panel, menu.OnBtnFreeRide);
        Btn("Garage", panel, menu.OnBtnGarage);
        Btn("Rate", panel, menu.OnBtnRate);
        // Only this button is also stored in the controller, as a GameObject. The others are only
        // wired.
        menu.btnTryOurGames = Btn("TryOurGames", panel, menu.OnBtnMore).gameObject;
        Btn("VK", panel, menu.OnBtnVk);
        Btn("FB", panel, menu.OnBtnFb);
        Btn("Exit", panel, menu.OnBtnExit);
        // The loading label starts inactive. Hidden returns the same object, so it can be stored
        // in one expression.
        menu.loadingLbl = Hidden(Txt("Loading", canvas, "Loading...").gameObject);

        menu.exitPanel = Hidden(Go("ExitPanel", canvas));
        var exit = menu.exitPanel;
        Btn("ExitOk", exit.transform, menu.OnBtnExitOk);
        Btn("ExitTryOurGames", exit.transform, menu.OnBtnExitTryOurGames);
        // Cancel needs no controller handler. It only deactivates the captured exit panel, which
        // already starts hidden.
        Btn("ExitCancel", exit.transform, () => exit.SetActive(false));
    }

    static void Loading()
    {
        var loader = Go("LevelLoader").AddComponent<LevelLoader>();
        loader.readLevelFromPrefs = true;
        loader.delay = 1;
        // The loading text sits on its own new canvas, and no field refers to it.
        Txt("Loading", NewCanvas(), "Loading...");
    }

    static void Garage()
    {
        // GarageController2 gets every UI part it uses through the fields set below. carContainer
        // starts as an empty root object.
        var garage = Go("GarageController").AddComponent<GarageController2>();
        garage.carContainer = Go("Cars").transform;
        // The orbit camera's target is the car container, so anything placed under it is what the
        // camera circles.
        NewCamera("Main Camera").gameObject.AddComponent<MouseOrbitImproved>().target = garage.carContainer;

        var main = NewCanvas("MainCanvas");
        garage.mainCanvas = main.GetComponent<Canvas>();
        // Next and Previous are stored as GameObjects as well as being wired to their handlers.
        garage.btnNext = Btn("Next", main, garage.Next).gameObject;
        garage.btnPrevious = Btn("Previous", main, garage.Previous).gameObject;
        Btn("Exit", main, garage.OnBtnExit);
        Btn("Rate", main, garage.OnRateButtonClick);
        garage.powerText = Txt("Power", main);
        garage.maxSpeedText = Txt("MaxSpeed", main);
        garage.updateText = Txt("Info", main);
        garage.carLockTimerText = Txt("LockTimer", main);

        garage.lockObject = Go("Lock", main);
        // The Buy button's own click is empty. The purchase goes through the IAPButton added to
        // the same object, whose completion event calls OnPurchaseComplete.
        var buy = Btn("Buy", garage.lockObject.transform, () => { }).gameObject.AddComponent<UnityEngine.Purchasing.IAPButton>();
        buy.onPurchaseComplete.AddListener(garage.OnPurchaseComplete);

        // Driving needs an available car; tuning can be tried on any car.
        garage.availableCarButtons = Go("AvailableCarButtons", main);
        Btn("Drive", garage.availableCarButtons.transform, garage.OnSelectLevelButtonClick);
        // a is the tuning panel's transform, and every tuning control below is its child.
        var a = Go("Tuning", main).transform;
        Btn("Apply", a, garage.OnApplyTuningState);
        garage.colorsButton = Btn("Colors", a, garage.OnStartChasisPaint);
        garage.wheelColorsButton = Btn("WheelColors", a, garage.OnStartWheelPaint);
        // The lambda reads garage.toneSlider only when clicked. So it does not matter that the
        // slider is assigned a few lines later; it would fail only if clicked before that.
        garage.toneButton = Btn("Tone", a, () => garage.toneSlider.gameObject.SetActive(true));
        garage.paintButton = Btn("Paint", a, garage.OnStartPainting);
        // paintButtons holds just the Paint button's object.
        garage.paintButtons = new[] { garage.paintButton.gameObject };
        garage.toneSlider = Add<Slider>("ToneSlider", a);
        garage.toneSlider.onValueChanged.AddListener(garage.SetToneValue);
        garage.numberField = Add<InputField>("Number", a);
        garage.numberField.onValueChanged.AddListener(garage.OnCarNumberChanged);
        // SaveNumber reads the field's text at click time, so it saves whatever the field holds
        // then.
        Btn("SaveNumber", a, () => garage.OnCarNumberSaved(garage.numberField.text));

        garage.colorButtons = Go("ColorButtons", a).transform;
        // Six buttons, Color0 to Color5, are built by AddColorButton, each with its own Lock
        // object and Time label, as children of colorButtons.
        for (int i = 0; i < 6; i++)
            AddColorButton("Color" + i, garage.colorButtons);

        // Dialogs: reward video, time remaining, no connection, no video.
        var videoDialog = Dialog<DialogHolder>("VideoDialog", main);
        // The controller keeps only the dialog's GameObject. The dialog's own buttons call the
        // holder's OnBtnConfirm and OnBtnClose.
        garage.dialogShowVideo = videoDialog.gameObject;
        Btn("WatchVideo", videoDialog.transform, videoDialog.OnBtnConfirm);
        // Closing runs the holder's OnBtnClose first and then the garage's OnCloseDialog. The time
        // dialog below does the same.
        Btn("CloseVideoDialog", videoDialog.transform, () => { videoDialog.OnBtnClose(); garage.OnCloseDialog(); });
        var timeDialog = Dialog<TimeDialogHolder>("TimeDialog", main);
        timeDialog.timeRemainingText = Txt("TimeRemaining", timeDialog.transform);
        garage.dialogTimeRemain = timeDialog.gameObject;
        Btn("CloseTimeDialog", timeDialog.transform, () => { timeDialog.OnBtnClose(); garage.OnCloseDialog(); });
        // These two message dialogs have only a close button, which deactivates them without
        // calling the controller.
        garage.dialogNoConnection = MessageDialog("NoConnectionDialog", main);
        garage.dialogNoVideo = MessageDialog("NoVideoDialog", main);

        // Painting: the brush painter with its projector, and the paint canvas.
        garage.painter = Go("Painter").AddComponent<BrushPaint>();
        // The projector is a child of the painter, so it moves with the painter's transform.
        Go("Projector", garage.painter.transform).AddComponent<Projector>();
        var paint = NewCanvas("PaintCanvas");
        garage.paintCanvas = paint.GetComponent<Canvas>();
        // PaintController shares the garage's BrushPaint, and its paintButton is the Paint button
        // from the tuning panel. The cast throws InvalidCastException unless that button's
        // transform is a RectTransform.
        var paintController = paint.gameObject.AddComponent<PaintController>();
        paintController.painter = garage.painter;
        paintController.paintButton = (RectTransform)garage.paintButton.transform;
        paintController.categoriesView = Go("Categories", paint);
        // Each view and its container are the same object, so the categories and the brushes are
        // direct children of those views.
        paintController.categoriesContainer = paintController.categoriesView.transform;
        paintController.paintView = Go("Brushes", paint);
        paintController.buttonsContainer = paintController.paintView.transform;
        // The two category buttons reuse AddColorButton, so they are ColorButton objects like the
        // tuning colours.
        for (int i = 0; i < 2; i++)
            AddColorButton("Category" + i, paintController.categoriesContainer);
        for (int i = 0; i < 4; i++)
        {
            // Each brush starts as a button with an empty click. It then gets a BrushButton
            // pointing at that Button, a RawImage, a Lock child and a Time label.
            var brush = Btn("Brush" + i, paintController.buttonsContainer, () => { }).gameObject.AddComponent<BrushButton>();
            brush.button = brush.GetComponent<Button>();
            brush.image = brush.gameObject.AddComponent<RawImage>();
            brush.lockObject = Go("Lock", brush.transform);
            brush.timeText = Txt("Time", brush.transform);
        }
        // The brush dialog's buttons call only the holder, and PaintController keeps the holder
        // itself in dialog.
        var brushDialog = Dialog<DialogHolder>("BrushDialog", paint);
        Btn("WatchBrushVideo", brushDialog.transform, brushDialog.OnBtnConfirm);
        Btn("CloseBrushDialog", brushDialog.transform, brushDialog.OnBtnClose);
        paintController.dialog = brushDialog;
        // Back goes to the paint controller. Apply, Clean and Close go to the garage controller.
        Btn("PaintBack", paint, paintController.OnBackPressed);
        Btn("PaintApply", paint, garage.OnApplyPainting);
        Btn("PaintClean", paint, garage.OnCleanPainting);
        Btn("PaintClose", paint, garage.OnFinishPainting);
    }

    static void SelectLevel()
    {
        var main = Go("SelectLevelController");
        main.tag = Constants.MAIN_TAG;
        var select = main.AddComponent<SelectLevelController>();
        // City is the only entry, and the note below ties the order of the Level buttons to this
        // array.
        select.levels = new[] { OGScene.CITY };
        var canvas = NewCanvas();
        select.label = Txt("Label", canvas);
        select.selectPanel = Go("SelectPanel", canvas);
        var panel = select.selectPanel.transform;
        Btn("FreeRideMode", panel, () => select.SetGameType("FREE_RIDE"));
        Btn("RaceMode", panel, () => select.SetGameType("RACE"));
        Btn("MultiplayerMode", panel, () => select.SetGameType("MULTIPLAYER_FREE_RIDE"));
        // There are two start points, 0 and 1, the same count as the spawn points City creates
        // under each spawn root.
        Btn("StartPoint0", panel, () => select.SetStartPoint(0));
        Btn("StartPoint1", panel, () => select.SetStartPoint(1));

        // The level buttons stand in the order of select.levels; the second opens once City is complete.
        var levels = Go("Levels", panel);
        select.singplePlayerLevels = new[] { levels };
        // The loop makes Level1 and Level2, both with levelName and openingLevelName CITY. With i
        // > 0 as the lock, i = 0 gives an open Level1 and i = 1 a locked Level2.
        for (int i = 0; i < 2; i++)
        {
            // Btn needs a handler, so it gets an empty one. level.OnBtnLevel can be hooked only
            // once the Level component exists, on the next two lines.
            var button = Btn("Level" + (i + 1), levels.transform, () => { });
            var level = button.gameObject.AddComponent<Level>();
            button.onClick.AddListener(level.OnBtnLevel);
            level.levelName = CITY;
            level.isLocked = i > 0;
            level.openingLevelName = CITY;
            // The Lock child starts inactive on both buttons, the locked one included.
            Hidden(Go("Lock", button.transform));
        }
    }

    /// <summary>
    /// City is the driving scene, and unlike the other builders it is public. GameController3 and
    /// GuiController3 share the tagged GameController object. Most HUD buttons call
    /// GameController3, while GuiController3 holds the objects, images and colours they show.
    /// </summary>
    public static void City()
    {
        var main = Go("GameController");
        main.tag = Constants.MAIN_TAG;
        var game = main.AddComponent<GameController3>();
        var gui = main.AddComponent<GuiController3>();
        game.enableGasoline = true;

        var camera = NewCamera("Main Camera");
        game.cameraController = camera.gameObject.AddComponent<RCC_Camera>();
        game.singlePlayerSpawnPoints = Go("SpawnPoints").transform;
        game.multiplayerSpawnPoints = Go("MultiplayerSpawnPoints").transform;
        // Each mode gets two spawn points named by index, "0" and "1", 10 apart on x. The
        // single-player ones are at (0,0,0) and (10,0,0), and the multiplayer ones at (0,0,20) and
        // (10,0,20). Only the multiplayer ones get a SpawnPointController.
        for (int i = 0; i < 2; i++)
        {
            Go(i.ToString(), game.singlePlayerSpawnPoints).transform.position = new Vector3(10 * i, 0, 0);
            var sp = Go(i.ToString(), game.multiplayerSpawnPoints);
            sp.transform.position = new Vector3(10 * i, 0, 20);
            sp.AddComponent<SpawnPointController>();
        }
        game.singlePlayerContent = Go("SinglePlayerContent");
        game.navigatorMain = Go("Navigator");
        var sun = Go("Sun").AddComponent<Light>();
        // This light is also passed to Settings, where ToggleShadows gets it.
        sun.shadows = LightShadows.Soft;

        var station = Go("GasStation");
        station.transform.position = new Vector3(0, 0, 50);
        // The GasPlace child starts inactive and has its own trigger box. The station's larger
        // object has a second trigger box, and its GasStationTrigger holds the place object.
        var place = Hidden(Go("GasPlace", station.transform));
        place.AddComponent<BoxCollider>().isTrigger = true;
        place.AddComponent<GasStationPlace>();
        station.AddComponent<BoxCollider>().isTrigger = true;
        station.AddComponent<GasStationTrigger>().place = place;

        var common = NewCanvas("CommonCanvas");
        game.commonCanvas = common.gameObject;
        // Pause is stored in the GUI controller as a GameObject but calls
        // GameController3.SetPause.
        gui.btnPause = Btn("Pause", common, game.SetPause).gameObject;
        gui.pauseGui = Hidden(Go("PauseMenu", common));
        var pause = gui.pauseGui.transform;
        Btn("Continue", pause, game.OnBtnContinue);
        Btn("Restart", pause, game.OnBtnRestart);
        Btn("ToGarage", pause, game.OnBtnGarage);
        Btn("ToMenu", pause, game.OnBtnMenu);
        // The settings panel is built inside the pause menu, which starts hidden.
        Settings(pause, sun);

        gui.resetBtn = Btn("ResetCar", common, game.OnBtnResetCar).gameObject;
        gui.sirenBtn = Btn("Siren", common, game.OnBtnSirene).gameObject;
        // For the four light buttons the GUI controller keeps the Image, not the Button, since it
        // sets their colours.
        gui.emergencyBtn = Btn("Emergency", common, game.OnBtnEmergency).GetComponent<Image>();
        gui.leftLightBtn = Btn("LeftLight", common, game.OnBtnLeftLight).GetComponent<Image>();
        gui.rightLightBtn = Btn("RightLight", common, game.OnBtnRightLight).GetComponent<Image>();
        gui.frontLightBtn = Btn("Lights", common, game.OnBtnFrontLight).GetComponent<Image>();
        // The chained assignment runs right to left, giving all four images the same mid grey
        // (0.5, 0.5, 0.5). That equals inactiveBtnColor.
        gui.emergencyBtn.color = gui.leftLightBtn.color = gui.rightLightBtn.color = gui.frontLightBtn.color = new Color(0.5f, 0.5f, 0.5f);
        gui.emergencyBtnColor = Color.red;
        // These are the same values as Unity's Color.yellow, also used for the yellow paint in
        // Car.
        gui.turnLightBtnColor = new Color(1, 0.92f, 0.016f);
        gui.frontLightBtnColor = Color.white;
        gui.inactiveBtnColor = new Color(0.5f, 0.5f, 0.5f);
        Btn("Horn", common, game.OnBtnHorn);
        Btn("HornUp", common, game.OnBtnHornUp);
        Btn("Camera", common, game.OnBtnChangeCam);
        // The Gears button's own click is empty. Its two child buttons send 1 for drive and -1 for
        // reverse, and the two sprites are loaded for its Image.
        gui.btnGears = Btn("Gears", common, () => { }).GetComponent<Image>();
        gui.driveGearSprite = Resources.Load<Sprite>("UI/GearDrive");
        gui.reverseGearSprite = Resources.Load<Sprite>("UI/GearReverse");
        Btn("GearDrive", gui.btnGears.transform, () => game.OnBtnChangeGear(1));
        Btn("GearReverse", gui.btnGears.transform, () => game.OnBtnChangeGear(-1));

        var popup = Hidden(Go("Popup", common));
        popup.AddComponent<TimedPopup>().durationSeconds = 3;
        Txt("Message", popup.transform);
        // popup is a non-public field, so it is set by reflection. If no instance field of that
        // name exists, GetField returns null and SetValue throws NullReferenceException.
        typeof(GuiController3).GetField("popup", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(gui, popup);
        gui.playersCountText = Txt("PlayersCount", common);
        gui.gasIndicator = Go("GasIndicator", common).transform;
        gui.gasLevel = Add<Image>("GasLevel", gui.gasIndicator);
        gui.helpWhenFuelEnded = Hidden(Go("FuelEnded", common));
        // Refuel and RefuelWithCans sit in the fuel-ended panel, which starts hidden.
        Btn("Refuel", gui.helpWhenFuelEnded.transform, game.OnBtnRefuel);
        Btn("RefuelWithCans", gui.helpWhenFuelEnded.transform, game.RefuelWithCans);
        gui.refuelWithCansDialog = MessageDialog("RefuelWithCansDialog", common);
        gui.noConnectionDialog = MessageDialog("NoConnectionDialog", common);
        gui.noVideoDialog = MessageDialog("NoVideoDialog", common);

        // Multiplayer: preloader and nickname prompt.
        var multiplayer = NewCanvas("MultiplayerCanvas");
        game.multiplayerCanvas = multiplayer.gameObject;
        // The preloader is a text label, stored as its GameObject.
        game.preloader = Txt("Preloader", multiplayer, "Connecting...").gameObject;
        game.nicknameUI = Go("NicknameUI", multiplayer);
        game.nicknameField = Add<InputField>("Nickname", game.nicknameUI.transform);
        Btn("NicknameOk", game.nicknameUI.transform, game.OnNicknameEntered);
    }

    // The settings toggles of the pause menu.
    static void Settings(Transform parent, Light sun)
    {
        // Each setting has a component object, one or more toggles writing into it, and an OK
        // button calling it.
        var panel = Go("Settings", parent).transform;
        var damage = Go("CarDamage", panel).AddComponent<ToggleCarDamage>();
        // Each change of the toggle goes straight into the CarDamage property, and the component
        // keeps the toggle's GameObject.
        damage.toggleCarDamage = Tgl("DamageToggle", panel, v => damage.CarDamage = v).gameObject;
        Btn("DamageOk", panel, damage.OnBtnOk);
        var transmission = Go("Transmission", panel).AddComponent<ToggleTransmission>();
        transmission.toggleTransmission = Tgl("ManualToggle", panel, v => transmission.Transmission = v).gameObject;
        Btn("TransmissionOk", panel, transmission.OnBtnOk);
        var controls = Go("Controls", panel).AddComponent<ToggleControls>();
        // The three toggles share one ControlType, and only a toggle turning on sets it, to 0, 1
        // or 2. The off event of the previously chosen toggle leaves the value alone.
        controls.toggleGSensor = Tgl("GSensorToggle", panel, v => { if (v) controls.ControlType = 0; }).gameObject;
        controls.toggleArrows = Tgl("ArrowsToggle", panel, v => { if (v) controls.ControlType = 1; }).gameObject;
        controls.toggleWheel = Tgl("WheelToggle", panel, v => { if (v) controls.ControlType = 2; }).gameObject;
        Btn("ControlsOk", panel, controls.OnBtnOkSelectedControls);
        // Outside the hidden pause menu, so that its Start applies the saved flag at level start.
        var shadows = Go("Shadows").AddComponent<ToggleShadows>();
        shadows.sun = sun;
        // The toggle itself is made inside the settings panel, so shadows.toggle refers to an
        // object under the hidden pause menu.
        shadows.toggle = Tgl("ShadowsToggle", panel, v => shadows.OnTggleStateChanged(v));
        // Unlike Shadows, the Hands component is inside the panel, under the hidden pause menu.
        var hands = Go("Hands", panel).AddComponent<ToggleHands>();
        hands.toggle = Tgl("HandsToggle", panel, v => hands.OnTggleStateChanged(v));
    }

    /// <summary>A car prefab: the driving model, or the garage model without fuel and network parts.</summary>
    static GameObject Car(string name, string id, float maxSpeed, bool garage)
    {
        // Both variants share everything up to the garage check. Only the driving model goes on to
        // the fuel, Photon and spawn components.
        var car = Go(name);
        car.tag = Constants.PLAYER_TAG;
        car.AddComponent<Rigidbody>().mass = 1500;
        car.AddComponent<BoxCollider>();
        car.AddComponent<RCC_CarControllerV3>().maxspeed = maxSpeed;

        var body = Add<MeshRenderer>("Body", car.transform);
        // Every build creates new materials named after the car, for example SedanBody,
        // SedanWheels and SedanGlass. Changing one car's material therefore leaves the other cars
        // untouched.
        body.sharedMaterial = new Material(Shader.Find("Standard")) { name = name + "Body" };
        var wheels = Add<MeshRenderer>("Wheels", car.transform);
        wheels.sharedMaterial = new Material(Shader.Find("Standard")) { name = name + "Wheels" };
        var glass = Add<CustomizableToneRenderer>("Glass", car.transform);
        glass.Renderer.sharedMaterial = new Material(Shader.Find("Standard")) { name = name + "Glass" };

        var painter = car.AddComponent<CarPainter>();
        // The root's painter covers only the body renderer. The wheels get a painter of their own
        // on the wheels object, which tuning.wheelsPainter refers to.
        painter.renderers = new Renderer[] { body };
        var wheelsPainter = wheels.gameObject.AddComponent<CarPainter>();
        wheelsPainter.renderers = new Renderer[] { wheels };

        var tuning = car.AddComponent<CarTuningController>();
        tuning.carStateId = id;
        // This is an empty array, not null.
        tuning.tuningPainters = new CarPainter[0];
        tuning.customizeColor = tuning.customizeWheelColor = tuning.customizeTone = tuning.customizeNumber = tuning.customizeDecals = true;
        tuning.decalTextureNames = new[] { "_DecalTex" };
        // There are six body colours. White and black are unlocked. Red uses ByAd, blue Timed,
        // yellow ByTime and green ByDonate. Each is built by Paint, so each has lockHours 48 and
        // unlockedMinutes 5.
        tuning.colors = new[] {
            Paint(Color.white), Paint(Color.black), Paint(Color.red, CarTuningController.LockType.ByAd),
            Paint(new Color(0, 0, 1), CarTuningController.LockType.Timed), Paint(new Color(1, 0.92f, 0.016f), CarTuningController.LockType.ByTime),
            Paint(new Color(0, 1, 0), CarTuningController.LockType.ByDonate) };
        // There are three wheel colours: grey and black unlocked, and red locked ByAd.
        tuning.wheelColors = new[] { Paint(new Color(0.5f, 0.5f, 0.5f)), Paint(Color.black), Paint(Color.red, CarTuningController.LockType.ByAd) };
        tuning.wheelsPainter = wheelsPainter;
        tuning.toner.material = new Material(Shader.Find("Standard")) { name = "Tone", color = Color.black };

        var number = Go("Number", car.transform).AddComponent<CarNumber>();
        number.numberText = Txt("Text", number.transform);

        var horn = Go("Horn", car.transform).AddComponent<Horn>();
        horn.defaultHorn = Resources.Load<AudioClip>("Sounds/Horn");
        var siren = Go("Siren", car.transform).AddComponent<Siren>();
        var lamp = Go("SirenLamp", siren.transform);
        lamp.AddComponent<MeshRenderer>();
        lamp.AddComponent<AudioSource>();
        var blinker = lamp.AddComponent<Blinker>();
        blinker.light = Go("SirenLight", lamp.transform).AddComponent<Light>();
        // Each car gets its own blue blinkOn and black blinkOff materials. The Blinker also gets
        // the child light, interval 0.5 and lightIntensity 2.
        blinker.blinkOn = new Material(Shader.Find("Standard")) { name = "SirenOn", color = new Color(0, 0, 1) };
        blinker.blinkOff = new Material(Shader.Find("Standard")) { name = "SirenOff", color = Color.black };
        blinker.interval = 0.5f;
        blinker.lightIntensity = 2;
        siren.siren = blinker;
        // The siren has a single mount point, a plain child of the car root.
        siren.spawnPositons = new[] { Go("SirenMount", car.transform).transform };
        // The Hands child starts inactive.
        Hidden(Go("Hands", car.transform)).AddComponent<hands>();

        // The profile billboard and the nickname label are on both variants.
        var profile = car.AddComponent<ProfileHolder>();
        var billboard = Go("Profile", car.transform);
        profile.billboardCanvas = billboard.AddComponent<BillboardObject>();
        profile.nicknameText = Txt("Nickname", billboard.transform);
        // The garage model returns here, with no Gasoline, PhotonView, network or spawn
        // components.
        if (garage)
            return car;

        var gasoline = car.AddComponent<Gasoline>();
        gasoline.gasoline = 100;
        gasoline.threshold = 10;
        // The Gasoline fields are 100 and 10, with green as normalLevelColor and red as
        // lowLevelColor.
        gasoline.normalLevelColor = new Color(0, 1, 0);
        gasoline.lowLevelColor = Color.red;
        car.AddComponent<PhotonView>();
        car.AddComponent<RCC_PhotonNetwork>();
        car.AddComponent<NetworkCar>();
        var spawn = car.AddComponent<MultiplayerSpawnController>();
        spawn.profile = profile;
        spawn.targetLayer = 9;
        // Only the car root is listed in objectsToChangeLayer, not its children.
        spawn.objectsToChangeLayer = new[] { car };
        return car;
    }

    /// <summary>
    /// Every colour state gets its own new Standard material named Paint in the given colour, with
    /// the same colour in color. It also gets lockHours 48, unlockedMinutes 5 and the ColorSample
    /// sprite. lockType defaults to None.
    /// </summary>
    static CarTuningController.ColorState Paint(Color color, CarTuningController.LockType lockType = CarTuningController.LockType.None)
    {
        return new CarTuningController.ColorState {
            material = new Material(Shader.Find("Standard")) { name = "Paint", color = color },
            color = color, lockType = lockType, lockHours = 48, unlockedMinutes = 5,
            sprite = Resources.Load<Sprite>("UI/ColorSample") };
    }

    /// <summary>
    /// The click does nothing here. ColorButton gets the Button, the Image that Btn added, and a
    /// Lock and a Time child.
    /// </summary>
    static void AddColorButton(string name, Transform parent)
    {
        var button = Btn(name, parent, () => { });
        var color = button.gameObject.AddComponent<ColorButton>();
        color.button = button;
        color.image = button.GetComponent<Image>();
        color.lockObject = Go("Lock", button.transform);
        color.timeText = Txt("Time", button.transform);
    }

    /// <summary>
    /// The method is generic so the same steps serve DialogHolder and TimeDialogHolder. The dialog
    /// gets an Image child and starts hidden, and callers add their buttons afterwards.
    /// </summary>
    static T Dialog<T>(string name, Transform parent) where T : DialogHolder
    {
        var dialog = Add<T>(name, parent);
        dialog.image = Add<Image>("Image", dialog.transform);
        Hidden(dialog.gameObject);
        return dialog;
    }

    /// <summary>
    /// This makes a hidden object whose only content is a close button named Close plus the
    /// dialog's name. For example, NoVideoDialog gets CloseNoVideoDialog.
    /// </summary>
    static GameObject MessageDialog(string name, Transform parent)
    {
        var dialog = Hidden(Go(name, parent));
        Btn("Close" + name, dialog.transform, () => dialog.SetActive(false));
        return dialog;
    }

    /// <summary>
    /// The camera is tagged MainCamera and carries an AudioListener. Garage and City each make one.
    /// </summary>
    static Camera NewCamera(string name)
    {
        var camera = Go(name).AddComponent<Camera>();
        camera.tag = "MainCamera";
        camera.gameObject.AddComponent<AudioListener>();
        return camera;
    }

    /// <summary>
    /// The Canvas goes on a new root object. The transform is returned for parenting, and callers
    /// reach the Canvas with GetComponent.
    /// </summary>
    static Transform NewCanvas(string name = "Canvas")
    {
        return Go(name).AddComponent<Canvas>().transform;
    }

    /// <summary>
    /// With worldPositionStays false, the child keeps its local position, rotation and scale under
    /// the parent. A null parent leaves the object at the root.
    /// </summary>
    static GameObject Go(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Hidden returns the same object, so it can wrap a creation call and the result can be stored
    /// in one expression.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Every button also gets an Image, which callers read back with GetComponent&lt;Image&gt;()
    /// when they need it.
    /// </summary>
    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        var button = Add<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Toggle Tgl(string name, Transform parent, UnityAction<bool> onChange)
    {
        var toggle = Add<Toggle>(name, parent);
        toggle.onValueChanged.AddListener(onChange);
        return toggle;
    }
}
