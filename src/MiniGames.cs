using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class MiniGames : MonoBehaviour
{
    string generatedURL;                                                        // The URL for Amazon/Google Store.
    /// <summary>
    /// Set when getLaunchIntentForPackage throws or gives no intent; that path opens a store page
    /// instead of launching the app.
    /// </summary>
    bool fail;                                                                  // If the game is not installed, the lookup gives no launch intent or throws. In this case, we capture the fail code in order to open the Store page.

    AsyncOperation async;                                                       // Async operation for loading the Livingroom.
    public GameObject LoadingRaycaster;                                         // The panel that ensures that nothing else is clickable during loading.

    void Start()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        Time.timeScale = 1f;
    }

    #region Game Buttons.

    // Called by the game buttons.
    public void OnButton_MiniGame1()
    {
        LoadScene(Constants.MINI_GAME_1);
    }

    public void OnButton_MiniGame2()
    {
        LoadScene(Constants.MINI_GAME_2);
    }

    public void OnButton_MiniGame3()
    {
        LoadScene(Constants.MINI_GAME_3);
    }

    public void OnButton_MiniGame4()
    {
        LoadScene(Constants.MINI_GAME_4);
    }

    public void OnButton_MiniGame5()
    {
        LoadScene(Constants.MINI_GAME_5);
    }

    #endregion

    void OnGUI()
    {
        // async is set only by LoadScene, so the loading overlay appears only after a scene load
        // has started.
        if (async != null)
        {
            LoadingRaycaster.GetComponent<Canvas>().enabled = true;
            LoadingRaycaster.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = async.progress;
            // progress runs from 0 to 1, so 0.45 shows as "45%".
            LoadingRaycaster.GetComponentInChildren<Text>().text = string.Format("{0:N0}%", async.progress * 100);
        }
    }

    public void OnButton_OpenApp(string gameID)
    {
        fail = false;

        AndroidJavaClass intentClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject intentObject = intentClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject manager = intentObject.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject launchIntent = null;

        try
        {
            launchIntent = manager.Call<AndroidJavaObject>("getLaunchIntentForPackage", gameID);
            // A game that is not installed has no launch intent.
            fail = launchIntent == null;
        }
        catch (Exception)
        {
            fail = true;
        }

        if (fail)
        {
            // With a store other than these two, nothing opens when the launch fails.
            if (UIButtonHandler.instance.Store == UIButtonHandler.SelectStore.Google_Play)
            {
                generatedURL = "https://play.google.com/store/apps/details?id=" + gameID;
                Application.OpenURL(generatedURL);
            }
            else if (UIButtonHandler.instance.Store == UIButtonHandler.SelectStore.Amazon_Store)
            {
                generatedURL = "http://www.amazon.com/gp/mas/dl/android?p=" + gameID;
                Application.OpenURL(generatedURL);
            }
        }
        else
        {
            intentObject.Call("startActivity", launchIntent);
        }

        // Releases the Java references created above; launchIntent can be null when the lookup
        // failed.
        intentClass.Dispose();
        intentObject.Dispose();
        manager.Dispose();
        if (launchIntent != null)
            launchIntent.Dispose();
    }

    public void LoadScene(string scene)
    {
        async = SceneManager.LoadSceneAsync(scene);
        // Calling an iterator method without StartCoroutine runs none of its body; the load
        // proceeds through the AsyncOperation from LoadSceneAsync.
        Loading();
    }

    IEnumerator Loading()
    {
        yield return async;
    }

    public void OnButton_Close()
    {
        AdvertisementManager.instance.ShowMiniGamesExitInterstitial();
        // The 0.15-second delay lets the interstitial call start before the living-room load
        // begins.
        Invoke("LoadingScene", 0.15f);
    }

    void LoadingScene()
    {
        LoadScene(Constants.LIVINGROOM);
    }
}
