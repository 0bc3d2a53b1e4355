/*
 * Runs a driving scene in one of two modes read from SceneTransaction. In single-player, Start
 * spawns the current car at once at a chosen child of singlePlayerSpawnPoints. In multiplayer,
 * Start connects to Photon and the car is created only after a nickname is entered and a room is
 * joined, at a random free multiplayer spawn point. Both paths end in InitializePlayer, which
 * stores the car transform and RCC controller that the button handlers, hands logic and siren
 * methods then act on. Handlers that touch car or carController assume InitializePlayer has
 * already run.
 */
using System;
using System.Collections;
using RALNEDEX;
using UnityEngine;
using UnityEngine.UI;
using Photon;
using UnityEngine.SceneManagement;

public class GameController3 : PhotonMatchmakerBehaviour {
	/// <summary>
	/// Key in SceneTransaction holding the index of the single-player spawn point child.
	/// </summary>
	public const string SPAWN_POSITION_TAG = "spawn_pos";
	
	[Space]
	public int defaultSingplePlayerSpawnPoint;
	public Transform singlePlayerSpawnPoints;
    
	public RaceInfo[] raceInfo = new RaceInfo[0];
	
	[Space]
	public RCC_Camera cameraController;
    /// <summary>
    /// Minimum real-time gap, in seconds, between two accepted car resets.
    /// </summary>
    public float resetCarDelaySeconds = 2;
    
	public RCC_CarControllerV3 carController { get; internal set; }

	bool isPause;
    
    /// <summary>
    /// Realtime-since-startup of the last accepted reset; it starts at 0, so the first reset works
    /// once resetCarDelaySeconds have passed since startup.
    /// </summary>
    float lastResetTime;
    
    GuiController3 guiCtrl;
    Transform car;
	
    public bool enableGasoline;
	
	[Space]
	public bool dynamicMass;
	public float massValue = 1500;
    
    [Header("Multiplayer")]
    public GameType defaultGameType;
    
	[Space]
	public Transform multiplayerSpawnPoints;
	
	[Space]
    public GameObject singlePlayerContent;
	[Space]
    public GameObject multiplayerCanvas;
	public GameObject commonCanvas;
    
	[Space]
    public GameObject nicknameUI;
	public GameObject preloader;
	public InputField nicknameField;
	
	[Space]
	public AudioClip[] sirenClips = new AudioClip[0];
	
	[Space]
	public GameObject navigatorMain;
	
	/// <summary>
	/// Read again on every access, falling back to defaultGameType, so pause and exit handlers see
	/// the same mode Start chose.
	/// </summary>
	public bool IsMultiplayer {
		get {
			return SceneTransaction.Instance.Get("game_type", defaultGameType) == GameType.MULTIPLAYER_FREE_RIDE;
		}
	}
	
	ContentSettings contentSettings;

	void Start()
	{
		contentSettings = ContentSettings.Instance;
        
        // Time.timeScale is global and outlives scene loads, so this clears any freeze left by
        // PauseTime.
        Time.timeScale = 1;
		
        // Guarantees a child exists so the GetChild(0) fallback below cannot fail; the new point
        // sits at the parent's own position.
        if (singlePlayerSpawnPoints != null && singlePlayerSpawnPoints.childCount == 0)
        {
            GameObject sp = new GameObject("0");
            sp.transform.SetParent(singlePlayerSpawnPoints, false);
        }
        
		bool isMultiplayer = this.IsMultiplayer;
        	
		if (nicknameField != null) {
			nicknameField.text = PlayerInfo.Nickname;
		}
		
		if (isMultiplayer)
		{
				// No car is created here; it is spawned when ROOM_JOINED reaches
				// OnMatchmakerEvent.
				Connect(MultiplayerSettings.Instance.version);
        }
		else 
		{
				int spawnTag = SceneTransaction.Instance.GetInt(SPAWN_POSITION_TAG, defaultSingplePlayerSpawnPoint);
				
				// Example: with three children, tag 2 picks the third child, while -1 or 3 picks
				// the first.
				Transform spawn_point = spawnTag >= 0 && spawnTag < singlePlayerSpawnPoints.childCount ? singlePlayerSpawnPoints.GetChild(spawnTag) : singlePlayerSpawnPoints.GetChild(0);
				InitializePlayer(spawn_point.position, spawn_point.rotation);
		}

		if (singlePlayerContent != null)
			singlePlayerContent.SetActive(!isMultiplayer);
		if (multiplayerCanvas != null)
			multiplayerCanvas.SetActive(isMultiplayer);
		if (commonCanvas != null)
			commonCanvas.SetActive(!isMultiplayer);
		
		// The preloader stays up in multiplayer until the matchmaker reports CONNECTED or a failed
		// join or create.
		preloader.SetActive(isMultiplayer);
		nicknameUI.SetActive(false);
		
		navigatorMain.SetActive(false);
    }
    
