/*
 * Plays a baby-to-grown-up transition, then opens the saved scene behind a covering image. Start
 * begins loading that scene with activation held, shrinks the image away, fires the Animator's
 * "Start" trigger and, with sound on, queues audio; LoadCorrectScene later regrows the image and
 * releases activation. The particle methods rely on the system and emission module cached in
 * Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GrownUpTransformation : MonoBehaviour
{
    public GameObject baby;
    public GameObject grownUp;

    private ParticleSystem particleStars;
    private ParticleSystem.EmissionModule emissionModule;

    public Image imageXpFade;

    //================================================================
    AsyncOperation async;
    
    //=====================================================================
    public AudioClip clip1;
    public AudioClip clip2;
    public AudioClip clip3;
    //=======================================================================

    //=======================================================================
    void Start()
    {
        // Defaults to the living room if no scene was saved.
        async = SceneManager.LoadSceneAsync(PlayerPrefs.GetString(Constants.LAST_LOAD_SCENE, Constants.LIVINGROOM));
        // Holds the loaded scene back until LoadCorrectScene releases it; the load can reach 0.9
        // progress but won't switch.
        async.allowSceneActivation = false;

        StartCoroutine(LoadCorrectScene());
        iTween.ScaleTo(imageXpFade.gameObject, Vector3.zero, 3f);

        StartDelay();
        AudioDelay();
        particleStars = GetComponent<ParticleSystem>();
        emissionModule = particleStars.emission;
    }
    //=======================================================================
    public void AnimationEventSuperEmiter() {
        var main = particleStars.main;
        main.startLifetime = 5;
        main.startSpeed = new ParticleSystem.MinMaxCurve(0.5f, 8);

        emissionModule.rate = 7000;

        main.gravityModifier = 0.75f;
    }
    //========================================================================
    public void StopEmmiting() {
        particleStars.Stop();
    }
    //=======================================================================
    public void ChangeCharacter() {
        baby.SetActive(false);
        grownUp.SetActive(true);
        iTween.ScaleTo(grownUp, Vector3.one, 0.5f);
    }
    //============================================
    void StartDelay() {
        GetComponent<Animator>().SetTrigger("Start");
    }
    //============================================
    public void AudioDelay() {
        // Sound plays only when the SOUND pref is exactly 1; a missing key reads as 0, so sound
        // stays off.
        if (PlayerPrefs.GetInt(Constants.SOUND) == 1) {
            GetComponent<AudioSource>().Play();
            StartCoroutine(AudioDelayCoroutine());
        }
    }
    //============================================
    IEnumerator AudioDelayCoroutine() {
        // Waits for clip3's length before clip1, then clip1's length before clip2, so the two
        // clips play in sequence.
        yield return new WaitForSeconds(clip3.length);
        GetComponent<AudioSource>().PlayOneShot(clip1);
        yield return new WaitForSeconds(clip1.length);
        GetComponent<AudioSource>().PlayOneShot(clip2);
    }
    //==================================================================
    IEnumerator LoadCorrectScene()
    {
        // The 11 s wait plus the 1.5 s cover-up means the scene switches about 12.5 s after Start,
        // if loading has finished by then.
        yield return new WaitForSeconds(11f);
        iTween.ScaleTo(imageXpFade.gameObject, new Vector3(40, 40, 1), 1.5f);
        yield return new WaitForSeconds(1.5f);
        async.allowSceneActivation = true; 
    }
}
