/*
 * Plays the opening transition, sets the transition flag for the bathroom and preloads the
 * bathroom scene, which the close button then activates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BrushingTeethRoom : MonoBehaviour
{
    public Animator transitionCircle;
    private AsyncOperation async;

    private void Start()
    {
        transitionCircle.SetTrigger("StartOn");
        PlayerPrefs.SetInt(Constants.STARTWITHTRANSITION, 1);
        async = SceneManager.LoadSceneAsync(Constants.BATHROOM);
        // Activation is held back, so the brushing scene stays until the close button is pressed.
        async.allowSceneActivation = false;
    }

    private IEnumerator LoadBathroom()
    {
        yield return new WaitForSeconds(8.55f);
    }

    public void OnButton_Close()
    {
        async.allowSceneActivation = true;
    }
}
