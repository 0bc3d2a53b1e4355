/*
 * Repeatedly asks AdsManager to show an ad for one location. The first request comes after half
 * the configured interval, and later requests come after each full interval; AdsManager's own
 * cooldown and switches decide whether anything shows.
 */
using UnityEngine;

public class AdsPeriodically : MonoBehaviour
{
    public float timeToShowAds;
    public AdsManager.Location loc;

    private float initTimeToShowAds;
    private bool isLaunched = false;

    void Start()
    {
        if (!isLaunched)
        {
            // first time delay

            initTimeToShowAds = timeToShowAds;
            // With timeToShowAds 60, the first request comes at 30 seconds and the next ones every
            // 60.
            timeToShowAds = initTimeToShowAds * 0.5f;
        }

        isLaunched = true;
    }

    void Update()
    {
        timeToShowAds -= Time.deltaTime;

        if (timeToShowAds < 0)
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.ShowAds(loc);
            }

            // The countdown restarts even when no AdsManager exists or no ad was shown.
            timeToShowAds = initTimeToShowAds;
        }
    }
}
