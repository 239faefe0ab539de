// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ever ready unless a test's own call makes one ready.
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
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static bool ready = false;
        private static ShowResult nextResult = ShowResult.Failed;

        public static bool isShowing { get { return false; } }

        public static void Initialize(string gameId, bool testMode)
        {
        }

        public static bool IsReady(string placementId = null)
        {
            return ready;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            // Showing uses the ready ad up; with none ready the show fails.
            ShowResult result = ready ? nextResult : ShowResult.Failed;
            ready = false;
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }

        // Host/test only: the next Show plays one ad that ends with this result.
        public static void makeReady(ShowResult result)
        {
            ready = true;
            nextResult = result;
        }

        // Host/test only: forgets any ready ad.
        public static void reset()
        {
            ready = false;
        }
    }
}
