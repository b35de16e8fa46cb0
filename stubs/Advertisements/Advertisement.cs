// Stand-in for Unity Ads (UnityEngine.Advertisements): ads are logged, never shown; not the real SDK.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        // Ready once initialised while the network is reachable.
        public static bool IsReady()
        {
            return isInitialized && Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static bool IsReady(string placementId)
        {
            return IsReady();
        }

        public static void Load(string placementId) { Host.Log("ad", "load " + placementId); }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        /// <summary>Host side (not Unity API): the result of the ad on screen, reported on the next frame (Engine.Step).</summary>
        internal static Action finished;

        /// <summary>Logs the ad and reports Finished once it has played (next frame), as the SDK does; Failed at once when not ready.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Action<ShowResult> cb = options == null ? null : options.resultCallback;
            if (!IsReady(placementId))
            {
                if (cb != null) cb(ShowResult.Failed);
                return;
            }
            Host.Log("ad", "show " + placementId);
            if (cb != null) finished += () => cb(ShowResult.Finished);
        }

        public static class Banner
        {
            /// <summary>Host side (not Unity API): whether the banner is up.</summary>
            public static bool isShown;

            public static void Show(string placementId)
            {
                isShown = true;
                Host.Log("banner", "show " + placementId);
            }

            public static void Hide()
            {
                isShown = false;
                Host.Log("banner", "hide");
            }
        }

        /// <summary>Host side (not Unity API): back to not initialised, no banner; called by Host.Reset.</summary>
        internal static void Reset()
        {
            isInitialized = false;
            Banner.isShown = false;
            finished = null;
        }
    }
}
