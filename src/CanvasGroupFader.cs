using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class CanvasGroupFader : MonoBehaviour {
    public enum FadeType {
        FADE_IN,
        FADE_OUT,
    }

    CanvasGroup
        group;

    public FadeType
        type;

    [Space]
    public float
        delayTime;

    float
        value;

    public float
        fadeDuration = 1.0f;

    void Awake() {
        group = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Restarting resets progress to zero, so each enable replays the full fade from the start.
    /// </summary>
    void OnEnable() {
        value = 0.0f;
        StartCoroutine(UpdateFade());
    }

    void OnDisable() {
        StopAllCoroutines();
    }

    IEnumerator UpdateFade() {
        UpdateFade(value);

        yield return new WaitForSeconds(delayTime);

        // Loops until value leaves 0..1; the final call applies a value just past 1, which Lerp
        // clamps to fully shown or hidden.
        while (value >= 0.0f && value <= 1.0f) {
            UpdateFade(value);
            yield return new WaitForSeconds(Time.deltaTime);
            value += Time.deltaTime / fadeDuration;
        }
        UpdateFade(value);
    }

    /// <summary>
    /// The bias argument is not read; the alpha comes from the field value.
    /// </summary>
    void UpdateFade(float bias) {
        switch (type) {
            case FadeType.FADE_IN:
                group.alpha = Mathf.Lerp(0.0f, 1.0f, value);
                break;
            case FadeType.FADE_OUT:
                group.alpha = Mathf.Lerp(1.0f, 0.0f, value);
                break;
        }
    }
}
