// Stand-in for the Unity Ads service (UnityEngine.Advertisements). It has no ad: no placement is
// ready and Show shows nothing, unless a test's own call to MakeReady makes a placement ready and
// names the result that its video ends with.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static readonly Dictionary<string, ShowResult> ready = new Dictionary<string, ShowResult>();

        public static void MakeReady(string placementId, ShowResult result) => ready[placementId] = result;

        public static bool IsReady(string placementId) => ready.ContainsKey(placementId);

        /// <summary>Shows the default placement, "video".</summary>
        public static void Show() => Show("video", null);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (!ready.TryGetValue(placementId, out var result))
            {
                Debug.Log("Advertisement: no ad ready for '" + placementId + "', nothing shown");
                return;
            }
            Debug.Log("Advertisement: '" + placementId + "' shown, " + result);
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
