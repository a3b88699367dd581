// Stand-in for the Unity Ads service: no ad is fetched or shown. An ad is always ready and reports
// Finished; only the tests can make the next one report another result.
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
        internal static ShowResult nextResult = ShowResult.Finished;

        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = nextResult;
            nextResult = ShowResult.Finished;
            options.resultCallback?.Invoke(result);
        }
    }
}
