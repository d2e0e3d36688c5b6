// Stand-in for the Unity Ads service, not Unity's: no ad is fetched or played. An ad is always ready; showing one
// says on the console which it was, and the viewer's result (Finished unless the host says otherwise for the
// next ad) reaches the caller on the next frame, as the service answers once the ad closes.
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
        public static ShowResult viewer = ShowResult.Finished;

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId)
        {
            Debug.Log("Ad shown: " + placementId);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Show(placementId);
            var result = viewer;
            viewer = ShowResult.Finished;
            Host.nextFrame.Add(() => showOptions.resultCallback(result));
        }
    }
}
