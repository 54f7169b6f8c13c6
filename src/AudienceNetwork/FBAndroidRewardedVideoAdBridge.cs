/*
 * Declares the rewarded video ad callback delegates, with a plain form and a form carrying an
 * error string.
 */
namespace AudienceNetwork
{
    public delegate void FBRewardedVideoAdBridgeCallback ();
    public delegate void FBRewardedVideoAdBridgeErrorCallback (string error);

    /// <summary>
    /// The internal forms put an int uniqueId first.
    /// </summary>
    internal delegate void FBRewardedVideoAdBridgeExternalCallback (int uniqueId);
    internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback (int uniqueId, string error);
}
