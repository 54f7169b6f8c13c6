/*
 * Declares the interstitial ad callback delegates, with a plain form and a form carrying an error
 * string.
 */
namespace AudienceNetwork
{
    public delegate void FBInterstitialAdBridgeCallback ();
    public delegate void FBInterstitialAdBridgeErrorCallback (string error);
	
	/// <summary>
	/// The internal forms put an int uniqueId first.
	/// </summary>
	internal delegate void FBInterstitialAdBridgeExternalCallback (int uniqueId);
    internal delegate void FBInterstitialAdBridgeErrorExternalCallback (int uniqueId, string error);
}
