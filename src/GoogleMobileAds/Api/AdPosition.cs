using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    // Specifies the position on the screen where the banner ad will appear.
    public enum AdPosition
    {
        /// <summary>
        /// There are no explicit values, so Top is zero and is the default.
        /// </summary>
        Top,
        Bottom,
    }
}
