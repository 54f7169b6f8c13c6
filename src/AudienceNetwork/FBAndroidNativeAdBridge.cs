/*
 * Declares the native ad callback delegates, with a plain form and an error-string form.
 */
namespace AudienceNetwork
{
    public delegate void FBNativeAdBridgeCallback ();
    public delegate void FBNativeAdBridgeErrorCallback (string error);

    /// <summary>
    /// The internal forms put an int uniqueId first.
    /// </summary>
    internal delegate void FBNativeAdBridgeExternalCallback (int uniqueId);
    internal delegate void FBNativeAdBridgeErrorExternalCallback (int uniqueId, string error);
}
