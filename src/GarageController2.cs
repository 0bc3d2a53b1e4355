/*
 * Runs the garage scene by spawning an inactive garage model for every configured car under
 * carContainer and showing one at a time by child index, with its stats, lock state and
 * customization buttons. The color buttons are shared by body and wheel colors and are rebound
 * from the current CarTuningController's lists. Clicking a color previews it, then applies it or,
 * when it is locked, opens an ad, countdown or nothing depending on its lock type. Countdowns use
 * DateTime ticks and are redrawn by polling coroutines. Painting swaps to a second canvas and
 * hands the car to BrushPaint.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using RALNEDEX;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Rendering;

public class GarageController2 : MonoBehaviour {
    public enum PaintType { CHASIS, WHEEL }

    public GameObject dialogNoConnection;
    public GameObject dialogNoVideo;
    public GameObject dialogShowVideo;
    public GameObject dialogTimeRemain;
    [Space]
    public GameObject btnNext;
    public GameObject btnPrevious;
    public Transform colorButtons;
    [Space]
    public GameObject availableCarButtons;

    public GameObject lockObject;
    public Text carLockTimerText;
    [Space]
    public Slider toneSlider;
    [Space]
    public Canvas mainCanvas;
    public Canvas paintCanvas;
    [Space]
    public Transform carContainer;
    [Space]
    public Button colorsButton;
    public Button toneButton;
    public Button paintButton;
    public Button wheelColorsButton;
    public InputField numberField;
    /// <summary>
    /// Objects hidden at Start when the current graphics device type is listed in
    /// badGraphicDeviceTypes.
    /// </summary>
    public GameObject[] paintButtons = new GameObject[0];
    public List<GraphicsDeviceType> badGraphicDeviceTypes = new List<GraphicsDeviceType>();
    [Space]
    public BrushPaint painter;
    [Space]
    public Text powerText;
    public Text maxSpeedText;
    [Space]
    public Text updateText;
    public int updateIndex;
    [Header("Painting")]
    public bool showDebugInfo;

    /// <summary>
    /// Index into both contentSettings.cars and carContainer's children; LoadCars creates the
    /// children in list order, so the two stay aligned.
    /// </summary>
    protected int currentCarIndex;
    protected string currentCarId;
    protected GameObject currentCar;
    protected CarTuningController tuningController;
    /// <summary>
    /// Filled in Start from colorButtons' children in hierarchy order, so a button's position
    /// matches the color index it shows.
    /// </summary>
    protected ColorButton[] buttons = new ColorButton[0];
    protected BrushButton[] brushButtons = new BrushButton[0];
    protected TimeDialogHolder timedDialog;
    protected DialogHolder videoDialog;

    private CarTuningController.ColorState tempState;
    private int tempButtonIndex = -1;
    /// <summary>
    /// Read from PlayerInfo in Start and used as the tick base for the car unlock countdown and
    /// ByTime color countdowns.
    /// </summary>
    private long firstLaunchDate;
    private ContentSettings contentSettings;
    private IAPButton lockButton;

    private void Start() {
        contentSettings = ContentSettings.Instance;
        // Sets the RCC controller type to Mobile before LoadCars creates any car.
        RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
        lockButton = lockObject.GetComponentInChildren<IAPButton>();
        buttons = new ColorButton[colorButtons.childCount];
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i] = colorButtons.GetChild(i).GetComponent<ColorButton>();
        }

        // Must run before UpdateCurrentCar, which finds the car by child index.
        LoadCars();

        timedDialog = dialogTimeRemain.GetComponent<TimeDialogHolder>();
        videoDialog = dialogShowVideo.GetComponent<DialogHolder>();

        ContentSettings.CarState carState = contentSettings.FindCarById(PlayerInfo.CurrentCar);
        // An unknown saved car id falls back to the first car and is written back, so later
        // lookups by PlayerInfo.CurrentCar succeed.
        if (carState == null) {
            carState = contentSettings.cars[0];
            PlayerInfo.CurrentCar = carState.id;
        }

        currentCarIndex = contentSettings.cars.IndexOf(carState);

        firstLaunchDate = PlayerInfo.FirstLaunchDate;

        UpdateCurrentCar();

        mainCanvas.gameObject.SetActive(true);
        paintCanvas.gameObject.SetActive(false);

        bool supported = !badGraphicDeviceTypes.Contains(SystemInfo.graphicsDeviceType);
        foreach (GameObject paintButtonObject in paintButtons) {
            paintButtonObject.SetActive(supported);
        }

        if (showDebugInfo) {
            updateText.text = string.Format("type: {0}\nversion: {1}\nRenderTextures support: {2}\nMulti thread: {3}\nShader level: {4}\nCopy textures: {5}\nRender target count: {6}\nShadows: {7}\nDrawcall instancing: {8}\nGraphics device vendor: {9}",
                SystemInfo.graphicsDeviceType, SystemInfo.graphicsDeviceVersion, SystemInfo.supportsRenderTextures, SystemInfo.graphicsMultiThreaded, SystemInfo.graphicsShaderLevel, SystemInfo.copyTextureSupport, SystemInfo.supportedRenderTargetCount, SystemInfo.supportsShadows, SystemInfo.supportsInstancing, SystemInfo.graphicsDeviceVendor);
        } else {
            updateText.text = string.Empty;
        }
    }

    private void OnEnable() {
        // Failed reward ads start a connectivity check that picks the error dialog; the handler is
        // removed in OnDisable.
        AdsManager.onRewardWatchFailed += AdsManager_Instance_OnPlayerRewardFail;
    }

    private void OnDisable() {
        AdsManager.onRewardWatchFailed -= AdsManager_Instance_OnPlayerRewardFail;
    }

    private void LoadCars() {
        foreach (ContentSettings.CarState car in contentSettings.cars) {
            GameObject go = car.InstantiateGarageModel(Vector3.zero, Quaternion.identity, carContainer);
            go.SetActive(false);
        }
    }

    private void AdsManager_Instance_OnPlayerReward() {
    }

    private void AdsManager_Instance_OnPlayerRewardFail() {
        StartCoroutine(CheckInternetConnection());
    }

    #region Buttons

    public void OnBtnExit() {
        SceneManager.LoadScene(Constants.MENU_SCENE);
    }

    private void OnWheelColorButtonClick(int index) {
        if (dialogTimeRemain.activeSelf) {
            dialogTimeRemain.SetActive(false);
        }

        if (dialogNoConnection.activeSelf) {
            dialogNoConnection.SetActive(false);
        }

        if (dialogNoVideo.activeSelf) {
            dialogNoVideo.SetActive(false);
        }

        // The color is set on the car before the lock check, so a locked color is shown as a
        // preview while its dialog is open; OnCloseDialog calls Reset and redraws the car.
        CarTuningController.ColorState cs = buttons[index].colorEntity;
        tuningController.SetWheelColor(index);
        if (cs.IsAvailable()) {
            tuningController.Apply();
            UpdateCurrentCar();
        } else {
            // ByAd and Timed colors open the video dialog, ByTime opens the countdown dialog for
            // this color, and ByDonate does nothing here.
            switch (cs.lockType) {
                case CarTuningController.LockType.ByAd:
                case CarTuningController.LockType.Timed:
                    tempState = cs;
                    tempButtonIndex = index;
                    videoDialog.image.sprite = cs.sprite;
                    videoDialog.image.color = cs.color;
                    // The callback captures this call's cs and index, so the unlock, reapply and
                    // wheel-button rebuild target the color that was clicked.
                    videoDialog.Show(() => {
                        cs.MakeAvailable();
                        tuningController.SetWheelColor(index);
                        tuningController.Apply();
                        UpdateColors(PaintType.WHEEL);
                    });
                    break;
                case CarTuningController.LockType.ByDonate:
                    break;
                case CarTuningController.LockType.ByTime:
                    dialogTimeRemain.SetActive(true);
                    UpdateTimeRemainDialog(cs);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Same flow as OnWheelColorButtonClick for the body color: preview with SetCarColor, apply
    /// when available, otherwise branch on lock type and rebuild the chassis buttons after a
    /// watched video.
    /// </summary>
    private void OnColorButtonClick(int index) {
        if (dialogTimeRemain.activeSelf) {
            dialogTimeRemain.SetActive(false);
        }

        if (dialogNoConnection.activeSelf) {
            dialogNoConnection.SetActive(false);
        }

        if (dialogNoVideo.activeSelf) {
            dialogNoVideo.SetActive(false);
        }

        CarTuningController.ColorState cs = buttons[index].colorEntity;
        tuningController.SetCarColor(index);
        if (cs.IsAvailable()) {
            tuningController.Apply();
            UpdateCurrentCar();
        } else {
            switch (cs.lockType) {
                case CarTuningController.LockType.ByAd:
                case CarTuningController.LockType.Timed:
                    tempState = cs;
                    tempButtonIndex = index;
                    videoDialog.image.sprite = cs.sprite;
                    videoDialog.image.color = cs.color;
                    videoDialog.Show(() => {
                        cs.MakeAvailable();
                        tuningController.SetCarColor(index);
                        tuningController.Apply();
                        UpdateColors(PaintType.CHASIS);
                    });
                    break;
                case CarTuningController.LockType.ByDonate:
                    break;
                case CarTuningController.LockType.ByTime:
                    dialogTimeRemain.SetActive(true);
                    UpdateTimeRemainDialog(cs);
                    break;
                default:
                    break;
            }
        }
    }

    public void SetToneValue(float value) {
        // Ignored until UpdateCurrentCar has set a tuning controller.
        if (tuningController) {
            tuningController.SetTone(value);
        }
    }

    public void OnApplyWatchingRewardVideo() {
        if (AdsManager.Instance) {
            AdsManager.Instance.ShowAdsReward();
        }
    }

    public void OnCloseDialog() {
        // Calls Reset on the tuning controller, then redraws the car and its buttons.
        tuningController.Reset();
        UpdateCurrentCar();
    }

    /// <summary>
    /// Hides the current model, advances the index and stores the new car id; UpdateButtons hides
    /// btnNext at the last index, which keeps cars[currentCarIndex] in range.
    /// </summary>
    public void Next() {
        if (currentCar) {
            currentCar.SetActive(false);
        }

        currentCarIndex++;
        PlayerInfo.CurrentCar = contentSettings.cars[currentCarIndex].id;
        UpdateCurrentCar();
    }

    /// <summary>
    /// Mirror of Next; btnPrevious is hidden at index 0.
    /// </summary>
    public void Previous() {
        if (currentCar) {
            currentCar.SetActive(false);
        }

        currentCarIndex--;
        PlayerInfo.CurrentCar = contentSettings.cars[currentCarIndex].id;
        UpdateCurrentCar();
    }

    #endregion

    /// <summary>
    /// Also restarts the car unlock timer; the paint menu timer keeps running.
    /// </summary>
    public void UpdateButtons() {
        // With five cars, index 4 hides btnNext and index 0 hides btnPrevious.
        btnNext.SetActive(currentCarIndex < carContainer.childCount - 1);
        btnPrevious.SetActive(currentCarIndex > 0);

        CarStateHolder carStateHolder = currentCar.GetComponent<CarStateHolder>();

        // Admins get the customization buttons and no lock overlay whatever the car's
        // availability.
        availableCarButtons.SetActive(carStateHolder.state.Available || PlayerInfo.IsAdmin);
        lockObject.SetActive(!carStateHolder.state.Available && !PlayerInfo.IsAdmin);

        // Donation-locked cars set the lock overlay's IAP button to their own product id.
        if (carStateHolder.state.lockType == LockType.DONATE) {
            lockButton.productId = carStateHolder.state.productId;
        }

        // Coroutines are started by name so this string-based stop can find them; only locked cars
        // flagged unlockByTimeIgnoreLockType get a countdown, and never for admins.
        StopCoroutine("UpdateTimer");
        if (!carStateHolder.state.Available && carStateHolder.state.unlockByTimeIgnoreLockType && !PlayerInfo.IsAdmin) {
            StartCoroutine("UpdateTimer", carStateHolder);
        } else {
            carLockTimerText.text = string.Empty;
        }

        // The slider and the five customization buttons reflect the current car's tuning
        // controller.
        toneSlider.value = tuningController.ToneValue;

        colorsButton.gameObject.SetActive(tuningController.customizeColor);
        wheelColorsButton.gameObject.SetActive(tuningController.customizeWheelColor);
        toneButton.gameObject.SetActive(tuningController.customizeTone);
        numberField.gameObject.SetActive(tuningController.customizeNumber);
        paintButton.gameObject.SetActive(tuningController.customizeDecals);
    }

    private void UpdateCurrentCar() {
        // Picks the child at currentCarIndex, activates it, then loads its number field, buttons
        // and stats.
        currentCar = carContainer != null && currentCarIndex < carContainer.childCount ? carContainer.GetChild(currentCarIndex).gameObject : null;
        currentCar.SetActive(true);
        currentCarId = PlayerInfo.CurrentCar;
        if (currentCar) {
            tuningController = currentCar.GetComponent<CarTuningController>();
            if (numberField) {
                numberField.text = tuningController.Number;
            }
            UpdateButtons();
            ContentSettings.CarState carState = contentSettings.FindCarById(currentCarId);
            if (carState != null) {
                // Stats come from the car's game model, not the garage copy; max speed is
                // truncated, so 199.7 shows as 199.
                RCC_CarControllerV3 carController = carState.gameModel.GetComponent<RCC_CarControllerV3>();
                powerText.text = string.Format("{0}", carState.enginePower);
                maxSpeedText.text = string.Format("{0}", (int)carController.maxspeed);
            }
        }
    }

    /// <summary>
    /// Rebinds every shared color button to the chassis or wheel list; buttons past the list length
    /// are hidden, so eight buttons and five colors leave three hidden.
    /// </summary>
    protected void UpdateColors(PaintType paintType) {
        for (int i = 0; i < buttons.Length; i++) {
            ColorButton button = buttons[i];
            if (paintType == PaintType.CHASIS ? tuningController.colors.Length > i : tuningController.wheelColors.Length > i) {
                button.gameObject.SetActive(true);
                // The loop variable is copied so each listener keeps its own index instead of the
                // final value of i.
                int index = i;
                CarTuningController.ColorState cs = paintType == PaintType.CHASIS ? tuningController.colors[i] : tuningController.wheelColors[i];
                button.image.sprite = cs.sprite;
                button.image.color = cs.color;
                // Clearing listeners first stops handlers from piling up each time the menu is
                // reopened.
                button.button.onClick.RemoveAllListeners();
                button.button.onClick.AddListener(() => {
                    if (paintType == PaintType.CHASIS) {
                        OnColorButtonClick(index);
                    } else {
                        OnWheelColorButtonClick(index);
                    }
                });
                // && binds tighter than ||: an ad-locked color with a recorded reward is unlocked,
                // and for admins every color is unlocked. The change is written into the shared
                // ColorState, not just the button.
                if (cs.lockType == CarTuningController.LockType.ByAd && PlayerInfo.IsRewardRecieved(currentCarId, index) || PlayerInfo.IsAdmin) {
                    cs.lockType = CarTuningController.LockType.None;
                }
                button.lockObject.SetActive(!(cs.lockType == CarTuningController.LockType.None));
                button.colorEntity = cs;
            } else {
                button.gameObject.SetActive(false);
            }
        }
        UpdateColorButtons();
    }

    #region PARTS

    public void OnStartChasisPaint() {
        UpdateColors(PaintType.CHASIS);
        OnOpenPaintMenu();
    }

    public void OnStartWheelPaint() {
        UpdateColors(PaintType.WHEEL);
        OnOpenPaintMenu();
    }

    private void OnOpenPaintMenu() {
        // Stopping before starting keeps a single UpdateTimers loop when the menu is reopened.
        StopCoroutine("UpdateTimers");
        StartCoroutine("UpdateTimers");
    }

    #endregion

    public void OnSelectLevelButtonClick() {
        SceneLoader.LoadScene(OGScene.SELECT_LEVEL, true, true);
    }

    /// <summary>
    /// Redraws lock state and countdown text for each active color button; inactive ones are
    /// skipped.
    /// </summary>
    private void UpdateColorButtons() {
        long tickRemain = System.DateTime.UtcNow.Ticks;

        for (int i = 0; i < buttons.Length; i++) {
            ColorButton button = buttons[i];
            if (!button.isActiveAndEnabled) {
                continue;
            }

            CarTuningController.ColorState cs = button.colorEntity;
            // Passing i works because button positions match color indexes, as set up in
            // UpdateColors.
            long tickRemainHoureMinutesSeconds = GetRemainingTime(cs, i);

            if (cs.IsAvailable()) {
                button.SetLocked(false);
                // Ticks are 100 ns: 10,000,000 per second, 600,000,000 per minute, 36,000,000,000
                // per hour. An unlocked Timed color shows minutes and seconds left, so
                // 1,500,000,000 ticks gives 02:30.
                button.timeText.text = button.colorEntity.lockType == CarTuningController.LockType.Timed ? string.Format("{0:00}:{1:00}", tickRemainHoureMinutesSeconds / 600000000L, tickRemainHoureMinutesSeconds % 600000000L / 10000000L) : string.Empty;
            } else {
                button.SetLocked(true);
                // A locked ByTime color shows hours, minutes and seconds; 54,000,000,000 ticks
                // gives 01:30:00. Other lock types show no text.
                button.timeText.text = button.colorEntity.lockType == CarTuningController.LockType.ByTime ? string.Format("{0:00}:{1:00}:{2:00}", tickRemainHoureMinutesSeconds / 36000000000L, tickRemainHoureMinutesSeconds % 36000000000L / 600000000L, tickRemainHoureMinutesSeconds % 600000000L / 10000000L) : string.Empty;
            }
        }

        if (dialogTimeRemain.activeSelf) {
            UpdateTimeRemainDialog();
        }
    }

    /// <summary>
    /// A null state keeps the color already held by the dialog, which is how the periodic refresh
    /// in UpdateColorButtons updates it.
    /// </summary>
    private void UpdateTimeRemainDialog(CarTuningController.ColorState state = null) {
        if (state != null) {
            timedDialog.colorState = state;
        }

        long tickRemain = GetRemainingTime(timedDialog.colorState);

        timedDialog.image.color = timedDialog.colorState.color;
        timedDialog.timeRemainingText.text = string.Format("{0:00}:{1:00}:{2:00}", tickRemain / 36000000000L, tickRemain % 36000000000L / 600000000L, tickRemain % 600000000L / 10000000L);
    }

    #region Coroutines

    IEnumerator CheckInternetConnection() {
        WWW www = new WWW("http://google.com");

        yield return www;

        // A failed request shows the no-connection dialog; a successful one means the network
        // works, so the no-video dialog is shown instead.
        if (www.error != null) {
            dialogNoConnection.SetActive(true);
        } else {
            dialogNoVideo.SetActive(true);
        }
        www.Dispose();
    }

    private IEnumerator UpdateTimers() {
        while (true) {
            UpdateColorButtons();
            // Waits about three frames at the current frame time between refreshes and runs until
            // OnOpenPaintMenu restarts it or StopAllCoroutines ends it.
            yield return new WaitForSeconds(Time.deltaTime * 3f);
        }
    }

    private IEnumerator UpdateTimer(CarStateHolder carState) {
        while (true) {
            // Once the car becomes available the buttons are rebuilt, which clears the text, and
            // the loop ends.
            if (carState.state.Available && carState.state.unlockByTimeIgnoreLockType) {
                UpdateButtons();
                break;
            }
            // Unlock time is firstLaunchDate plus unlockHours in ticks; with unlockHours 2 and 30
            // minutes since first launch the text reads 1:30:00, with hours not zero-padded.
            long remTimeTicks = (long)(carState.state.unlockHours * 3.6e10f) + firstLaunchDate - System.DateTime.UtcNow.Ticks;
            carLockTimerText.text = string.Format("Time to unlock\n{0}:{1:00}:{2:00}", remTimeTicks / 36000000000L, remTimeTicks % 36000000000L / 600000000L, remTimeTicks % 600000000L / 10000000L);
            yield return new WaitForSeconds(Time.deltaTime * 3f);
        }
    }

    #endregion

    #region COLOR TIMERS

    /// <summary>
    /// Unlocks the color on button colorNum by changing its shared ColorState's lock type, and
    /// closes the countdown dialog.
    /// </summary>
    public void OpenedTimeColor(int colorNum) {
        ColorButton button = buttons[colorNum];
        button.SetLocked(false);
        button.colorEntity.lockType = CarTuningController.LockType.None;
        if (dialogTimeRemain.activeSelf) {
            dialogTimeRemain.SetActive(false);
        }
    }

    /// <summary>
    /// Returns ticks left until unlock, or 0 for a null state or other lock types. ByTime counts
    /// from first launch plus lockHours; Timed counts from the last timed reward for this car and
    /// index plus unlockedMinutes. A negative result means the time has passed.
    /// </summary>
    protected long GetRemainingTime(CarTuningController.ColorState colorState, int index = 0) {
        if (colorState == null) {
            return 0L;
        }

        switch (colorState.lockType) {
            case CarTuningController.LockType.ByTime:
                return (long)(colorState.lockHours * 3.6e10f) + firstLaunchDate - System.DateTime.UtcNow.Ticks;
            case CarTuningController.LockType.Timed:
                return (long)(colorState.unlockedMinutes * 6.0e+8f) + PlayerInfo.GetLastTimedRewardTime(currentCarId, index) - System.DateTime.UtcNow.Ticks;
            default:
                return 0;
        }
    }

    #endregion

    public void OnCarNumberChanged(string text) {
        tuningController.SetNumber(text);
    }

    public void OnCarNumberSaved(string text) {
        // The number typed through OnCarNumberChanged is only applied here.
        tuningController.Apply();
    }

    public void OnStartPainting() {
        // Hides the garage UI and hands the current car to the painter.
        mainCanvas.gameObject.SetActive(false);
        paintCanvas.gameObject.SetActive(true);
        painter.Target = currentCar;
    }

    /// <summary>
    /// Returns to the garage UI and resets the tuning controller. It also stops every coroutine on
    /// this component, including the car unlock countdown, which the next UpdateButtons call
    /// restarts.
    /// </summary>
    public void OnFinishPainting() {
        mainCanvas.gameObject.SetActive(true);
        paintCanvas.gameObject.SetActive(false);
        tuningController.Reset();
        painter.Target = null;
        StopAllCoroutines();
    }

    public void OnApplyPainting() {
        // Decal state is read from the painted car before Apply, and Apply runs before the Reset
        // in OnFinishPainting.
        tuningController.ReadDecalState();
        tuningController.Apply();
        OnFinishPainting();
    }

    public void OnApplyTuningState() {
        tuningController.Apply();
    }

    public void OnCleanPainting() {
        tuningController.ClearDecals();
        tuningController.Apply();
        OnFinishPainting();
    }

    public void OnRateButtonClick() {
        if (AdsManager.Instance) {
            AdsManager.Instance.OpenMarketPage();
        }
    }

    public void OnPurchaseComplete(Product product) {
        // Finds the car by its store-specific product id, marks it available and redraws, which
        // swaps the lock overlay for the car buttons; unknown ids are ignored.
        ContentSettings.CarState carState = contentSettings.FindCarByProductId(product.definition.storeSpecificId);
        if (carState != null) {
            carState.Available = true;
            UpdateCurrentCar();
        }
    }
}