    /// <summary>
    /// Subscribes only if an AdsManager exists, and OnDisable checks the same thing so the
    /// unsubscribe matches.
    /// </summary>
    void OnEnable() {
        if (AdsManager.Instance != null)
            AdsManager.onRewardWatched += OnPlayerWatchedRewardVideo;
        ToggleHands.OnHandsVisibilityChanged += OnHandsVisibilityChanged;
	}

	void OnDisable() {
        if (AdsManager.Instance != null)
            AdsManager.onRewardWatched -= OnPlayerWatchedRewardVideo;
        ToggleHands.OnHandsVisibilityChanged -= OnHandsVisibilityChanged;
    }

	/// <summary>
	/// Skips the call until a car exists, because UpdateHands dereferences car.
	/// </summary>
	void OnHandsVisibilityChanged(bool visible) {
		if (car != null)
			UpdateHands();
	}

	/// <summary>
	/// Fills and saves the Photon player record before asking to join, so the nickname, car and
	/// tuning are stored when the join is requested. Tuning is copied only when the car id is found
	/// in ContentSettings.
	/// </summary>
	public void OnNicknameEntered()
	{
		PlayerInfo.Nickname = nicknameField.text;
		
		PhotonPlayerHolder ph = PhotonMatchmaker.Player;
		
		ph.Nickname = PlayerInfo.Nickname;
		
		ph.Car = PlayerInfo.CurrentCar;
		
		ContentSettings.CarState cs = contentSettings.FindCarById(PlayerInfo.CurrentCar);
		
		if (cs != null)
			ph.TuningState = CarTuningController.TuningStateOf(cs);
		
		ph.Save();
		
		JoinRace(RoomType.FREE_RIDE, SceneManager.GetActiveScene().name, MultiplayerSettings.Instance.maxPlayersInRoom);
		
		preloader.SetActive(true);
    }
	
	/// <summary>
	/// The base handler runs first; events not listed in the switch change nothing here.
	/// </summary>
	protected override void OnMatchmakerEvent<T>(MatchmakerEventType e, T arg)
	{
		base.OnMatchmakerEvent(e, arg);
		
		switch (e)
		{
			case MatchmakerEventType.ROOM_JOINED:
				multiplayerCanvas.SetActive(false);
				commonCanvas.SetActive(true);
				InitializePhotonPlayer();
				break;
			case MatchmakerEventType.SWITCH_ROOM_STARTED:
				multiplayerCanvas.SetActive(true);
				commonCanvas.SetActive(false);
				preloader.SetActive(true);
				nicknameUI.SetActive(false);
				break;
			case MatchmakerEventType.FAIL_TO_JOIN_ROOM:
			case MatchmakerEventType.FAIL_TO_CREATE_ROOM:
			// A fresh connection and a failed join or create all land on the nickname prompt, from
			// which OnNicknameEntered tries to join again.
			case MatchmakerEventType.CONNECTED:
				preloader.SetActive(false);
				nicknameUI.SetActive(true);
				break;
			case MatchmakerEventType.DISCONNECTED:
				// Losing the connection leaves the scene for the garage.
				SceneLoader.LoadScene(OGScene.GARAGE, true, true);
				break;
		}
    }
    
