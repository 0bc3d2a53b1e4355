/*
 * Flickers a lamp by switching all of its child objects. Each cycle turns them off and on twice
 * with random gaps of 0 to 0.2 seconds, then leaves them on for 1 to 5 seconds, and this repeats
 * for as long as the object is active.
 */
using UnityEngine;
using System.Collections;

public class BrokenLamp : MonoBehaviour
{
    void Start()
    {
        // The coroutine is started by name, so StopCoroutine("Blinking") can end it.
        StartCoroutine("Blinking");
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator Blinking()
    {
        while (true)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }

            yield return new WaitForSeconds(Random.Range(0.0f, 0.2f));

            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(true);
            }

            yield return new WaitForSeconds(Random.Range(0.0f, 0.2f));

            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }

            yield return new WaitForSeconds(Random.Range(0.0f, 0.2f));

            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(true);
            }

            // This longer pause is the steady lit part of the cycle, between the short flicker
            // bursts.
            yield return new WaitForSeconds(Random.Range(1.0f, 5.0f));
        }
    }
}
