/*
 * Declares the ad view callback delegates, one plain and one carrying an error string.
 */
namespace AudienceNetwork
{
    public delegate void FBAdViewBridgeCallback ();
    public delegate void FBAdViewBridgeErrorCallback (string error);

    /// <summary>
    /// The internal forms take an int uniqueId first.
    /// </summary>
    internal delegate void FBAdViewBridgeExternalCallback (int uniqueId);
    internal delegate void FBAdViewBridgeErrorExternalCallback (int uniqueId, string error);
}
