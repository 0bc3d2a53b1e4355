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
        progress;

    public float
        fadeDuration = 1.0f;

    void Awake() {
        group = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Restarting resets progress to zero, so each enable replays the full fade from the start.
    /// </summary>
    void OnEnable() {
        progress = 0.0f;
        StartCoroutine(UpdateFade());
    }

    void OnDisable() {
        StopAllCoroutines();
    }

    IEnumerator UpdateFade() {
        UpdateFade(progress);

        yield return new WaitForSeconds(delayTime);

        // Loops until progress leaves 0..1; the final call applies a progress just past 1, which Lerp
        // clamps to fully shown or hidden.
        while (progress >= 0.0f && progress <= 1.0f) {
            UpdateFade(progress);
            yield return new WaitForSeconds(Time.deltaTime);
            progress += Time.deltaTime / fadeDuration;
        }
        UpdateFade(progress);
    }

    /// <summary>
    /// The bias argument is not read; the alpha comes from the field progress.
    /// </summary>
    void UpdateFade(float bias) {
        switch (type) {
            case FadeType.FADE_IN:
                group.alpha = Mathf.Lerp(0.0f, 1.0f, progress);
                break;
            case FadeType.FADE_OUT:
                group.alpha = Mathf.Lerp(1.0f, 0.0f, progress);
                break;
        }
    }
}
