/*
 * Static accessors over PlayerPrefs and ExtendedPrefs for saved player data: data version, current
 * car, first launch time, reward flags and times per car and color, nickname, and a time-limited
 * all-inclusive flag. Update compares the stored version with the given one and clears the current
 * car when they differ.
 */
using System;
using UnityEngine;

public class PlayerInfo
{
	const string INFO_VERSION_TAG = "info_version";
	const string FIRST_LAUNCH_DATE_TAG = "first_launch";
    const string CURRENT_CAR_ID_TAG = "current_car";
    const string CURRENT_CAR_INDEX_TAG = "current_car_index";
    const string REWARD_TAG_FORMAT = "reward_recieved_{0}_{1}";
    const string TIMED_REWARD_TAG_FORMAT = "timed_reward_recieved_{0}_{1}";
    const string ALL_INCLUSIVE_TAG = "all_inclusive";
    const string NICKNAME_TAG = "nickname";

    public const int LEVEL_REACHED_NONE = 0;

	public enum ControlType : int {
		ARROWS, VISUAL_WEEL, ACCELEROMETER
	}

	public static int Version {
        get {
            // This defaults to 1, so on a fresh install Update(1) keeps the data, while any other
            // version clears the current car.
            return PlayerPrefs.GetInt(INFO_VERSION_TAG, 1);
        }
        internal set {
            PlayerPrefs.SetInt(INFO_VERSION_TAG, value);
        }
    }

    public static string CurrentCar {
		get {
            return PlayerPrefs.GetString(CURRENT_CAR_ID_TAG, null);
		}
		set {
            PlayerPrefs.SetString(CURRENT_CAR_ID_TAG, value);
		}
	}	

    public static long FirstLaunchDate {
        get {
            return ExtendedPrefs.GetLong(FIRST_LAUNCH_DATE_TAG, 0);
        }
        set {
            ExtendedPrefs.SetLong(FIRST_LAUNCH_DATE_TAG, value);
        }
    }

    public static bool IsRewardRecieved(string carId, int colorNumber) {
        // Keys combine the car id and color number; for example, car "c1" with color 2 gives
        // reward_recieved_c1_2.
        string key = string.Format(REWARD_TAG_FORMAT, carId, colorNumber);
        return ExtendedPrefs.GetBool(key, false);
    }

    public static void SetRewardRecieved(string carId, int colorNumber, bool value = true) {
        string key = string.Format(REWARD_TAG_FORMAT, carId, colorNumber);
        ExtendedPrefs.SetBool(key, value);
    }

    public static long GetLastTimedRewardTime(string carId, int colorNumber) {
        string key = string.Format(TIMED_REWARD_TAG_FORMAT, carId, colorNumber);
        return ExtendedPrefs.GetLong(key, 0);
    }

    public static void SetLastRewardTime(string carId, int colorNumber, long value) {
        string key = string.Format(TIMED_REWARD_TAG_FORMAT, carId, colorNumber);
        ExtendedPrefs.SetLong(key, value);
    }

    public static string Nickname {
        get {
            return PlayerPrefs.GetString(NICKNAME_TAG, string.Empty);
        }
        set {
            PlayerPrefs.SetString(NICKNAME_TAG, value);
        }
    }

	public static bool IsAdmin {
		get {
		    long unlockTime = 0;
			// The unlock time is stored as a tick string under a key made from the tag's hash
			// code. A missing key reads as "0", so the elapsed time is the whole current tick
			// count and the check fails.
			if (long.TryParse(PlayerPrefs.GetString(ALL_INCLUSIVE_TAG.GetHashCode().ToString(), "0"), out unlockTime)) {
		        // 12096000000000 ticks of 100 ns each is 1,209,600 seconds, which is 14 days after
		        // the unlock.
		        return DateTime.UtcNow.Ticks - unlockTime < 12096000000000L;
			}
			return false;
		}
		set {
			if (!value) {
				PlayerPrefs.DeleteKey(ALL_INCLUSIVE_TAG.GetHashCode().ToString());
			} else if (!PlayerPrefs.HasKey(ALL_INCLUSIVE_TAG.GetHashCode().ToString())) {				
				PlayerPrefs.SetString(ALL_INCLUSIVE_TAG.GetHashCode().ToString(), DateTime.UtcNow.Ticks.ToString());
			}			
		}
	}

    public static void Clear() {
		CurrentCar = string.Empty;
	}
	
	public static void Update(int version) {
		if (Version != version) {
			Clear();
		}
		Version = version;
	}
}
