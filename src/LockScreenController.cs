/*
 * On Awake, sets the screen to follow the system sleep setting or never sleep.
 */
using UnityEngine;

public class LockScreenController : MonoBehaviour {

	public bool useSystemSettings = true;

	void Awake() {
		Screen.sleepTimeout = useSystemSettings ? 
			SleepTimeout.SystemSetting : 
			SleepTimeout.NeverSleep;
	}
}
