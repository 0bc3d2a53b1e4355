/*
 * Mission to stop an AI intruder car before time runs out. The player wins by staying within
 * distanceToCapture while the intruder is nearly still for captureTime seconds, and loses if the
 * mission timer reaches zero. OnMissionUpdate drives both timers, and a self-restarting coroutine
 * redraws the timer and capture texts. Ending the mission stops the intruder and shows the result
 * screen, and a reset puts the intruder back where Awake found it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StopIntruderMission : Mission
{
    [Header("Objectives")]
    public RCC_AICarController intruder;

    [Header("GUI")]
    public GameObject objctivesGUI;
    public GameObject finishGUI;

    [Space]
    public GameObject successGUI;
    public GameObject failureGUI;

    [Space]
    public Text finalTimeText;

    [Space]
    public Text timerText;

    [Space]
    public GameObject progressBar;
    public RectTransform progress;
    public Text progressText;

    private float timer;

    public float availableMinutes = 2f;

    [Space]
    public float warningTimerTreshold = 10f;
    public Color defaultTimerColor = Color.white;
    public Color warningTimerColor = Color.red;

    public float distanceToCapture = 50f;
    public float speedTreshold = 0.005f;
    public float captureTime = 5f;

    private Transform intruderTransform;
    private Vector3 intruderStartPos;
    private Quaternion intruderStartRotation;

    public bool capturing;
    private float captureTimer;

    private Vector2 defaultProgress;

    protected override void Awake()
    {
        base.Awake();
        // store intruder start position
        intruderTransform = intruder.transform;
        intruderStartPos = intruderTransform.position;
        intruderStartRotation = intruderTransform.rotation;

        // The full-size offsetMax of the capture bar, scaled down as the capture proceeds.
        defaultProgress = progress.offsetMax;
    }

	protected override void OnMissionStart()
	{
		base.OnMissionStart();

        // Minutes to seconds: the default 2 gives 120.
        timer = availableMinutes * 60f;

        intruderTransform = intruder.transform;

        if (objctivesGUI)
			objctivesGUI.SetActive(true);

		if (finishGUI)
			finishGUI.SetActive(false);

		StartCoroutine(UpdateTimers());

        captureTimer = captureTime;

        FindObjectOfType<GameController3>().SirenTaked(availableMinutes * 60f);
    }

	protected override void OnMissionEnd(MissionResult result)
	{
		base.OnMissionEnd(result);

		objctivesGUI.SetActive(false);
		finishGUI.SetActive(true);

		successGUI.SetActive(result == MissionResult.SUCCES);
		failureGUI.SetActive(result == MissionResult.FAILURE);

		// Shows the time left, e.g. 83.47 as 83.5 seconds.
		finalTimeText.text = string.Format("{0:0.0} seconds", timer);
        intruder.enabled = false;
        intruder.GetComponent<RCC_CarControllerV3>().brakeInput = 1f;
        intruder.GetComponent<RCC_CarControllerV3>().gasInput = 0f;
	}

    protected override void OnMissionUpdate()
    {
        base.OnMissionUpdate();

        float distance = (intruderTransform.position - playerTransform.position).magnitude;
        bool wasCapturing = capturing;

        capturing = Mathf.Abs(intruder.GetComponent<RCC_CarControllerV3>().speed) < speedTreshold
                    && distance < distanceToCapture;

        // The capture timer runs only on frames that follow a capturing frame; any break restarts
        // it, and the first capturing frame starts at full captureTime.
        if(!capturing || !wasCapturing)
        {
            captureTimer = captureTime;
        }
        
        progressBar.SetActive(capturing);

        if (capturing)
        {
            // Bar width follows the capture time left, e.g. 2.5 of 5 seconds shrinks offsetMax to
            // half.
            progress.offsetMax = defaultProgress * (captureTimer / captureTime);

            if (captureTimer > 0)
                captureTimer -= Time.deltaTime;
            else
                OnMissionEnd(MissionResult.SUCCES);
        }
        else
        {
            // The mission clock stands still while a capture is in progress.
            if (timer > 0)
                timer -= Time.deltaTime;
            else
                OnMissionEnd(MissionResult.FAILURE);
        }

    }

    protected override void OnMissionReset()
    {
		base.OnMissionReset();
        intruderTransform.position = intruderStartPos;
        intruderTransform.rotation = intruderStartRotation;

        intruder.enabled = true;
    }

    protected override void OnMissionPauseStateChanged(bool isPaused)
    {
        base.OnMissionPauseStateChanged(isPaused);

        if (timerText)
            timerText.enabled = !isPaused;
    }

    IEnumerator UpdateTimers()
    {
		if (IsActive)
		{
			if (timerText)
			{
				// Switches to the warning colour once 10 seconds (the default threshold) or less
				// remain.
				timerText.color = timer > warningTimerTreshold ?
					defaultTimerColor : warningTimerColor;

				timerText.text = string.Format("{0:0.00}", timer);
			}

            if (capturing && progressText)
            {
                progressText.text = string.Format("{0:0}", captureTimer);
            }
		}

		// Waits at least a frame, then starts a fresh run of this coroutine while the mission is
		// active and unfinished, so the redraws end with the mission.
		yield return new WaitForSeconds(0.01f);
		if (IsActive && !isFinished)
			StartCoroutine(UpdateTimers());
    }
}
