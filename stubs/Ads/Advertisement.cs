// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ready unless the host makes one ready. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Ready placements ("" is the default one) and how the ad shown there ends.
        static readonly Dictionary<string, ShowResult> ready = new Dictionary<string, ShowResult>();

        public static bool isInitialized { get; private set; }
        public static bool isShowing { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = !string.IsNullOrEmpty(gameId);
        }

        public static bool IsReady()
        {
            return IsReady(null);
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized && ready.ContainsKey(placementId ?? string.Empty);
        }

        public static void Show()
        {
            Show(null, null);
        }

        // The ad is watched, and its result arrives a frame later; a placement that is not ready fails.
        public static void Show(string placementId, ShowOptions showOptions)
        {
            string key = placementId ?? string.Empty;
            ShowResult result = ShowResult.Failed;
            if (IsReady(key))
            {
                result = ready[key];
                ready.Remove(key);
                isShowing = true;
            }
            StubsRunner.Later(() =>
            {
                isShowing = false;
                if (showOptions != null && showOptions.resultCallback != null)
                    showOptions.resultCallback(result);
            });
        }

        // Host side (example and tests): one ad becomes ready at the placement (null: default) and ends with result.
        public static void HostMakeReady(string placementId, ShowResult result)
        {
            ready[placementId ?? string.Empty] = result;
        }

        internal static void HostReset()
        {
            ready.Clear();
            isInitialized = false;
            isShowing = false;
        }
    }
}
