/*
 * Tracks a per-car, per-colour deadline in PlayerPrefs, set one day after the first check, and
 * reports the time left until it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonus : MonoBehaviour
{
	public int carNum;
	public int colorNum;
	private bool isWorked = true;
	private DateTime dateNow;
	private DateTime dateLate;
	public string formattedTime;
	public Text timer;
	public Text timer2;

	private void Awake()
	{
		// Stays inactive when the colour state is stored as 0, or when car carNum is not marked
		// open; car 0 is exempt from the open check.
		if (PlayerPrefs.HasKey("ColorState_" + carNum + "_" + colorNum) && PlayerPrefs.GetInt("ColorState_" + carNum + "_" + colorNum) == 0)
		{
			isWorked = false;
		}
		if (!PlayerPrefs.HasKey("Car" + carNum + "Open") && carNum != 0)
		{
			isWorked = false;
		}
	}

	private void Start()
	{
		if (isWorked)
		{
			CheckDailyBonus();
		}
	}

	private void CheckDailyBonus()
	{
		dateNow = System.DateTime.UtcNow;
		dateLate = System.DateTime.UtcNow;
		var key = "LastPlayTime_" + carNum + "_" + colorNum;
		if (PlayerPrefs.HasKey(key))
		{
			// A saved deadline is reused, so later launches count down to the same moment;
			// GetRemainingTime goes negative once that moment passes.
			dateLate = DateTime.Parse(PlayerPrefs.GetString(key));
		}
		else
		{
			dateLate = dateNow.AddDays(1);
			PlayerPrefs.SetString(key, dateLate.ToString());
		}
	}

	public TimeSpan GetRemainingTime()
	{
		return dateLate - System.DateTime.UtcNow;
	}

	public bool IsReached()
	{
		return isWorked;
	}

	public void PlayerBuyedCar()
	{
		isWorked = true;
		CheckDailyBonus();
	}
}
