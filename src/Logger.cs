/*
 * Wraps Debug.Log in a public instance method on a component.
 */
using UnityEngine;

public class Logger : MonoBehaviour {

	public void Log(string message) {
		Debug.Log (message);
	}
}
