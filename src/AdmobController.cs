using UnityEngine;
using GoogleMobileAds.Api;

//code for interstitial ads, shown unless the player removed ads
public class AdmobController : MonoBehaviour
{
    public static AdmobController instance;//"instance of this script"
    public string interstitialId = "interstitial";//"ad unit of the interstitial"

    void Awake()
    {
        instance = this;
    }

    public void ShowInterstial()
    {
        if (PlayerPrefs.GetInt(GameManagerScript.removeAdsStr) == 1)
        {
            return;
        }
        InterstitialAd interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }
}
