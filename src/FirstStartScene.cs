/*
 * Plays the opening scene. The baby's animator stays frozen and the cradle shakes every 4 seconds
 * until the player taps; then the animation plays, the screen fades out, FIRST_START is saved as 1
 * and the living room loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FirstStartScene : MonoBehaviour {

    public Image fadeStart;
    public Animator babyAnimator;
    public AudioSource cradleMoving, cradleShake;

    bool canTouch;
	// Use this for initialization
	void Start () {

		if(!PlayerPrefs.HasKey(Constants.COINS))
        {
            // Set only when the key is absent, so replaying this scene keeps existing coins.
            PlayerPrefs.SetInt(Constants.COINS, 100);
        }

        StartCoroutine(FirstStartCoroutine());
        StartCoroutine(ShakeCradle());
    }

    IEnumerator FirstStartCoroutine()
    {

        babyAnimator.speed = 0f;
        fadeStart.CrossFadeAlpha(0, 6, true);
        // Touch is allowed at once, during the 6-second fade-in.
        canTouch = true;
        yield return new WaitUntil(() => babyAnimator.speed > 0);
        
        cradleMoving.Play();
        yield return new WaitForSeconds(1);
        // After the tap this waits 1 + (length - 3) seconds in total, for example 8 seconds for a
        // 10-second state, before the 2-second fade.
        yield return new WaitForSeconds(babyAnimator.GetCurrentAnimatorStateInfo(0).length - 3);
        fadeStart.CrossFadeAlpha(1, 2f, true);
        yield return new WaitForSeconds(2.5f);

        PlayerPrefs.SetInt(Constants.FIRST_START, 1);
        SceneManager.LoadScene(Constants.LIVINGROOM);

    }

    IEnumerator ShakeCradle()
    {
        yield return new WaitForSeconds(2f);
        while(babyAnimator.speed == 0f)
        {
            
            cradleShake.Play();
            iTween.ShakeRotation(babyAnimator.gameObject, new Vector3(2, 2, 2), 1.1f);
            yield return new WaitForSeconds(4);
        }

    }

    void Update () {
		if(Input.GetMouseButtonDown(0) && canTouch)
        {
            babyAnimator.speed = 1;
        }
	}
}