    void OnPlayerWatchedRewardVideo()
	{
        // Runs on the ads reward event and needs a spawned car with a Gasoline component.
        carController.GetComponent<Gasoline>().FuelReward();
	}
	
	void InitializePhotonPlayer()
	{
		Transform spawnPoint;
        
        // Draws random children until one whose SpawnPointController is not occupied, so each
        // child needs that component.
        do {
            spawnPoint = multiplayerSpawnPoints.GetChild(UnityEngine.Random.Range(0, multiplayerSpawnPoints.childCount));
        } while (spawnPoint.GetComponent<SpawnPointController>().IsOccupied);
        
        InitializePlayer(spawnPoint.position, spawnPoint.rotation, true);
    }

	void InitializePlayer(Vector3 position, Quaternion rotation, bool isMultiplayer = false)
	{
        Debug.Log("Initialize player");
        
		if (commonCanvas != null)
			commonCanvas.SetActive(true);

		GameObject resultCar = null;
		ContentSettings.CarState cs = contentSettings.FindCarById(PlayerInfo.CurrentCar);
		// An unknown current car id falls back to the first entry of contentSettings.cars.
		if (cs == null)
			cs = contentSettings.cars[0];

		if (isMultiplayer)
		{
			resultCar = cs.InstantiateMultiplayerModel(position, rotation, 0);
		} else {
			resultCar = cs.InstantiateGameModel(position, rotation, null);
		}
		
		// The spawned model must carry Gasoline, Rigidbody, RCC_CarControllerV3 and ProfileHolder
		// components.
		resultCar.GetComponent<Gasoline>().enabled = enableGasoline;
		
		if (dynamicMass)
			resultCar.GetComponent<Rigidbody>().mass = massValue;

		guiCtrl = GetComponent<GuiController3>();
		
		carController = resultCar.GetComponent<RCC_CarControllerV3>();
	    this.car = resultCar.transform;
	    
		resultCar.GetComponent<ProfileHolder>().enabled = false;

		// The camera, every Mission in the scene and the hands visibility are all pointed at the
		// new car.
		cameraController.playerCar = this.car;
        
		foreach (Mission mc in FindObjectsOfType<Mission>())
			mc.SetPlayer(this.car);
		
		UpdateHands();
	}
    
	/// <summary>
	/// Replaces only the car transform; carController and the camera keep their current targets.
	/// </summary>
	public void SetPlayerCar(Transform car) {
		this.car = car;
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
            SetPause();
		}
        
