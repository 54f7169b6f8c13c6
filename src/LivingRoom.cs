/*
 * Runs the living room's interactive features. These are a wheel of fortune opened after a
 * rewarded video, two scare animations (balloon pop and spider) that pay coins, XP and living-room
 * energy, and buttons that hand off to the furniture window, puzzle and wardrobe. A spin takes its
 * prize from a fixed order whose position persists in PlayerPrefs and rotates the wheel for ten
 * seconds. A coroutine then shows the prize panel and applies that Prize's reward. The canSpin
 * flag carries state between spin calls, and objectsToHide and hideObjectsOnAnimation are switched
 * off and back on around each overlay or animation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LivingRoom : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so a script reading it before this object's Start runs sees null.
    /// </summary>
    public static LivingRoom instance;                                          // Make this a Singleton.

    public GameObject panelAnimations;                                          // The Animations panel that opens/closes.
    public GameObject balloon_Pop;                                              // Wait for the balloon pop animation to end before showing the character's animation.
    public GameObject roomSpecificCanvas;                                       // Make the canvas inactive so the WOF can be shown on the foreground.

    // WHEEL OF FORTUNE.
    [Header("Wheel Of Forutne")]
    public Prize[] prizes;                                                      // The possible prize list.
    public GameObject panelPrizeReceived;                                       // The Prize received panel.

    public Image imagePrize;                                                    // Image component of the received reward.
    public Text textPrize;                                                      // Text component of the received reward.

    public GameObject wheelOfFortune;                                           // WOF main panel.
    public GameObject wheelToRotate;                                            // The WOF sprite on the WOF panel.
    public Image imageSpinBG;                                                   // The beam background image.
    public GameObject buttonSpin;                                               // The SPIN button that opens the WOF panel.

    public GiftAnimation gift;                                                  // Animate the gift reward image when the WOF closes.
    public bool isWheelOfFortunePanelActive;                                    // Is the WOF panel open.

    public GameObject[] objectsToHide;                                          // Objects to hide/show when the WOF opens/closes.

    private float targetAngle;                                                  // The final angle to target so the wheel stops on the current prize.
    private int currentPrize;                                                   // The current prize.

    private int[] mostCommonPrizePosition = new int[1] { 0 };                   // The following arrangement makes for a common/rare/epic/legendary prize arrangement in the list.
    private int[] commonPrizePositions = new int[] { 3, 5, 7 };
    private int[] rarePrizePositions = new int[] { 2, 6, 9 };
    private int[] epicPrizePositions = new int[] { 4, 8 };
    private int[] legendaryPrizePositions = new int[] { 1 };

    /// <summary>
    /// Each entry is an index into prizes, and the wheel has ten 36-degree segments, so values run
    /// 0 to 9. Entry n is awarded on spin n of a 13-spin cycle, so the third spin gives prize 9.
    /// </summary>
    private int[] predefinedPrizeOrder = new int[] { 0, 0, 9, 4, 7, 7, 3, 3, 3, 5, 6, 8, 1 };    // The order in which prizes are distributed, one entry per spin.

    private bool isAnimationsOpen;                                              // Is the Animations stsrip open.
    /// <summary>
    /// Cleared by SpinCoroutine and set again once the prize panel is shown, so taps during the
    /// 10.5 second wait are ignored.
    /// </summary>
    private bool canSpin = true;                                                // Wait for the wheel to stop before spinning again.

    [Space]
    public GameObject[] hideObjectsOnAnimation;                                 // The foreground objects to hide when a character animation takes place.
    [Space]
    public GameObject spider;                                                   // The spider object.
    public GameObject spiderWeb;                                                // The line renderer composing the spider web.
    [Space]
    public Transform[] webSwingPositions;                                       // The intermediary path the spider will take on the way back up.

    /// <summary>
    /// Captured on each spider button press so the coroutine can put the spider back there after
    /// its path animation.
    /// </summary>
    Vector3 spiderOriginPos;                                                    //  The spider's original position.

    /// <summary>
    /// The colour is set to white, then faded with zero duration. This leaves the beam invisible at
    /// start but keeps its base alpha at 1, so the later fade to 1 in OnRewardVideoCompleted makes
    /// it fully opaque.
    /// </summary>
    void Start()
    {
        instance = this;
        imageSpinBG.color = Color.white;
        imageSpinBG.CrossFadeAlpha(0f, 0f, true);
    }

    /// <summary>
    /// isFurnitureUpgradeWindowOpen is read before toggleFurnituresWindow runs, so the branch acts
    /// on the state before the toggle. When the flag is set, the room canvas and gift come back and
    /// the beam is hidden again; otherwise both are hidden.
    /// </summary>
    public void OnButton_FurnitureButton()
    {
        if (UIButtonHandler.instance.isFurnitureUpgradeWindowOpen)
        {
            roomSpecificCanvas.SetActive(true);

            gift.gameObject.SetActive(true);
            // Start is called directly so the gift restarts its animation each time it is shown
            // again.
            gift.GetComponent<GiftAnimation>().Start();
            imageSpinBG.CrossFadeAlpha(0f, 0f, true);
        }
        else
        {
            gift.gameObject.SetActive(false);
            roomSpecificCanvas.SetActive(false);
        }

        FurnitureUtils.instance.toggleFurnituresWindow();
    }

    public void OnButton_Puzzle()
    {
        UIButtonHandler.instance.OnButton_LoadLevel(Constants.PUZZLE);
    }

    public void OnButton_Wardrobe()
    {
        // A missing IS_SLEEPING key reads as 0, which counts as awake. The current scene name is
        // stored under PREVIOUS_LOADED_SCENE before the wardrobe scene replaces it.
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            PlayerPrefs.SetString(Constants.PREVIOUS_LOADED_SCENE, SceneManager.GetActiveScene().name);
            SceneManager.LoadScene(Constants.WARDROBE);
        }
        else
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
    }

    public void OnRewardVideoCompleted()
    {
        imageSpinBG.CrossFadeAlpha(1f, 0.3f, true);
        wheelOfFortune.SetActive(true);
        buttonSpin.SetActive(true);

        // Collapses the prize panel to zero scale so a panel left from an earlier spin is not
        // shown over the freshly opened wheel.
        iTween.ScaleTo(panelPrizeReceived, Vector3.zero, 0.35f);
        foreach (GameObject go in objectsToHide)
            go.SetActive(false);
        isWheelOfFortunePanelActive = true;
    }

    public void OnButton_Spin()
    {
        if (canSpin)
        {
            buttonSpin.SetActive(false);

            #region Get predefined Prize.

            // The stored value is the position in predefinedPrizeOrder for the next spin, and it
            // defaults to 0 for a new player. It wraps after the last entry: position 12 awards
            // prize 1 and stores 0.
            int spinIndex = PlayerPrefs.GetInt(Constants.NUMBER_OF_SPINS, 0);
            currentPrize = predefinedPrizeOrder[spinIndex];

            spinIndex++;
            if (spinIndex >= predefinedPrizeOrder.Length) spinIndex = 0;
            PlayerPrefs.SetInt(Constants.NUMBER_OF_SPINS, spinIndex);

            #endregion


            // Calculate final angle to target.
            targetAngle = -36 * currentPrize;
            // Prize k sits at -36*k degrees, and DeltaAngle gives the shortest signed turn from
            // the current z angle to it, between -180 and 180. For prize 3 from 0 degrees, the
            // target is -108 and rotAmount is -108.
            float rotAmount = Mathf.DeltaAngle(wheelToRotate.transform.eulerAngles.z, targetAngle);

            Hashtable hash = new Hashtable();
            hash.Add("easetype", iTween.EaseType.easeOutQuint);
            // Subtracting 2160 adds six full turns (6 x 360) that do not change where the wheel
            // stops. For example, -108 - 2160 = -2268 still lands on -108.
            hash.Add("amount", new Vector3(0, 0, rotAmount - 2160));            // 2160 for spinning (or could be any amount)  
            // Ten seconds of ease-out rotation; SpinCoroutine waits 10.5 seconds so the prize
            // appears only after the wheel stops.
            hash.Add("time", 10);

            // Rotate using equations with less degrees of turns
            iTween.RotateAdd(wheelToRotate, hash);

            // StartCoroutine runs SpinCoroutine up to its first yield at once, so canSpin is
            // already false when this method returns.
            StartCoroutine(SpinCoroutine());
        }
    }

    IEnumerator SpinCoroutine()
    {
        canSpin = false;
        yield return new WaitForSeconds(10.5f);

        // currentPrize was set in OnButton_Spin and cannot change during the wait, because canSpin
        // blocks another spin.
        GiveWheelOfFortuneReward(prizes[currentPrize].GetSprite(), prizes[currentPrize].GetText());
        canSpin = true;
    }

    /// <summary>
    /// Hides the wheel, fills the prize panel, applies the reward and scales the panel up over 0.35
    /// seconds. The _textPrize checks depend on Prize.GetText returning the potion constants as
    /// labels.
    /// </summary>
    public void GiveWheelOfFortuneReward(Sprite _spritePrize, string _textPrize)
    {
        wheelOfFortune.SetActive(false);
        imagePrize.sprite = _spritePrize;
        imagePrize.preserveAspect = true;
        textPrize.text = _textPrize;

        #region Make sure that we don't get the same prize.

        // The unlocked keys are checked before GiveReward runs, because GiveReward sets them on a
        // first win. In the other order, a first potion win would already look like a repeat. On a
        // repeat, the panel shows prizes[6] or prizes[8] instead.
        if (_textPrize == Constants.POTION_HUNGRY && PlayerPrefs.HasKey(Constants.POTION_HUNGRY + "unlocked"))
        {
            textPrize.text = prizes[6].GetText();
            imagePrize.sprite = prizes[6].GetSprite();
        }

        if (_textPrize == Constants.POTION_ENERGY && PlayerPrefs.HasKey(Constants.POTION_ENERGY + "unlocked"))
        {
            textPrize.text = prizes[6].GetText();
            imagePrize.sprite = prizes[6].GetSprite();
        }

        if (_textPrize == Constants.POTION_MAX && PlayerPrefs.HasKey(Constants.POTION_MAX + "unlocked"))
        {
            textPrize.text = prizes[8].GetText();
            imagePrize.sprite = prizes[8].GetSprite();
        }

        #endregion
        // Applies the reward of the prize the wheel landed on, independent of the panel
        // substitution above; Prize.GiveReward itself turns a repeated potion into coins.
        prizes[currentPrize].GiveReward();
        iTween.ScaleTo(panelPrizeReceived, Vector3.one, 0.35f);
    }

    /// <summary>
    /// Restores the hidden objects and shrinks the prize panel as closing does. Instead of
    /// restarting the gift, it requests another gift-package rewarded video.
    /// </summary>
    public void OnButton_SpinAgain()
    {
        foreach (GameObject go in objectsToHide)
            go.SetActive(true);

        imageSpinBG.CrossFadeAlpha(0f, 0.35f, true);
        buttonSpin.SetActive(false);
        iTween.ScaleTo(panelPrizeReceived, Vector3.zero, 0.35f);
        isWheelOfFortunePanelActive = false;

        AdvertisementManager.instance.ShowGiftPackageRewardedVideo();
    }

    public void OnButton_CloseWheelOfFortune()
    {
        foreach (GameObject go in objectsToHide)
            go.SetActive(true);

        imageSpinBG.CrossFadeAlpha(0f, 0.35f, true);
        buttonSpin.SetActive(false);
        iTween.ScaleTo(panelPrizeReceived, Vector3.zero, 0.35f);

        gift.RestartAll();

        isWheelOfFortunePanelActive = false;
    }

    /// <summary>
    /// The Animator's Open bool follows isAnimationsOpen, which flips after each press, so presses
    /// alternate between opening and closing the panel.
    /// </summary>
    public void OnButton_OpenAnimations()
    {
        UIButtonHandler.instance.PlayButtonSound();

        if (!isAnimationsOpen)
            panelAnimations.GetComponent<Animator>().SetBool("Open", true);
        else
            panelAnimations.GetComponent<Animator>().SetBool("Open", false);

        isAnimationsOpen = !isAnimationsOpen;
    }

    public void OnButton_Ballon()
    {
        // Plays only while the character is awake and living-room energy is under 95; otherwise a
        // message panel gives the reason.
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            if (PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY) < 95f)
                StartCoroutine(BalloonCoroutine());
            else
                UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Can't play anymore");
        }
        else
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
    }

    IEnumerator BalloonCoroutine()
    {
        AudioManager.instance.StopSound();

        foreach (GameObject go in hideObjectsOnAnimation)
            go.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        balloon_Pop.SetActive(true);

        yield return new WaitForSeconds(2f);
        Character.instance.PlayCharacterSound(AudioManager.instance.scared, 0f);

        Character.instance.anim.SetTrigger(Constants.SCARED);

        // Waiting scared.length keeps the popped balloon on screen for exactly the length of the
        // scared reaction.
        yield return new WaitForSeconds(AudioManager.instance.scared.length);
        balloon_Pop.SetActive(false);

        // Energy is checked again after the animation, and coins and XP are paid only if it is
        // still under 95. Integer Random.Range excludes its maximum, so XP is 8 or 9.
        if (PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY) < 95f)
        {
            Wallet.instance.IncreaseCoins(5, Wallet.instance.coinStartPosition);
            XpLevel.instance.IncreaseXpValue(Random.Range(8, 10));
        }

        // Energy is added whether or not coins were paid; the integer range gives 15 to 19.
        UIButtonHandler.instance.AddEnergy(Constants.LIVINGROOM_ENERGY, UIButtonHandler.instance.livingRoomButton, Random.Range(15, 20));

        yield return new WaitForSeconds(0.3f);
        foreach (GameObject go in hideObjectsOnAnimation)
            go.SetActive(true);
        imageSpinBG.CrossFadeAlpha(0f, 0f, true);

        yield return new WaitForSeconds(0.5f);
        // Resumes the background audio stopped at the start, half a second after the foreground
        // returns.
        AudioManager.instance.PlaySound();
    }

    public void OnButton_SpiderScare()
    {
        // Saved on every press, including presses that are then refused.
        spiderOriginPos = spider.transform.localPosition;

        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            if (PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY) < 95f)
                StartCoroutine(SpiderScareCoroutine());
            else
                UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Can't play anymore");
        }
        else
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
    }

    IEnumerator SpiderScareCoroutine()
    {
        AudioManager.instance.StopSound();

        foreach (GameObject go in hideObjectsOnAnimation)
            go.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        spider.SetActive(true);
        spiderWeb.SetActive(true);

        // Animate spider down.
        iTween.MoveTo(spider, iTween.Hash("x", 0f, "y", 0f, "time", 2.5f));

        // Matches the 2.5 second descent, so the upward path starts from the bottom.
        yield return new WaitForSeconds(2.5f);

        // Animate spider up.
        iTween.MoveTo(spider, iTween.Hash("path", webSwingPositions, "looptype", "none", "time", AudioManager.instance.scared.length, "easetype", "linear"));
        // The upward path and the scared sound both last scared.length, so the spider reaches the
        // top as the sound ends.
        Character.instance.PlayCharacterSound(AudioManager.instance.scared, 0f);

        Character.instance.anim.SetTrigger(Constants.SCARED);

        yield return new WaitForSeconds(AudioManager.instance.scared.length);
        spider.SetActive(false);
        spiderWeb.SetActive(false);

        // Same energy recheck as the balloon: coins and XP only while still under 95.
        if (PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY) < 95f)
        {
            Wallet.instance.IncreaseCoins(5, Wallet.instance.coinStartPosition);
            XpLevel.instance.IncreaseXpValue(Random.Range(8, 10));
        }

        UIButtonHandler.instance.AddEnergy(Constants.LIVINGROOM_ENERGY, UIButtonHandler.instance.livingRoomButton, Random.Range(15, 20));

        yield return new WaitForSeconds(0.3f);
        foreach (GameObject go in hideObjectsOnAnimation)
            go.SetActive(true);
        imageSpinBG.CrossFadeAlpha(0f, 0f, true);

        // Reset spider scare elements.
        spider.transform.localPosition = spiderOriginPos;
        // The web line is reset to two points: the spider's origin and (0, 0, -100).
        Vector3[] resetPos = new Vector3[] { spiderOriginPos, -Vector3.forward * 100 };
        spiderWeb.GetComponent<LineRenderer>().SetPositions(resetPos);

        yield return new WaitForSeconds(0.5f);
        AudioManager.instance.PlaySound();
    }
}
