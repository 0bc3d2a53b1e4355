/*
 * Deactivates its object on enable when an AdsManager exists and its market is not listed; an
 * empty list hides it whenever one exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MarketObject : MonoBehaviour
{
    public List<AdsManager.Market> targetMarkets = new List<AdsManager.Market>();

    void OnEnable()
    {
        if (AdsManager.Instance && !targetMarkets.Contains(AdsManager.Instance.market))
            gameObject.SetActive(false);
    }
}
