// Stands in for Unity Ads (UnityEngine.Advertisements): no ad can play here, so every shown ad counts as watched to the end.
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
        public static void Initialize(string gameId) => Debug.Log("Unity Ads initialized: " + gameId);

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads: rewarded video " + placementId + " watched to the end");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
