/*
 * Holds the car catalogue as a ScriptableObject asset loaded from Resources, with lookups by id or
 * store product id. Each CarState can spawn its networked, in-game or garage model, tagging the
 * spawned object with a CarStateHolder that points back to the entry. It also decides whether the
 * car is usable from its lock type, a per-car PlayerPrefs flag and an optional unlock based on
 * time since first launch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ContentSettings : ScriptableObject
{
	private const string FOLDER_NAME = "Content";
	private const string FILE_NAME = "Content";
	private const string FOLDER_PATH = "Assets/Resources/Content";
	private const string SETTINGS_FILE = "Content/Content"; // File name in settings folder (Assets/Resources/...)
	private const string SETTINGS_PATH = "Assets/Resources/Content/Content.asset";
	private static ContentSettings instance;
	public List<CarState> cars = new List<CarState>();

	public static ContentSettings Instance
	{
		get
		{
			if (instance == null)
			{
				// Loaded on first access; if the asset is not found the cast gives null, and the
				// load is tried again on the next access.
				instance = Resources.Load(SETTINGS_FILE) as ContentSettings;
			}
			return instance;
		}
	}

	[Serializable]
	public class CarState
	{
		public string name;
		public Sprite icon;
		public string localizedId;
		public string id;
		[Space]
		public bool unlockByTimeIgnoreLockType;
		public float unlockHours;
		[Space]
		public GameObject gameModel;
		public string prefabName;
		[Space]
		public GameObject garageModel;
		[Space]
		public LockType lockType;
		[Header("Default")]
		public int cost;
		[Header("Achievement")]
		public string achievement;
		[Header("Donate")]
		public string productId;
		public int enginePower;

		public GameObject InstantiateMultiplayerModel(Vector3 position, Quaternion rotation, int group = 0)
		{
			// Spawns through Photon by the prefabName resource rather than the gameModel
			// reference, then adds a new CarStateHolder pointing at this entry.
			var result = PhotonNetwork.Instantiate(prefabName, position, rotation, group);
			var stateHolder = result.AddComponent<CarStateHolder>();
			stateHolder.state = this;
			return result;
		}

		public GameObject InstantiateGameModel(Vector3 position, Quaternion rotation, Transform parent = null)
		{
			return InstantiateModel(gameModel, position, rotation, parent);
		}

		public GameObject InstantiateGarageModel(Vector3 position, Quaternion rotation, Transform parent = null)
		{
			return InstantiateModel(garageModel, position, rotation, parent);
		}

		private GameObject InstantiateModel(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
		{
			// worldPositionStays is false, so the position and rotation set below are relative to
			// parent, or to the world when parent is null.
			var result = Instantiate(original, parent, false);
			result.transform.localPosition = position;
			result.transform.localRotation = rotation;
			// Disables the Photon components so a local display copy does not take part in network
			// syncing; a CarStateHolder already on the prefab is reused rather than duplicated.
			if (result.GetComponent<PhotonView>())
			{
				result.GetComponent<PhotonView>().enabled = false;
			}
			if (result.GetComponent<RCC_PhotonNetwork>())
			{
				result.GetComponent<RCC_PhotonNetwork>().enabled = false;
			}
			var stateHolder = result.GetComponent<CarStateHolder>();
			if (!stateHolder)
			{
				stateHolder = result.AddComponent<CarStateHolder>();
			}
			stateHolder.state = this;
			return result;
		}

		public bool Available
		{
			set
			{
				// Stores 1 or -1; the getter treats a missing key as -1.
				PlayerPrefs.SetInt(UniquePrefsTag, value ? 1 : -1);
			}

			get
			{
				bool isLockedByTime = false;
				if (unlockByTimeIgnoreLockType)
				{
					// One hour is 3.6e10 ticks (100 ns each), so 2 hours adds 7.2e10 ticks.
					isLockedByTime = PlayerInfo.FirstLaunchDate + (long)(unlockHours * 3.6e+10f) > DateTime.UtcNow.Ticks;
				}

				// For the four lock types a stored 1 or a time lock that is not in force makes the
				// car available; with the flag on and unlockHours 2 it stays locked for two hours
				// after first launch unless the flag is 1. Any other lock type is always
				// available.
				switch (lockType)
				{
					case LockType.MONEY:
					case LockType.ACHIEVEMENT:
					case LockType.DONATE:
					case LockType.AD:
						return PlayerPrefs.GetInt(UniquePrefsTag, -1) == 1 || !isLockedByTime;
					default:
						return true;
				}
			}
		}

		private string UniquePrefsTag
		{
			get
			{
				// The PlayerPrefs key is the hash code of "car_available_" plus id, written as
				// text, so entries with the same id share one flag.
				return string.Format("car_available_{0}", id).GetHashCode().ToString();
			}
		}
	}

	public CarState FindCarById(string id)
	{
		// A null or empty id returns null; otherwise the first car with an equal id wins.
		if (string.IsNullOrEmpty(id))
		{
			return null;
		}
		foreach (var c in cars)
		{
			if (id.Equals(c.id))
			{
				return c;
			}
		}
		return null;
	}

	public CarState FindCarByProductId(string productId)
	{
		if (string.IsNullOrEmpty(productId))
		{
			return null;
		}
		foreach (var c in cars)
		{
			// Only DONATE cars match, so a productId set on a car with another lock type is
			// ignored.
			if (c.lockType == LockType.DONATE && productId.Equals(c.productId))
			{
				return c;
			}
		}
		return null;
	}
}
