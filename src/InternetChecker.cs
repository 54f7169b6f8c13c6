using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Pleas make sure to have atleast one connection to HTTP or else it will return false :('
/// </summary>
public class InternetChecker : MonoBehaviour {

	/// <summary>
	/// Checks again until connected: each failure calls Start, which starts a new check.
	/// </summary>
	private void Start()
	{
		StartCoroutine(checkInternetConnection((isConnected) =>
		{// handle connection status here

			Debug.Log("Internet is " + isConnected);
			if(!isConnected)
			{
				Start();
			}
		}));
	}

	IEnumerator checkInternetConnection(System.Action<bool> action)
	{
		Debug.Log("Started Coroutine and waiting");
		//If 5 then time is not enough for play store to load.
		yield return new WaitForSeconds(7.5f);
		Debug.Log("Will now check for internet");
		// Any error from the request, not only a lack of network, counts as offline.
		WWW www = new WWW("http://google.com");
		yield return www;

		if (www.error != null)
		{
			action(false);
		}
		else
		{
			action(true);
		}
	}
}
