/*
 * Runs the bedroom sleep cycle: the sleep button toggles between awake and asleep, and the saved
 * IS_SLEEPING value lets Start resume sleep after the scene loads again. While asleep, the Sleep
 * coroutine adds bedroom energy every 3 real seconds and XP on every other tick. TimerCoroutine
 * counts down the seconds shown on the skip-sleep panel. The countdown comes from the saved energy
 * at 3 seconds per missing point. It is stopped on pause and rebuilt from the saved energy on
 * resume, while isSleep mirrors the saved flag inside this scene.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BedRoom : MonoBehaviour
{
    public static BedRoom instance;

    public Image dark;
    public ParticleSystem ZZZParticles;
    public GameObject particlesGramophoneNotes;
    public GameObject buttonWardrobe;
    public GameObject panelSkipSleep;
    public Text textSleepTimer;

    /// <summary>
    /// Seconds left on the skip-sleep countdown, three per missing energy point.
    /// </summary>
    private int timeTillFull;
    private TimeSpan ts;

    private Coroutine timerCoroutine;
    private bool isSleep;
    private Coroutine sleeping;
    private bool preventFastStateChange;

    void Start()
    {
        instance = this;

        // The overlay colour is set fully opaque here, and its alpha is then dropped to zero at
        // once before the saved state sets the final alpha.
        dark.color = new Color32(0, 19, 38, 255);
        dark.CrossFadeAlpha(0f, 0f, true);

        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) == 1)
        {
            // E.g. energy 80 gives (100 - 80) * 3 = 60 seconds, shown as 01:00; the int cast drops
            // any fraction.
            timeTillFull = (int)((100f - PlayerPrefs.GetFloat(Constants.BEDROOM_ENERGY)) * 3f);
            // With 3 seconds or less left, i.e. energy of about 99 or more, the skip panel stays
            // hidden.
            if (timeTillFull > 3)
            {
                timerCoroutine = StartCoroutine(TimerCoroutine());
                iTween.ScaleTo(panelSkipSleep, Vector3.one, 0.25f);
            }
            else 
            {
                panelSkipSleep.transform.localScale = Vector3.zero;
            }
            dark.canvasRenderer.SetAlpha(0.5f);
            Character.instance.anim.SetBool(Constants.SLEEP, true);
            Character.instance.PlayCharacterSound(AudioManager.instance.sleep, 0f);
            Character.instance.anim.Play(Constants.SLEEP, 1); //set split, play animation on different layer
            // Sets SLEEP on the Animator under the object named Object02 as well, keeping it in
            // step with the character.
            GameObject.Find("Object02").GetComponentInChildren<Animator>().SetBool(Constants.SLEEP, true);
            ZZZParticles.Play();
            particlesGramophoneNotes.SetActive(true);
            isSleep = true;

            sleeping = StartCoroutine(Sleep());
        }
        else
        {
            isSleep = false;
            dark.canvasRenderer.SetAlpha(0f);
            panelSkipSleep.transform.localScale = Vector3.zero;
            if (timerCoroutine != null)
            {
                StopCoroutine(timerCoroutine);
            }
        }
    }

    public void OnButton_Sleep()
    {
        // Ignored while the furniture window, the level-completed panel or the XP level panel is
        // showing.
        if (!UIButtonHandler.instance.isFurnitureUpgradeWindowOpen && !UIButtonHandler.instance.levelCompletedPanel.activeSelf && !UIButtonHandler.instance.xpLevelPanel.activeSelf)
        {
            if (!isSleep)
            {
                // Sleep starts only from the SLEEPING_IDLE state on base layer 0; any other state
                // returns without the light-switch sound.
                if (Character.instance.anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.SLEEPING_IDLE))
                {
                    Character.instance.anim.SetBool(Constants.SLEEP, true);
                    GameObject.Find("Object02").GetComponentInChildren<Animator>().SetBool(Constants.SLEEP, true);
                    Character.instance.StopCharacterSound();
                    Character.instance.PlayCharacterSound(AudioManager.instance.sleep, 1f);
                    dark.CrossFadeAlpha(0.5f, 0.5f, false);
                    ZZZParticles.Play();
                    particlesGramophoneNotes.SetActive(true);
                    sleeping = StartCoroutine(Sleep());
                    PlayerPrefs.SetInt(Constants.IS_SLEEPING, 1);
                    isSleep = true;

                    // Same countdown as in Start, worked out after the sleeping flag has been
                    // saved.
                    timeTillFull = (int)((100f - PlayerPrefs.GetFloat(Constants.BEDROOM_ENERGY)) * 3f);
                    if (timeTillFull > 3)
                    {
                        iTween.ScaleTo(panelSkipSleep, Vector3.one, 0.25f);
                        timerCoroutine = StartCoroutine(TimerCoroutine());
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                // Waking requires the base layer to be in the SLEEP state; otherwise the press is
                // ignored.
                if (Character.instance.anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.SLEEP))
                {
                    Character.instance.anim.SetBool(Constants.SLEEP, false);
                    GameObject.Find("Object02").GetComponentInChildren<Animator>().SetBool(Constants.SLEEP, false);
                    Character.instance.StopCharacterSound();
                    Character.instance.PlayCharacterSound(AudioManager.instance.adultWakeUp, 0f);
                    dark.CrossFadeAlpha(0f, 0.5f, false);
                    ZZZParticles.Stop();
                    particlesGramophoneNotes.SetActive(false);
                    if (sleeping != null)
                    {
                        StopCoroutine(sleeping);
                    }
                    PlayerPrefs.SetInt(Constants.IS_SLEEPING, 0);
                    isSleep = false;
                    iTween.ScaleTo(panelSkipSleep, Vector3.zero, 0.25f);
                    if (timerCoroutine != null) 
                    {
                        StopCoroutine(timerCoroutine);
                    }
                }
                else
                {
                    return;
                }
            }
            // The switch sound plays only after a real state change, because both refused branches
            // return early.
            if (PlayerPrefs.GetInt(Constants.SOUND) == 1)
            {
                GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.lightSwitch);
            }
        }
    }

    private IEnumerator Sleep()
    {
        bool giveXp = true;
        // Runs until the wake branch of OnButton_Sleep stops it; WaitForSecondsRealtime keeps the
        // rate independent of Time.timeScale.
        while (true)
        {
            yield return new WaitForSecondsRealtime(3f);
            UIButtonHandler.instance.AddEnergy(Constants.BEDROOM_ENERGY, UIButtonHandler.instance.bedRoomButton, 1f);
            //XP
            if (giveXp)
            {
                XpLevel.instance.IncreaseXpValue(1);
            }
            // Alternating gives 1 XP every 6 seconds, against 1 energy call every 3 seconds.
            giveXp = !giveXp;
        }
    }

    private IEnumerator TimerCoroutine()
    {
        // Counts down to 0 inclusive, so a start of 60 shows 61 values over about 61 seconds
        // before the panel shrinks away.
        while (timeTillFull >= 0)
        {
            SetTimeOnTimer(timeTillFull);
            yield return new WaitForSecondsRealtime(1f);
            timeTillFull = timeTillFull - 1;
        }
        iTween.ScaleTo(panelSkipSleep, Vector3.zero, 0.25f);
    }

    private void SetTimeOnTimer(int _timeInSeconds)
    {
        // Minutes and Seconds are TimeSpan components, e.g. 125 seconds reads 02:05.
        TimeSpan ts = new TimeSpan(0, 0, _timeInSeconds);
        textSleepTimer.text = string.Format("{0:00}:{1:00}", ts.Minutes, ts.Seconds);
    }

    /// <summary>
    /// To use WARDROBE button
    /// </summary>
    public void OnButton_Wardrobe()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            PlayerPrefs.SetString(Constants.PREVIOUS_LOADED_SCENE, SceneManager.GetActiveScene().name);
            SceneManager.LoadScene(Constants.WARDROBE);
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    public void OnButton_FurnitureButton()
    {
        // Reads the flag before the toggle: the wardrobe button is shown when the window was open
        // and hidden when it was closed.
        if (UIButtonHandler.instance.isFurnitureUpgradeWindowOpen)
        {
            buttonWardrobe.SetActive(true);
        }
        else
        {
            buttonWardrobe.SetActive(false);
        }

        FurnitureUtils.instance.toggleFurnituresWindow();
    }

    public void OnButton_SkipSleep() 
    {
        AdvertisementManager.instance.ShowSleepEnergyRewardedVideo();
    }

    private void OnApplicationPause(bool pause)
    {
        // On pause only the countdown stops; the Sleep coroutine is not stopped here.
        if (pause)
        {
            if (timerCoroutine != null)
            {
                StopCoroutine(timerCoroutine);
            }
        }
        else
        {
            if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) == 1)
            {
                // On resume the countdown is worked out again from the saved energy rather than
                // carried on from where it stopped.
                timeTillFull = (int)((100f - PlayerPrefs.GetFloat(Constants.BEDROOM_ENERGY)) * 3f);
                if (timeTillFull > 3)
                {
                    timerCoroutine = StartCoroutine(TimerCoroutine());
                    iTween.ScaleTo(panelSkipSleep, Vector3.one, 0.25f);
                }
            }
        }
    }
}
