/*
 * Contract for code that handles each in-app purchase passed to it.
 */
namespace GoogleMobileAds.Api
{
  public interface ICustomInAppPurchaseProcessor
  {

    void ProcessInAppPurchase(ICustomInAppPurchase purchase);
  }
}
