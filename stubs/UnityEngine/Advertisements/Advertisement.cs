// Stand-in for the Unity Ads service (UnityEngine.Advertisements): every ad is shown at once and watched to the end.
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
        // Turned on by UnityAdsHelper.Initialize.
        public static bool isInitialized { get; internal set; }
        public static bool isSupported { get { return true; } }
        public static bool isShowing { get; private set; }

        public static bool IsReady(string placementId = null) { return isInitialized; }

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            isShowing = true;
            Console.WriteLine("Ad shown: {0}", placementId ?? "default");
            isShowing = false;
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }

        // Host side, for tests: back to not initialized.
        public static void Reset() { isInitialized = false; }
    }
}
