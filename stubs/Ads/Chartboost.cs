// Stand-in for the Chartboost SDK (ChartboostSDK): nothing is cached unless the host caches it; events arrive a frame later. Not Chartboost's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        public static readonly CBLocation MainMenu = new CBLocation("Main Menu");

        private readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum CBImpressionError { Internal, InternetUnavailable, NoAdFound }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>();
        // Cached rewarded videos and whether each is watched to the end.
        static readonly Dictionary<CBLocation, bool> rewardedVideos = new Dictionary<CBLocation, bool>();

        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        // Shows a cached interstitial (displayed, then closed by the player); with none, the load fails.
        public static void showInterstitial(CBLocation location)
        {
            if (interstitials.Remove(location))
            {
                StubsRunner.Later(() =>
                {
                    if (didDisplayInterstitial != null)
                        didDisplayInterstitial(location);
                    StubsRunner.Later(() =>
                    {
                        if (didCloseInterstitial != null)
                            didCloseInterstitial(location);
                    });
                });
            }
            else
            {
                StubsRunner.Later(() =>
                {
                    if (didFailToLoadInterstitial != null)
                        didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
                });
            }
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return rewardedVideos.ContainsKey(location);
        }

        // There is no network here, so a cache request brings no ad.
        public static void cacheRewardedVideo(CBLocation location)
        {
        }

        public static void cacheMoreApps(CBLocation location)
        {
        }

        public static void showRewardedVideo(CBLocation location)
        {
            bool completes;
            if (!rewardedVideos.TryGetValue(location, out completes))
            {
                Debug.Log("Chartboost: no rewarded video cached at " + location);
                return;
            }
            rewardedVideos.Remove(location);
            if (completes)
            {
                StubsRunner.Later(() =>
                {
                    if (didCompleteRewardedVideo != null)
                        didCompleteRewardedVideo(location, 0);
                });
            }
        }

        // Host side (example and tests): one interstitial is cached at the location.
        public static void HostCacheInterstitial(CBLocation location)
        {
            interstitials.Add(location);
        }

        // Host side: one rewarded video is cached at the location; completes says whether it is watched to the end.
        public static void HostCacheRewardedVideo(CBLocation location, bool completes)
        {
            rewardedVideos[location] = completes;
        }

        internal static void HostReset()
        {
            interstitials.Clear();
            rewardedVideos.Clear();
            didDisplayInterstitial = null;
            didCloseInterstitial = null;
            didClickInterstitial = null;
            didFailToLoadInterstitial = null;
            didCompleteRewardedVideo = null;
        }
    }
}
