/*
 * A purchase with a product id whose outcome is reported through RecordResolution.
 */
namespace GoogleMobileAds.Api
{
  public interface ICustomInAppPurchase
  {
    string ProductId { get; }

    void RecordResolution(PurchaseResolutionType resolution);
  }
}
