/*
 * Platform banner contract: CreateBannerView places a banner for an ad unit, size and position,
 * LoadAd requests its content, and show, hide and destroy manage it, while the load, failure,
 * open, close and leave-app events report back to the caller.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
  internal interface IBannerClient
  {

    event EventHandler<EventArgs> OnAdLoaded;

    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    event EventHandler<EventArgs> OnAdOpening;

    event EventHandler<EventArgs> OnAdClosed;

    event EventHandler<EventArgs> OnAdLeavingApplication;

    void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

    void LoadAd(AdRequest request);

    void ShowBannerView();

    void HideBannerView();

    void DestroyBannerView();
  }
}
