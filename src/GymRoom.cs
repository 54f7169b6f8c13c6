/*
 * Runs the gym room's exercise buttons. Each public handler checks PlayerPrefs for sleep state and
 * gym energy, then either starts an exercise coroutine or shows a message through UIButtonHandler.
 * Each exercise coroutine fades a full-screen image in, swaps the character animation and sound,
 * fades out, waits on the sound clip, grants coins, XP and energy, then hands off to
 * StopGymAnimations to return to idle. Pressing a button while the character is not idle cancels
 * the coroutines and runs StopGymAnimations instead, so a second press acts as a stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GymRoom : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so other scripts can only use it after this component has started.
    /// </summary>
    public static GymRoom instance;
    public GameObject exerciseMat;
    public Image imageFade;
    public GameObject buttonRunning;
    public GameObject buttonJuggle;
    /// <summary>
    /// Shown only while running; StopGymAnimations hides it again.
    /// </summary>
    public GameObject tredmillObj;

    void Start()
    {
        instance = this;
        // The fade image starts white and is made fully transparent at once (zero duration); later
        // fades move its alpha between 0 and 1 to hide each animation swap.
        imageFade.color = Color.white;
        imageFade.CrossFadeAlpha(0, 0f, true);
    }

    public void OnButton_Juggle()
    {
        // Checks run in order: asleep (value 1) shows "Wake me up" first, then gym energy at 95 or
        // more blocks the workout.
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            if (PlayerPrefs.GetFloat(Constants.GYMROOM_ENERGY) < 95)
            {
                if (Character.instance.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE))
                    StartCoroutine(JuggleCoroutine());
                else
                {
                    // Stops the exercise coroutine before it reaches the reward step, so an
                    // interrupted workout grants no coins, XP or energy.
                    StopAllCoroutines();
                    StartCoroutine(StopGymAnimations());
                }
            }
            else
                UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Can't workout anymore");
        }
        else
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
    }

    IEnumerator JuggleCoroutine()
    {
        imageFade.CrossFadeAlpha(1, 0.1f, true);
        yield return new WaitForSeconds(0.1f);
        AudioManager.instance.StopSound();
        Character.instance.PlayAnimation(Constants.GYMJUGGLING, 0);
        Character.instance.PlayCharacterSound(AudioManager.instance.juggle);
        yield return new WaitForSeconds(0.1f);
        imageFade.CrossFadeAlpha(0, 0.1f, true);
        // The clip wait is shortened by the two 0.1 s waits, so with a 2.0 s clip the reward comes
        // 0.1 + 1.8 = 1.9 s after the sound starts.
        yield return new WaitForSeconds(AudioManager.instance.juggle.length - 0.2f);
        // Energy is read again after the animation, so coins and XP are given only if it is still
        // below 95; the energy is added either way.
        if (PlayerPrefs.GetFloat(Constants.GYMROOM_ENERGY) < 95)
        {
            Wallet.instance.IncreaseCoins(5, Wallet.instance.coinStartPosition);
            XpLevel.instance.IncreaseXpValue(Random.Range(10, 15));
        }
        // The integer Random.Range excludes its upper bound, so energy gains are 25 to 29 and XP
        // gains are 10 to 14.
        UIButtonHandler.instance.AddEnergy(Constants.GYMROOM_ENERGY, UIButtonHandler.instance.gymRoomButton, Random.Range(25, 30));
        StartCoroutine(StopGymAnimations());
    }

    public void OnButton_Running()
    {
        // Running also needs the treadmill to be bought; otherwise the purchase panel opens for
        // that item.
        if (UIButtonHandler.instance.IsBought(Constants.TREADMILL))
        {
            if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
            {
                if (PlayerPrefs.GetFloat(Constants.GYMROOM_ENERGY) < 95)
                {
                    if (Character.instance.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE))
                        StartCoroutine(RunningCoroutine());
                    else
                    {

                        StopAllCoroutines();
                        StartCoroutine(StopGymAnimations());
                    }
                }
                else
                    UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Can't workout anymore");
            }
            else
                UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
        else
            UIButtonHandler.instance.ShowItemPurchasePanel(Constants.TREADMILL, true, string.Empty);
    }

    IEnumerator RunningCoroutine()
    {
        imageFade.CrossFadeAlpha(1, 0.1f, true);
        yield return new WaitForSeconds(0.15f);
        tredmillObj.SetActive(true);
        Character.instance.PlayAnimation(Constants.TREADMILL, 0);
        Character.instance.PlayCharacterSound(AudioManager.instance.running);
        AudioManager.instance.StopSound();
        yield return new WaitForSeconds(0.1f);
        imageFade.CrossFadeAlpha(0, 0.1f, true);
        // The sound starts before the 0.1 s wait, so the reward comes at clip length minus 0.2 s.
        yield return new WaitForSeconds(AudioManager.instance.running.length - 0.3f);
        if (PlayerPrefs.GetFloat(Constants.GYMROOM_ENERGY) < 95)
        {
            Wallet.instance.IncreaseCoins(5, Wallet.instance.coinStartPosition);
            XpLevel.instance.IncreaseXpValue(Random.Range(10, 15));
        }
        UIButtonHandler.instance.AddEnergy(Constants.GYMROOM_ENERGY, UIButtonHandler.instance.gymRoomButton, Random.Range(25, 30));
        StartCoroutine(StopGymAnimations());
    }
    
    public void OnButton_Spin()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            if (PlayerPrefs.GetFloat(Constants.GYMROOM_ENERGY) < 95)
            {
                if (Character.instance.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE))
                    StartCoroutine(SpinCoroutine());
                else
                {
                    StopAllCoroutines();
                    StartCoroutine(StopGymAnimations());
                }
            }
            else
                UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Can't workout anymore");
        }
        else
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
    }
    
    IEnumerator SpinCoroutine()
    {
        imageFade.CrossFadeAlpha(1, 0.1f, true);
        AudioManager.instance.StopSound();
        Character.instance.PlayAnimation(Constants.SPIN, 0);
        Character.instance.PlayCharacterSound(AudioManager.instance.backFlip);
        yield return new WaitForSeconds(0.1f);
        imageFade.CrossFadeAlpha(0, 0.1f, true);
        // The back-flip clip plays almost in full (0.1 + length − 0.11 s), then the front-flip
        // clip plays for its whole length before the reward.
        yield return new WaitForSeconds(AudioManager.instance.backFlip.length - 0.11f);
        Character.instance.PlayCharacterSound(AudioManager.instance.frontFlip);
        yield return new WaitForSeconds(AudioManager.instance.frontFlip.length);
        if (PlayerPrefs.GetFloat(Constants.GYMROOM_ENERGY) < 95)
        {
            Wallet.instance.IncreaseCoins(5, Wallet.instance.coinStartPosition);
            XpLevel.instance.IncreaseXpValue(Random.Range(10, 15));
        }
        UIButtonHandler.instance.AddEnergy(Constants.GYMROOM_ENERGY, UIButtonHandler.instance.gymRoomButton, Random.Range(25, 30));
        StartCoroutine(StopGymAnimations());
    }

    /// <summary>
    /// Shared exit for every exercise and every interrupt: fades in, hides the treadmill, sets the
    /// idle animation, stops the character sound, fades out and resumes the AudioManager sound.
    /// </summary>
    IEnumerator StopGymAnimations()
    {
        imageFade.CrossFadeAlpha(1, 0.1f, true);
        yield return new WaitForSeconds(0.15f);
        tredmillObj.SetActive(false);
        Character.instance.PlayAnimation(Constants.IDLE, 0);
        Character.instance.StopCharacterSound();
        yield return new WaitForSeconds(0.2f);
        imageFade.CrossFadeAlpha(0, 0.1f, true);
        AudioManager.instance.PlaySound();
    }

    public void OnButton_FurnitureButton()
    {
        // The flag is read before the window is toggled. While it is set, the exercise buttons
        // come back. Otherwise any exercise is stopped and the buttons are hidden while the window
        // opens.
        if (UIButtonHandler.instance.isFurnitureUpgradeWindowOpen)
        {
            buttonJuggle.SetActive(true);
            buttonRunning.SetActive(true);
        }
        else
        {
            if (!Character.instance.anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE))
            {
                StopAllCoroutines();
                StartCoroutine(StopGymAnimations());
            }
            buttonJuggle.SetActive(false);
            buttonRunning.SetActive(false);
        }


        FurnitureUtils.instance.toggleFurnituresWindow();
    }

}
