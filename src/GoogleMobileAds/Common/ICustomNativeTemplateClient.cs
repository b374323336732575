/*
 * Platform view of a loaded custom native template ad: reads its id, asset names, text and image
 * bytes by key, and reports clicks and impressions.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
  internal interface ICustomNativeTemplateClient
  {

    string GetTemplateId();

    byte[] GetImageByteArray(string key);

    List<string> GetAvailableAssetNames();

    string GetText(string key);

    void PerformClick(string assetName);

    void RecordImpression();
  }
}
