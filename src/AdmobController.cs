using UnityEngine;
using GoogleMobileAds.Api;

//code for interstitial ads, shown unless the player removed ads
public class AdmobController : MonoBehaviour
{
    public static AdmobController instance;//"instance of this script"
    public string interstitialId = "interstitial";//"ad unit of the interstitial"
    InterstitialAd interstitial;//"the ad requested ahead, shown on the next call"

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        RequestInterstitial();
    }

    //the plug-in loads in the background, so an ad is requested ahead of the time it is shown
    void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowInterstial()
    {
        if (PlayerPrefs.GetInt(GameManagerScript.removeAdsStr) == 1)
        {
            return;
        }
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
    }
}
