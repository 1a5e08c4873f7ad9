// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ever ready, and a show fails at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>There is no ad network to reach, so nothing is loaded.</summary>
        public static void Initialize(string appId, bool testMode = false)
        {
        }

        public static bool IsReady(string placementId = null)
        {
            return false;
        }

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(ShowResult.Failed);
            }
        }
    }
}
