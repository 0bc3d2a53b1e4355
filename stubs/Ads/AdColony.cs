// Stand-in for the AdColony SDK: no video is available unless the host makes one ready in a configured zone. Not AdColony's code.
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
    public delegate void V4VCResultDelegate(bool success, string name, int amount);

    public static V4VCResultDelegate OnV4VCResult;

    static readonly List<string> zones = new List<string>();
    // Ready zones and whether a rewarded (V4VC) video there ends with the reward.
    static readonly Dictionary<string, bool> ready = new Dictionary<string, bool>();

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        zones.Clear();
        zones.AddRange(zoneIds);
    }

    public static bool IsVideoAvailable(string zoneId)
    {
        return zoneId != null && zones.Contains(zoneId) && ready.ContainsKey(zoneId);
    }

    public static bool IsV4VCAvailable(string zoneId)
    {
        return IsVideoAvailable(zoneId);
    }

    public static bool ShowVideoAd(string zoneId)
    {
        return IsVideoAvailable(zoneId) && ready.Remove(zoneId);
    }

    // Plays the rewarded video; OnV4VCResult reports the outcome a frame later.
    public static bool OfferV4VC(bool postPopup, string zoneId)
    {
        if (!IsV4VCAvailable(zoneId))
            return false;
        bool success = ready[zoneId];
        ready.Remove(zoneId);
        StubsRunner.Later(() =>
        {
            if (OnV4VCResult != null)
                OnV4VCResult(success, string.Empty, 0);
        });
        return true;
    }

    // Host side (example and tests): one video becomes available in the zone; success says whether a rewarded one pays out.
    public static void HostMakeReady(string zoneId, bool success)
    {
        ready[zoneId] = success;
    }

    internal static void HostReset()
    {
        zones.Clear();
        ready.Clear();
        OnV4VCResult = null;
    }
}
