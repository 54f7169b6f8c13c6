/*
 * An internal enum that separates full native ads from native banner ads.
 */
namespace AudienceNetwork
{
    internal enum NativeAdType
    {
        NativeAd,
        NativeBannerAd
    }
}
