namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This enum is a means to have type-safety for different AdLoader types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// A native custom template ad type.
        /// </summary>
        CustomTemplate,
    }
}
