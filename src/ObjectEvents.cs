/*
 * Raises the Inspector-assigned onEnabled and onDisabled events whenever this component is enabled
 * or disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class ObjectEvents : MonoBehaviour {
    public UnityEvent onEnabled;
    public UnityEvent onDisabled;

	void OnEnable () {
        onEnabled.Invoke();
	}

    void OnDisable() {
        onDisabled.Invoke();
    }
}
