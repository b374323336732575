/*
 * Ad API enumerations: ad screen anchors, user gender, native ad kind, and in-app purchase
 * resolution outcomes.
 */
namespace GoogleMobileAds.Api
{
  public enum AdPosition
  {
    Top,
    Bottom,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight,
    Center,
  }

  public enum Gender
  {
    Unknown,
    Male,
    Female
  }

  public enum NativeAdType
  {
    CustomTemplate
  }

  public enum PurchaseResolutionType
  {
    Failure,
    Success,
    Cancelled,
    InvalidProduct
  }
}
