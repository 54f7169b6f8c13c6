using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first scene: opens the cradle scene until the pet has been woken once, the living room after,
/// with the entrance interstitial.
/// </summary>
public class SplashScene : MonoBehaviour
{
    IEnumerator Start()
    {
        if (PlayerPrefs.GetInt(Constants.FIRST_START) == 1)
        {
            // A frame later the ad manager has started and requested its ads.
            yield return null;
            AdvertisementManager.instance.ShowEntranceInterstitial();
            SceneManager.LoadScene(Constants.LIVINGROOM);
        }
        else
        {
            SceneManager.LoadScene(Constants.FIRST_START_SCENE);
        }
    }
}
