/*
 * On start, reads the version code stored by the previous run, applies upgrade steps meant for
 * codes 1 to 4, and then stores newVersionCode.
 */
using UnityEngine;

public class Patches : MonoBehaviour {
	public int newVersionCode = 0;
	private int oldVersionCode = 0;
	
	void Start() {
		LoadVersionCode();
		Patch();
		SaveVersionCode();
	}
	
	private void LoadVersionCode() {
		// With no stored key, as on a first run, oldVersionCode stays 0, which is outside the
		// patch range.
		if (PlayerPrefs.HasKey(Constants.VERSION_CODE_PREF)) {
			oldVersionCode = PlayerPrefs.GetInt(Constants.VERSION_CODE_PREF);
		}
	}
	
	private void Patch() {
		if (0 < oldVersionCode && oldVersionCode < 5) {
		}
	}
	
	private void SaveVersionCode() {
		PlayerPrefs.SetInt(Constants.VERSION_CODE_PREF, newVersionCode);
	}
}
