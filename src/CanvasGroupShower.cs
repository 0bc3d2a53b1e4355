/*
 * Eases the CanvasGroup alpha from startValue toward endValue with SmoothDamp each frame while
 * enabled, and resets it to startValue on both enable and disable.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class CanvasGroupShower : MonoBehaviour {
    CanvasGroup
        group;

    [Space]
    public float
        startValue;

    float
        velocity,
        currentValue;

    public float
        durationTime = 1.0f;

    public float
        endValue = 1.0f;

    void Update() {
        // durationTime is the smooth time, roughly how long the approach takes, not an exact end.
        currentValue = Mathf.SmoothDamp(currentValue, endValue, ref velocity, durationTime);
        UpdateGroup();
    }

    void OnEnable() {
        group = GetComponent<CanvasGroup>();
        currentValue = startValue;
        UpdateGroup();
    }

    void OnDisable() {
        currentValue = startValue;
        UpdateGroup();
    }

    void UpdateGroup() {
        group.alpha = currentValue;
    }

}
