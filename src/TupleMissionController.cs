/*
 * Runs an escort mission in which the player must stay with a group of AI cars until reaching an
 * end trigger. Awake records each car's starting pose, and Start hides every UI panel and parks
 * the cars frozen at those poses. OnMissionStart releases the cars, and from then Update counts
 * down whenever the player is away from the escort, failing the mission when the time runs out and
 * succeeding once the player stops inside the end trigger. Success and failure both go through
 * OnMissionEnd. OnMakeMissionInactive hides the mission and, through a parent CoroutineHost,
 * restores it after a delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TupleMissionController : MonoBehaviour
{
    public enum FailReason
    {
        BY_TIME, CRASHED
    }
    /// <summary>
    /// Set from outside this class, and read by Update to detect arrival.
    /// </summary>
    public bool PlayerInEndTrigger { get; set; }

    [Space]
    public GameController3 gameController;

    [Space]
    public GameObject distanceGUI;
    public Text distanceText;
 
    [Space]
    public GameObject targetIndicator;
    public GameObject targetIndicatorGUI;
    public Text outOfCortageText;

    [Space]
    public Transform playerPosition;

    [Space]
    public GameObject startTrigger;
    public GameObject endTrigger;

    [Space]
    public GameObject missionUI;
    public GameObject successUI;
    public GameObject failUI;
    public Text failReasonText;

    [Space]
    public float resetMissionTime = 120;
    [Space]
    public float outOfCortageMaxTime = 15;
    public float distanceTreshold = 500;
    [Space]
    public RCC_CarControllerV3[] cars = new RCC_CarControllerV3[0];
    [Space]
    public string failedByTimeText = "You've lost cortage";
    public string failedByCrashText= "You've crashed";

    /// <summary>
    /// Parallel to cars by index; MoveCarsToStartPositions relies on the same order.
    /// </summary>
    Vector3[] startPositions;
    Quaternion[] startRotations;
    /// <summary>
    /// Starts false and OnMissionStart does not change it, so the countdown runs from the start
    /// until OnPlayerReturnToCortage is called.
    /// </summary>
    bool playerInPosition = false;
    /// <summary>
    /// Seconds left before failing while away from the escort.
    /// </summary>
    float timer;
    bool isStarted = false;

    Transform playerCar;
    RCC_CarControllerV3 playerController;

    void Awake()
    {
        // Poses are captured only when missing or when the car count differs, so the first
        // recorded poses are kept across reactivation.
        if (startPositions == null || startPositions.Length != cars.Length)
        {
            startPositions = new Vector3[cars.Length];
            startRotations = new Quaternion[cars.Length];
            var i = 0;
            foreach (var c in cars)
            {
                startPositions[i] = c.transform.position;
                startRotations[i] = c.transform.rotation;
                i++;
            }
        }
    }

    void Start()
    {
        missionUI.SetActive(false);
        successUI.SetActive(false);
        failUI.SetActive(false);
        distanceGUI.SetActive(false);

        targetIndicator.SetActive(false);
        targetIndicatorGUI.SetActive(false);

        // Cars are made kinematic and uncontrollable so they stay parked with hazard lights on
        // until the mission begins.
        foreach (var c in cars)
        {
            c.indicatorsOn = RCC_CarControllerV3.IndicatorsOn.All;
            c.canControl = false;
            c.GetComponent<Rigidbody>().isKinematic = true;
        }

        MoveCarsToStartPositions();

        playerPosition.gameObject.SetActive(false);
    }

    void MoveCarsToStartPositions()
    {
        var i = 0;
        foreach (var c in cars)
        {
            c.transform.position = startPositions[i];
            c.transform.rotation = startRotations[i];
            i++;
        }
    }

    void OnGUI()
    {
        // Runs only during a mission, since playerCar is assigned in OnMissionStart.
        if (isStarted)
        {
            var distance = (endTrigger.transform.position - playerCar.position).magnitude;
            // Below the threshold the distance is shown in whole metres, otherwise in kilometres
            // with one decimal: 320.7 gives "320 m", and 1234.5 with the default 500 gives "1.2
            // km".
            if (distance < distanceTreshold)
            {
                distanceText.text = string.Format("{0} m", (int)distance);
            }
            else
            {
                distanceText.text = string.Format("{0:0.0} km", distance / 1000);
            }
            if (!playerInPosition)
            { 
                // The countdown is truncated to whole seconds, so 7.9 seconds shows "00 : 07".
                outOfCortageText.text = string.Format("00 : {0:00}", (int)timer);
            }
        }
    }

    public void OnPlayerOutOfCortage()
    {
        playerInPosition = false;
        // Each departure restarts the full allowance rather than resuming what was left.
        timer = outOfCortageMaxTime;
        UpdateCortageGui();
    }

    public void OnPlayerReturnToCortage()
    {
        playerInPosition = true;
        UpdateCortageGui();
    }

    void UpdateCortageGui()
    {
        this.targetIndicator.SetActive(!playerInPosition);
        this.targetIndicatorGUI.SetActive(!playerInPosition);
        this.distanceGUI.SetActive(playerInPosition);
    }

    public void OnCortageCarCrashed()
    {
        if (isStarted)
        {
            // Failing first clears isStarted, so later crash reports are ignored; the player car
            // is then braked to a stop.
            OnMissionFail(FailReason.CRASHED);
            playerController.brakeInput = 1.0f;
        }
    }

    void Update()
    {
        if (isStarted)
        {
            if (!playerInPosition)
            {
                if (timer > 0)
                {
                    // With the default 15, the mission fails about 15 seconds after the player
                    // leaves the escort.
                    timer -= Time.deltaTime;
                }
                else
                {
                    // OnMissionFail clears isStarted, so this branch fires once per mission.
                    OnMissionFail(FailReason.BY_TIME);
                }
            }
            else
            {
                // Arrival counts only when the player is with the escort and nearly stopped, at a
                // speed below 1.
                if (PlayerInEndTrigger && playerController.speed < 1)
                {
                    OnMissionSuccess();
                }
            }
        }
    }

    public void OnMissionStart()
    {
        isStarted = true;
        timer = outOfCortageMaxTime;
        missionUI.SetActive(true);
        distanceGUI.SetActive(true);

        startTrigger.SetActive(false);

        playerCar = gameController.GetPlayerCar();
        playerController = playerCar.GetComponent<RCC_CarControllerV3>();

        foreach (var c in cars)
        {
            // Physics and control are restored, and the cars are then snapped back to their
            // recorded poses so every run begins from the same layout.
            c.GetComponent<Rigidbody>().isKinematic = false;
            c.canControl = true;
            c.indicatorsOn = RCC_CarControllerV3.IndicatorsOn.Off;
        }
        MoveCarsToStartPositions();

        playerPosition.gameObject.SetActive(true);

        // The indicator's billboard, if it has one, is pointed at the player's escort slot.
        var b = targetIndicator.GetComponentInChildren<BillboardObject>();
        if (b != null)
        {
            b.lookTransform = playerPosition;
        }
    }

    public void OnMissionSuccess()
    {
        missionUI.SetActive(false);
        successUI.SetActive(true);

        OnMissionEnd();

        gameController.OnFreightMissionComplete();

        // Escort cars lose control and brake fully, so they stop at the destination.
        foreach (var c in cars)
        {
            c.canControl = false;
            c.brakeInput = 1.0f;
        }
    }

    public void OnMissionFail(FailReason reason)
    {
        switch (reason)
        {
            case FailReason.BY_TIME:
                failReasonText.text = failedByTimeText;
                break;
            case FailReason.CRASHED:
                failReasonText.text = failedByCrashText;
                break;
            default:
                // Unreachable with the two declared reasons; it leaves the text blank.
                failReasonText.text = string.Empty;
                break;
        }

        missionUI.SetActive(false);
        failUI.SetActive(true);

        OnMissionEnd();
    }

    public void OnMissionEnd()
    {
        // Clearing isStarted stops both the countdown in Update and the labels in OnGUI.
        isStarted = false;
        targetIndicator.SetActive(false);
        startTrigger.SetActive(true);
        distanceGUI.SetActive(false);
    }

    public void OnMakeMissionInactive()
    {
        // Deactivating this object stops coroutines started on it, so the reset delay has to run
        // on an ancestor CoroutineHost.
        this.gameObject.SetActive(false);
        missionUI.SetActive(false);
        successUI.SetActive(false);
        failUI.SetActive(false);

        CoroutineHost coroutineHost = this.GetComponentInParent<CoroutineHost>();
        if (coroutineHost == null)
        {
            // Without a host the mission stays inactive and is never restored.
            Debug.Log("MissionController HAVE TO BE A CHILD OF CoroutineHost!");
            return;
        }
        coroutineHost.StartCoroutine(ResetMission());
    }

    public void Reset()
    {
        // Re-running Start hides the UI and parks the cars again before each car's AI controller
        // is reset.
        Start();
        foreach (var c in cars)
        {
            c.GetComponent<RCC_AICarController>().Reset();
        }
    }

    IEnumerator ResetMission()
    {
        // Waits resetMissionTime seconds, 120 by default, before making the mission available
        // again.
        yield return new WaitForSeconds(resetMissionTime);
        this.gameObject.SetActive(true);
        Reset();
    }
}
