/*
 * Blinks the attached Light while the component is enabled. The light starts off, then a
 * self-restarting coroutine flips it every duration seconds. Disabling turns it off and stops the
 * coroutines.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Light))]
public class LightBlinker : MonoBehaviour {

	private Light target;
	public float duration = .5f;

	private void Awake() {
		target = GetComponent<Light> ();
	}

	private void OnEnable() {
		if (target) {
			target.enabled = false;
			StartCoroutine (UpdateStage ());
		}
	}

	private void OnDisable() {
		if (target) {
			target.enabled = false;
			StopAllCoroutines ();
		}
	}

	private IEnumerator UpdateStage() {
		yield return new WaitForSeconds(duration);
		if(target) {
			target.enabled = !target.enabled;
		}
		StartCoroutine (UpdateStage ());
	}
}