        if (guiCtrl != null)
            guiCtrl.resetBtn.SetActive(carController != null && carController.speed < 1);
	}

	/// <summary>
	/// Escape and the Continue button both route here, so the GUI pause state and the time freeze
	/// flip together.
	/// </summary>
	public void SetPause() 
	{
        isPause = !isPause;
        guiCtrl.Pause(isPause);

		if (isPause) {
            PauseTime();
        }
        else {
            UnpauseTime();
        }
	}
	
	void PauseTime()
	{
		// In multiplayer the pause menu is shown but time and audio keep running.
		if (IsMultiplayer)
			return;
		
        Time.timeScale = Constants.FREEZE_TIME;
        AudioListener.pause = true;
	}
	
	void UnpauseTime()
	{
		if (IsMultiplayer)
			return;
		
        Time.timeScale = 1;
        AudioListener.pause = false;
	}

	public void OnBtnRestart()
	{
		// Each exit button unpauses first so the global time scale and audio pause do not carry
		// into the next scene, and disconnects from Photon in multiplayer.
		UnpauseTime();
        if (IsMultiplayer)
			Disconnect();
        
		SceneLoader.LoadScene(SceneManager.GetActiveScene().buildIndex, true, true);
	}
	
	public void OnBtnGarage() {
        UnpauseTime();
		if (IsMultiplayer)
			Disconnect();
        
		SceneLoader.LoadScene(OGScene.GARAGE, true, true);
    }

	public void OnBtnMenu() {	
        UnpauseTime();
		if (IsMultiplayer)
			Disconnect();

		SceneLoader.LoadScene(OGScene.MENU, true, true);
    }
    
    public void OnBtnContinue() {
        SetPause();
    }
    
    public void SetCarDamage(bool damage)
    {
        // Only switching damage off has an effect; passing true leaves useDamage unchanged.
        if (damage == false)
        {
            if (car != null)
            {
                carController.useDamage = damage;
            }
        }
    }
    
    public void SetManualTransmission(bool manualTransmission)
    {
        // Manual transmission turns off auto reverse and shows the gear button, whose handler is
        // OnBtnChangeGear.
        RCC_Settings.Instance.autoReverse = !manualTransmission;
        guiCtrl.btnGears.gameObject.SetActive(manualTransmission);
    }
    
    public void SetControlType(int controlType)
    {
        RCC_Settings rccSettings = RCC_Settings.Instance;

        // Values outside the three cases leave the steering settings as they were.
        switch ((ControlTypeEnum) controlType)
        {
            case ControlTypeEnum.Accelerometr:
                rccSettings.useAccelerometerForSteering = true;
                rccSettings.useSteeringWheelForSteering = false;
                break;
                
            case ControlTypeEnum.Arrows:
                rccSettings.useAccelerometerForSteering = false;
                rccSettings.useSteeringWheelForSteering = false;
                break;
                
            case ControlTypeEnum.SteeringWheel:
                rccSettings.useAccelerometerForSteering = false;
                rccSettings.useSteeringWheelForSteering = true;
                break;
        }
    }

	public void OnBtnResetCar()
	{
		// Example: with a 2-second delay and the last reset at 10.0, a press at 11.5 is ignored
		// and one at 12.1 is accepted.
		if (lastResetTime + resetCarDelaySeconds < Time.realtimeSinceStartup)
        {
			lastResetTime = Time.realtimeSinceStartup;
			// Back on its wheels where it stands, at rest.
			car.rotation = Quaternion.Euler(0, car.eulerAngles.y, 0);
			Rigidbody rb = car.GetComponent<Rigidbody>();
			rb.velocity = Vector3.zero;
			rb.angularVelocity = Vector3.zero;
		}
	}
	
    public void OnBtnChangeCam() {
        cameraController.ChangeCamera();
		// The camera mode has just changed, and hands show only in FPS mode, so their visibility
		// is checked again.
		UpdateHands();
    }
	
	void UpdateHands() {
		// Searches inactive children too, so hands hidden earlier can be shown again. They are
		// visible only in the FPS camera mode, unless the hands option is off.
		hands carHands = this.car.GetComponentInChildren<hands>(true);
		if (carHands != null)
			carHands.gameObject.SetActive(ToggleHands.IsHandsVisible() && cameraController.cameraMode == RCC_Camera.CameraMode.FPS);
	}

	void CheckpointTriggered(string count) {
		// The count is appended as given, so "3" shows "Checkpoint 3".
		guiCtrl.ShowPopup("Checkpoint " + count);
	}

	void FinishLineTriggered(string count) {
		// Stores 1 under the scene name plus "Complete", so a scene named City writes the key
		// CityComplete.
		PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "Complete", 1);
	}

	public void OnBtnEmergency() {
        // Pressing the mode already on turns indicators off; otherwise that mode replaces whatever
        // is on, so Left while Right is on goes straight to Left.
        if (carController.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.All)
			carController.indicatorsOn = RCC_CarControllerV3.IndicatorsOn.Off;
		else
	        carController.indicatorsOn = RCC_CarControllerV3.IndicatorsOn.All;
    }

	public void OnBtnLeftLight() {
		if (carController.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.Left)
			carController.indicatorsOn = RCC_CarControllerV3.IndicatorsOn.Off;
		else
			carController.indicatorsOn = RCC_CarControllerV3.IndicatorsOn.Left;
    }

	public void OnBtnRightLight() {
		if (carController.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.Right)
			carController.indicatorsOn = RCC_CarControllerV3.IndicatorsOn.Off;
		else
			carController.indicatorsOn = RCC_CarControllerV3.IndicatorsOn.Right;
    }

	public void OnBtnFrontLight() {
		carController.highBeamHeadLightsOn = !carController.highBeamHeadLightsOn;
	}

	/// <summary>
	/// Paired with OnBtnHornUp so the horn sounds while the button is held.
	/// </summary>
	public void OnBtnHorn() {
		carController.GetComponentInChildren<Horn>().PlayHorn();
	}
	
	public void OnBtnHornUp() {
		carController.GetComponentInChildren<Horn>().StopHorn();
	}

	public void OnBtnSirene()
	{
		Siren siren = carController.GetComponentInChildren<Siren>();
		if (siren != null)
			siren.SetSirenActive(!siren.Active);
	}
	
	public void OnBtnChangeGear(int gear)
	{
		// Changes start only from gear 0: 1 calls ChangingGear(0) and -1 calls ChangingGear(-1);
		// other values or gears do nothing.
		switch (gear)
		{
			case 1:
				if (carController.currentGear == 0)
					carController.StartCoroutine(carController.ChangingGear(0));
				break;
			case -1:
				if (carController.currentGear == 0)
					carController.StartCoroutine(carController.ChangingGear(-1));
				break;
		}
	}

	public void OnRaceStartButtonClick()
	{

	}
	
	/// <summary>
	/// Probes the network after a reward ad could not be shown: a request error opens the
	/// no-connection dialog, otherwise the no-video dialog.
	/// </summary>
	IEnumerator CheckInternetConnection() {
		WWW www = new WWW("http://google.com");
		yield return www;

		if (www.error != null) {
			guiCtrl.noConnectionDialog.SetActive(true);
		} else {
			guiCtrl.noVideoDialog.SetActive(true);
		}
	}

	public void OnBtnRefuel()
	{
        // The probe runs only when an AdsManager exists and ShowAdsReward returns false; a shown
        // ad refuels through OnPlayerWatchedRewardVideo.
        if (AdsManager.Instance != null && !AdsManager.Instance.ShowAdsReward())
			StartCoroutine(CheckInternetConnection());
	}
	
	public void RefuelWithCans()
	{
		guiCtrl.helpWhenFuelEnded.SetActive(false);
		guiCtrl.refuelWithCansDialog.SetActive(true);
	}
	
	public void OnFreightMissionComplete()
	{
		car.GetComponent<Gasoline>().BuyGasoline();
	}
	
	/// <summary>
	/// Gives the car a siren and swaps its horn for a random clip from sirenClips; a positive time
	/// schedules SirenEnded, while 0 keeps the siren until SirenEnded is called elsewhere.
	/// </summary>
	public void SirenTaked(float time = 0)
	{
		guiCtrl.sirenBtn.SetActive(true);
		carController.GetComponentInChildren<Siren>().Spawn();
		if (sirenClips.Length > 0)
			carController.GetComponentInChildren<Horn>().SetCustomHorn(sirenClips[UnityEngine.Random.Range(0, sirenClips.Length)]);
		
		if (time > 0)
			StartCoroutine(DisableSiren(time));
	}
	
	/// <summary>
	/// Undoes SirenTaked: hides the button, detaches the siren and restores the normal horn.
	/// </summary>
	public void SirenEnded()
	{
		guiCtrl.sirenBtn.SetActive(false);
		carController.GetComponentInChildren<Siren>().Detach();
		carController.GetComponentInChildren<Horn>().Reset();
	}

	public Transform GetPlayerCar()
	{
		return car;
	}
	
	/// <summary>
	/// WaitForSeconds counts scaled time, so the delay is affected by the pause time scale.
	/// </summary>
	IEnumerator DisableSiren(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		SirenEnded();
    }
}
