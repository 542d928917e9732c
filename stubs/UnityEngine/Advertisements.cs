// Stand-in for UnityEngine.Advertisements (Unity Ads): no ad is shown; once initialised every
// placement is ready, and Show answers Finished through the callback on a later frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            Console.WriteLine("Advertisement.Initialize: " + gameId);
            isInitialized = true;
        }

        internal static void Clear() => isInitialized = false;

        public static bool IsReady() => isInitialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Advertisement.Show: " + placementId);
            if (!isInitialized) { options?.resultCallback?.Invoke(ShowResult.Failed); return; }
            StandInPlayer.Later(() => options?.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}
