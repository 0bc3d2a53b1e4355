/*
 * Tracks the car's fuel level from 0 to 100, saved in PlayerPrefs under "gasoline" on enable,
 * disable, running out and refueling ending. Each frame it drains speedOfUse per second while
 * spending is on and adds 5 per second while refueling. Reaching 0 kills the engine and shows the
 * help panel, and leaving refueling restarts it. The level is drawn by scaling the indicator taken
 * from GuiController3 and coloring it by threshold.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Gasoline : MonoBehaviour {
    [Range(0f, 100f)]
    public float gasoline;
    [Range(0f, 50f)]
    public float threshold;
    Transform indicator;
    Image level;
    public Color normalLevelColor;
    public Color lowLevelColor;
    GameObject helpWhenFuelEnded;
    float time;
    bool lowerThanThreshold;
    bool refueling;
    float timeToEnableGasStationPlace;
    GameObject gasStationPlace;
    GuiController3 guiCtrl;

    Vector3 indicatorTransformlocalScale;

    public float speedOfUse = 0.05f;
    bool spend = true;

    void Awake () {
        // The inspector value is only the default when nothing has been saved.
        gasoline = PlayerPrefs.GetFloat("gasoline", gasoline);

        guiCtrl = FindObjectOfType<GuiController3>();
        if (guiCtrl)
        {
            indicator = guiCtrl.gasIndicator;
            level = guiCtrl.gasLevel;
            helpWhenFuelEnded = guiCtrl.helpWhenFuelEnded;
        }
	}

    private void OnEnable()
    {
        gasoline = PlayerPrefs.GetFloat("gasoline", gasoline);
    }

    private void OnDisable()
    {
        PlayerPrefs.SetFloat("gasoline", gasoline);
    }

    private void Update()
    {
        if (spend)
        {
            gasoline -= (Time.deltaTime * speedOfUse);
            lowerThanThreshold = gasoline < threshold;
            if (lowerThanThreshold && gasoline <= 0)
            {
                FuelEnded();
            }
        }

        if (refueling)
        {
            // Spending is not paused while refueling, so with the default drain the net gain is
            // 4.95 per second; from 40 a full tank takes about 12 seconds.
            gasoline += (Time.deltaTime * 5);
            gasoline = Mathf.Clamp(gasoline, 0, 100);
            if(gasoline == 100)
            {
                Refueling = false;
                // A full tank hides the gas station's parent object for 30 seconds, counted down
                // below, then shows it again.
                gasStationPlace = FindObjectOfType<GasStationPlace>().transform.parent.gameObject;
                gasStationPlace.SetActive(false);
                timeToEnableGasStationPlace = 30;
            }
        }

        if(timeToEnableGasStationPlace > 0)
        {
            timeToEnableGasStationPlace -= Time.deltaTime;
            if (timeToEnableGasStationPlace <= 0 && gasStationPlace)
            {
                gasStationPlace.SetActive(true);
            }
        }       
    }

    IEnumerator Start()
    {
        // Waits one frame before reading the level and setting the indicator color and pulse
        // tween.
        yield return null;
        if (gasoline < threshold)
        {
            if (gasoline <= 0)
            {
                FuelEnded();
            }
            lowerThanThreshold = true;
            level.color = lowLevelColor;
            level.rectTransform.DOPlay();
        }
        else
        {
            lowerThanThreshold = false;
            level.color = normalLevelColor;
            level.rectTransform.DOPause();
        }
    }

    private void OnGUI()
    {
        indicatorTransformlocalScale = indicator.localScale;
        // A level of 25 scales the indicator to 0.25 of its width.
        indicatorTransformlocalScale.x = gasoline / 100;
        indicator.localScale = indicatorTransformlocalScale;
        if (spend)
        { 
            level.color = lowerThanThreshold ? lowLevelColor : normalLevelColor;           
        }
    }

    public void BuyGasoline()
    {
        gasoline = 100;
        Refuel();
    }

    public void FuelReward()
    {
        gasoline += 20;
        // A reward adds 20 and is capped, so 90 becomes 100.
        gasoline = Mathf.Clamp(gasoline, 0, 100);
        Refuel();
    }

    public void SpendGasoline (bool _spend)
    {
        spend = _spend;
    }

    public bool Refueling
    {
        set
        {            
            refueling = value;
            // Only leaving refueling triggers Refuel, which resumes spending, saves and restarts
            // the engine.
            if (!refueling)
            {
                Refuel();
            }
        }
    }

    private void FuelEnded()
    {
        // Spending stops so Update does not call this again every frame at zero.
        SpendGasoline(false);
        gasoline = 0;
        PlayerPrefs.SetFloat("gasoline", gasoline);
        GetComponent<RCC_CarControllerV3>().KillEngine();
        helpWhenFuelEnded.SetActive(true);
        level.rectTransform.DOPause();
    }

    private void Refuel()
    {
        SpendGasoline(true);
        PlayerPrefs.SetFloat("gasoline", gasoline);
        GetComponent<RCC_CarControllerV3>().StartEngine();
        helpWhenFuelEnded.SetActive(false);
    }
}
