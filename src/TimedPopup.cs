/*
 * Fades a CanvasGroup in over fadeTime, holds it for durationSeconds, fades it out and then
 * deactivates the object. Disabling the object stops the sequence, and enabling it starts the
 * sequence again from the beginning.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class TimedPopup : MonoBehaviour 
{
    [Range(.1f, 60f)]
    public float durationSeconds = 60f;
    [Space]
    [Range(.1f, 60f)]
    public float fadeTime = 1f;


    CanvasGroup group;

    float timer;

	void OnEnable () 
    {
        group = GetComponent<CanvasGroup>();
        StartCoroutine(ProcessPopup());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator ProcessPopup()
    {
        yield return null;
        timer = 0f;
        while (timer <= fadeTime)
        {
            // The timer advances by one physics step per fixed update, so fadeTime 1 at a step of
            // 0.02 takes about 50 steps.
            timer += Time.fixedDeltaTime;
            group.alpha = Mathf.Lerp(0, 1, timer / fadeTime);
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(durationSeconds);

        // The fade-out starts with the timer just above fadeTime, where clamping keeps alpha at 1,
        // and ends once the timer drops below 0, where alpha is 0.
        while (timer >= 0)
        {
            timer -= Time.fixedDeltaTime;
            group.alpha = Mathf.Lerp(0, 1, timer / fadeTime);
            yield return new WaitForFixedUpdate();
        }
        gameObject.SetActive(false);
    }
}
