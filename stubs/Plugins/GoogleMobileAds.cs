// Stands in for the Google Mobile Ads SDK's GoogleMobileAds.Api types that src/ names
// (the rest of that SDK is in src/GoogleMobileAds). A plain stand-in: types with no members.
namespace GoogleMobileAds.Api
{
    public class BannerView {}
    public class InterstitialAd {}
    public class AdRequest {}
    public class AdSize {}
}
