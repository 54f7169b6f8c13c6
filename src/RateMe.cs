/*
 * Opens store pages and shares a store link for the running app, with the URL form picked by the
 * Store field. Start reads the bundle identifier and company name, and the button handlers build
 * links from them. The handlers therefore depend on Start having run first. Awake publishes the
 * component through the static instance so other scripts can reach the buttons.
 */
using System;
using UnityEngine;

public class RateMe : MonoBehaviour
{
	public enum SelectStore
	{
		Google_Play,
		Amazon_Store,
		App_Store
	}

	private string bundleIdentifier;

	private string emailSubject;

	private string channelName;

	public static RateMe instance;

	public RateMe.SelectStore Store;

	private void Awake()
	{
		RateMe.instance = this;
	}

	private void Start()
	{
		// These values are read in Start, not Awake, so a button handler called before Start would
		// build a link from a null identifier.
		this.bundleIdentifier = Application.identifier;
		this.channelName = Application.companyName;
	}

	/// <summary>
	/// Only Google_Play and Amazon_Store open a page; any other Store value makes this call do
	/// nothing.
	/// </summary>
	public void OnButton_Rate()
	{
		if (this.Store == RateMe.SelectStore.Google_Play)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + this.bundleIdentifier);
		}
		else if (this.Store == RateMe.SelectStore.Amazon_Store)
		{
			Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=" + this.bundleIdentifier);
		}
	}

	public void OnButton_MoreApps()
	{
		// Spaces become '+' for the developer query, so "Big Game Co" becomes "Big+Game+Co". The
		// result is written back to the field, and later calls find no spaces left to replace.
		this.channelName = this.channelName.Replace(" ", "+");
		if (this.Store == RateMe.SelectStore.Google_Play)
		{
			Application.OpenURL("https://play.google.com/store/apps/developer?id=" + this.channelName);
		}
		else if (this.Store == RateMe.SelectStore.Amazon_Store)
		{
			// The Amazon listing is keyed on this app's bundle identifier with showAll set, not on
			// the company name.
			Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=" + this.bundleIdentifier + "&showAll=1");
		}
	}

	public void OnButton_Share()
	{
		string productName = Application.productName;
		// The link stays empty unless the store is Google_Play or Amazon_Store, yet the share
		// sheet still opens.
		string text = string.Empty;
		if (this.Store == RateMe.SelectStore.Google_Play)
		{
			text = "https://play.google.com/store/apps/details?id=" + this.bundleIdentifier;
		}
		else if (this.Store == RateMe.SelectStore.Amazon_Store)
		{
			text = "http://www.amazon.com/gp/mas/dl/android?p=" + this.bundleIdentifier;
		}
		// Builds a plain-text ACTION_SEND intent through Java interop, with the product name as
		// subject and the link as body, and starts it from Unity's current activity.
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", new object[0]);
		intent.Call<AndroidJavaObject>("setAction", new object[]
		{
			intentClass.GetStatic<string>("ACTION_SEND")
		});
		intent.Call<AndroidJavaObject>("setType", new object[]
		{
			"text/plain"
		});
		intent.Call<AndroidJavaObject>("putExtra", new object[]
		{
			intentClass.GetStatic<string>("EXTRA_SUBJECT"),
			productName
		});
		intent.Call<AndroidJavaObject>("putExtra", new object[]
		{
			intentClass.GetStatic<string>("EXTRA_TEXT"),
			text
		});
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", new object[]
		{
			intent
		});
	}
}
