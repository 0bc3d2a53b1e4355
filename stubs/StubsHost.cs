// Stand-in host side for the SDK stand-ins in stubs/ (Photon PUN, DOTween, ad SDKs, Unity IAP, RCC settings): one reset and a frame-later dispatcher. Not any vendor's code.
using System;
using System.Collections.Generic;
using UnityEngine;

// Called by the example and tests only; nothing in src/ calls it.
public static class StubsHost
{
    // Back to the start state of every SDK stand-in: no connection, no ads ready, no tweens.
    public static void Reset()
    {
        PhotonHost.Reset();
        UnityEngine.Advertisements.Advertisement.HostReset();
        ChartboostSDK.Chartboost.HostReset();
        AdColony.HostReset();
        UnityEngine.Purchasing.IAPButton.HostPurchaseSucceeds = false;
        DG.Tweening.DOTween.HostReset();
        RCC_Settings.instance = null;
        StubsRunner.Clear();
    }
}

// Hidden runner: delivers what the SDKs report a frame after the call and ticks the tweens.
internal class StubsRunner : MonoBehaviour
{
    static StubsRunner runner;
    static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

    // Runs the action on a later frame, as a network or SDK answer would arrive.
    internal static void Later(Action action)
    {
        Ensure();
        queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
    }

    internal static void Ensure()
    {
        if (runner == null)
        {
            GameObject go = new GameObject("[SDK stand-in runner]");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<StubsRunner>();
        }
    }

    // Drops what is queued and the runner; the next call makes a new one.
    internal static void Clear()
    {
        queue.Clear();
        if (runner != null)
            DestroyImmediate(runner.gameObject);
        runner = null;
    }

    void Update()
    {
        // Only what was queued before this frame; what these actions queue waits for the next one.
        int frame = Time.frameCount;
        List<KeyValuePair<int, Action>> due = queue.FindAll(e => e.Key < frame);
        queue.RemoveAll(e => e.Key < frame);
        foreach (var e in due)
        {
            try
            {
                e.Value();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.ToString());
            }
        }
        DG.Tweening.DOTween.Tick(Time.deltaTime);
    }
}
