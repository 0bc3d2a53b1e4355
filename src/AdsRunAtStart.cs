/*
 * Makes a single ShowAds request for one location when the scene starts.
 */
using UnityEngine;

public class AdsRunAtStart : MonoBehaviour
{
    public AdsManager.Location loc;

    void Start()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowAds(loc);
        }
    }
}
