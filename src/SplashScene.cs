using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first scene: opens the cradle scene until the pet has been woken once, the living room after.
/// </summary>
public class SplashScene : MonoBehaviour
{
    void Start()
    {
        if (PlayerPrefs.GetInt(Constants.FIRST_START) == 1)
        {
            SceneManager.LoadScene(Constants.LIVINGROOM);
        }
        else
        {
            SceneManager.LoadScene(Constants.FIRST_START_SCENE);
        }
    }
}
