// Stand-in for the Unity Ads 1.x SDK: an ad is ready once initialized and showing it reports the result set by GAME_VIDEO_AD.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

    public class ShowOptions
    {
        public bool pause { get; set; }
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        [Flags] public enum DebugLevel { None = 0, Error = 1, Warning = 2, Info = 4, Debug = 8 }

        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }
        public static bool allowPrecache { get; set; }
        public static DebugLevel debugLevel { get; set; }

        // GAME_VIDEO_AD: "finish" (default), "skip", "fail", or "none" for no ad available.
        static string Outcome => Host.Setting("GAME_VIDEO_AD", "finish");

        /// <summary>
        /// Ignores appId and testMode and only marks the SDK initialized, while the Unity Ads SDK
        /// uses the game ID to reach its ad service.
        /// </summary>
        public static void Initialize(string appId, bool testMode = false) => isInitialized = true;

        public static bool isReady(string zoneId = null) => isInitialized && Outcome != "none";

        public static void Show(string zoneId = null, ShowOptions options = null)
        {
            string zone = zoneId ?? "default";
            ShowResult result;
            if (!isReady(zoneId) || Outcome == "fail")
            {
                Console.WriteLine("Advertisement failed: " + zone);
                result = ShowResult.Failed;
            }
            else
            {
                Console.WriteLine("Advertisement shown: " + zone);
                result = Outcome == "skip" ? ShowResult.Skipped : ShowResult.Finished;
            }
            options?.resultCallback?.Invoke(result);
        }

        internal static void HostReset()
        {
            isInitialized = false;
            allowPrecache = false;
            debugLevel = DebugLevel.None;
        }
    }
}
