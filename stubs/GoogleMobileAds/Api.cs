// Stand-in for the Google Mobile Ads plug-in: an interstitial's load finishes on the engine's next frame (not
// inside LoadAd), and it is shown once, by printing it;
// the other types are the ones src/GoogleMobileAds names, empty. Nothing is fetched or shown for real.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { UnityEngine.Engine.nextFrame.Add(() => loaded = request != null); }
        public bool IsLoaded() { return loaded; }
        public void Show() { loaded = false; UnityEngine.Engine.Log("interstitial shown: " + adUnitId); }
    }
}
