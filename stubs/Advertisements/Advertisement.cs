// Stand-in for Unity Ads: a video is "played" by printing it, and the player is taken to watch it to the
// end: ShowResult.Finished reaches the callback on the next frame, even while Time.timeScale is 0.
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
        /// <summary>Whether a video is ready; a test may set it false.</summary>
        public static bool ready = true;

        public static bool IsReady(string placementId) { return ready; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Engine.Log("ad video: " + placementId);
            Engine.nextFrame.Add(() => showOptions.resultCallback(ShowResult.Finished));
        }
    }
}
