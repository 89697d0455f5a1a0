// Stand-in for the Unity Ads service (UnityEngine.Advertisements): ready once initialised; Show
// plays at once and reports Advertisement.NextResult (Finished unless a test picks another).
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
        // The result the next shown ad reports; a test may set it.
        public static ShowResult NextResult = ShowResult.Finished;

        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("Ads: initialized " + gameId);
        }

        public static bool IsReady() { return isInitialized; }
        public static bool IsReady(string placement) { return isInitialized; }

        public static void Show(string placement, ShowOptions options)
        {
            Debug.Log("Ads: show " + placement + " -> " + NextResult);
            options?.resultCallback?.Invoke(NextResult);
        }
    }
}
