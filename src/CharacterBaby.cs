/*
 * Lets the player poke a character and start instrument and dance animations. Each Update first
 * decides, from the open UI panels and the bathroom state, whether touches count. It then raycasts
 * the first touch and picks an animation and sound by the name of the collider hit, acting only
 * while the Animator is idle. Public On_ handlers toggle instrument and dance states; they refuse
 * while the stored sleep flag is 1, and On_Drum1 and On_Dance1 also need a purchase. PlayAnimation
 * sets a trigger and starts coroutines that reveal props, later hide them and grant applause,
 * coins and energy, and all character sounds share one AudioSource.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.Animations;
using System.Collections.Generic;

public class CharacterBaby : MonoBehaviour {

    /// <summary>
    /// Assigned in Start before any early return, so it refers to this component even when Start
    /// then deactivates the object; SplashWater plays its sound through it.
    /// </summary>
    public static CharacterBaby instance;

    /// <summary>
    /// Fetched in Start; every action compares layer 0's current state name against constants
    /// before setting a trigger.
    /// </summary>
    [HideInInspector]
    public Animator anim;
    /// <summary>
    /// Recomputed at the top of every Update from the UI panels and shower state, so any value
    /// written to it elsewhere lasts at most until the next frame.
    /// </summary>
    [NonSerialized]
    public bool canHitCharacter = true;

    //This is for FART
    [HideInInspector]
    public AudioSource audioSource;
    /// <summary>
    /// Spawned by On_Fart at fartTransform's position and rotation, once for each accepted press.
    /// </summary>
    public GameObject particleFart;
    public Transform fartTransform;


    /// <summary>
    /// Its ParticleSystem is played by AnimationHold 1.75 s after the HITFALL state is detected.
    /// </summary>
    public GameObject headStars;
    private float sinceLastInteraction = 0.0f;
    private float actionTimeout;

    // Props

    public GameObject bubblesStick;
    public GameObject brush;

    public GameObject rope;
    public GameObject ropeHandleLeft;
    public GameObject ropeHandleRight;

    public GameObject gloveLeft;
    public GameObject gloveRight;
    /// <summary>
    /// HideProps hides it in every scene except the gym room, where it stays as placed.
    /// </summary>
    public GameObject punchingBag;

    /// <summary>
    /// Set to true by a left-cheek slap; nothing in this class clears it.
    /// </summary>
    public bool tutorial = false;
    private Ray ray;
    private RaycastHit hit;
    /// <summary>
    /// Restricts both touch raycasts, which reach at most 100 units from the camera.
    /// </summary>
    public LayerMask layerMask;

    /// <summary>
    /// Counts head punches accepted while idle; Update plays a swoon on every fourth one and then
    /// resets the count to 0.
    /// </summary>
    public int consecutiveHits = 0;

    [Header("Instruments")]
    public GameObject bubblesBox;
    public GameObject bluesharp;
    /// <summary>
    /// The drum and both drum sticks are the only objects here that a handler passes to
    /// PlayAnimation; On_Drum1 and On_Drum2 reveal them after 0.1 s.
    /// </summary>
    public GameObject drum;
    public GameObject drumStick1;
    public GameObject drumStick2;
    public GameObject flute;
    public GameObject gudalo;
    public GameObject guitar;
    public GameObject harmonica;
    public GameObject harp;
    public GameObject mixer;
    public GameObject piano;
    public GameObject saxophone;
    public GameObject shaker;
    public GameObject synthesizer;
    public GameObject trumpet;
    public GameObject ukulele;
    public GameObject violin;
    public GameObject xylophone;
    public GameObject xylophoneStick1;
    public GameObject xylophoneStick2;

    /// <summary>
    /// Cached once in Start; Update and HideProps compare it with scene constants, while On_Fart
    /// reads the active scene afresh.
    /// </summary>
    private string sceneName;

    private void Start ()
    {
        instance = this;

        audioSource = gameObject.GetComponent<AudioSource>();
        anim = gameObject.GetComponent<Animator>();

        sceneName = SceneManager.GetActiveScene().name;

        // PlayerPrefs.GetInt returns 0 for a missing key, so a new player keeps the character; at
        // or above the threshold the object is deactivated and nothing below runs.
        if (PlayerPrefs.GetInt(Constants.XP_LEVEL) >= Constants.GROWNUP_LEVEL_THRESHOLD)
        {
            this.gameObject.SetActive(false);
            return;
        }

        // Any nonzero sleep flag hides the character outside the bedroom, while the On_ handlers
        // test for exactly 1; there is no return here, so instruments and props are still hidden
        // on the inactive object.
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 0)
        {
            if (SceneManager.GetActiveScene().name != Constants.BEDROOM)
            {
                this.gameObject.SetActive(false);
            }
        }

        // Every instrument and prop starts hidden and reappears only through the delayed
        // ShowInstruments that PlayAnimation starts.
        HideAllInstruments();
        HideProps();
    }

    private void HideProps()
    {
        // Each slot is null-checked, so a scene may leave any of them unassigned.
        if (gloveLeft != null) gloveLeft.SetActive (false);
        if (gloveRight != null) gloveRight.SetActive (false);
        if (brush != null) brush.SetActive (false);
        if (bubblesStick != null) bubblesStick.SetActive (false);
        if (sceneName != Constants.GYMROOM && punchingBag != null) punchingBag.SetActive(false);
        if (rope != null) rope.SetActive (false);
        if (ropeHandleLeft != null) ropeHandleLeft.SetActive (false);
        if (ropeHandleRight != null) ropeHandleRight.SetActive (false);
    }

    void Update ()
    {
        // In the listed room scenes an active level-completed or XP-level panel blocks touches;
        // any other scene allows them, and UIButtonHandler.instance is read only in the listed
        // scenes.
        if (sceneName == Constants.LIVINGROOM || sceneName == Constants.KITCHENROOM || sceneName == Constants.BATHROOM || sceneName == Constants.BEDROOM ||
            sceneName == Constants.GYMROOM || sceneName == Constants.STAGEROOM || sceneName == Constants.PLAYGROUNDROOM)
        {
            if (UIButtonHandler.instance.levelCompletedPanel.activeSelf || UIButtonHandler.instance.xpLevelPanel.activeSelf)
            {
                canHitCharacter = false;
            }
            else
            {
                canHitCharacter = true;
            }
        }
        else
        {
            canHitCharacter = true;
        }

        // Runs after the panel check, so standing in the shower blocks touches in the bathroom
        // whatever the panels show.
        if (sceneName == Constants.BATHROOM && BathRoom.instance.isInShower)
        {
            canHitCharacter = false;
        }

        // Only the first touch is examined; the ray is taken from Input.mousePosition, which Unity
        // fills from that touch when touch-to-mouse simulation is on.
        if (canHitCharacter == true && Input.touchCount > 0)
        {
            sinceLastInteraction = 0; 
            // Built once per frame and reused by the Began and Moved branches; the hit collider's
            // name (Head, Tummy, Chest, LFoot, RFoot, LeftCheek, RightCheek) picks the action, so
            // renaming those scene objects changes what a touch does.
            ray =Camera.main.ScreenPointToRay(Input.mousePosition);

            // First hit comes
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // Perform Punch
                if (Physics.Raycast(ray, out hit, 100, layerMask))
                {
                    // Perform Head Punch
                    if (hit.collider.name == "Head")
                    {
                        // Taps during any non-idle state are ignored and not counted. Example: the
                        // first three accepted hits each play a head punch; on the fourth, 4 % 4
                        // == 0, so the swoon plays and the count returns to 0.
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE))
                        {

                                consecutiveHits += 1;
                            
                            if (consecutiveHits % 4 == 0)
                            {
                                PlayAnimation(Constants.SWOON);
                                PlayCharacterSound(AudioManager.instance.babySwoon);
                                consecutiveHits = 0;
                            }
                            else
                            {
                                PlayAnimation(Constants.HEAD_PUNCH);
                                PlayCharacterSound(AudioManager.instance.babyHeadPunch);
                            }
                        }
                    }

                    // Tickle
                    if (hit.collider.name == "Tummy")
                    {
                        // Tummy and chest also wait until the purchase item panel is closed; head
                        // and feet do not check it.
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE) && !UIButtonHandler.instance.isPurchaseItemPanelOpen)
                        {
                            PlayAnimation(Constants.TICKLING);
                            PlayCharacterSound(AudioManager.instance.tickling);
                        }
                    }

                    // Pamper
                    if (hit.collider.name == "Chest")
                    {
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE) && !UIButtonHandler.instance.isPurchaseItemPanelOpen)
                        {
                            PlayAnimation(Constants.PAMPERING);
                            PlayCharacterSound(AudioManager.instance.pamperingBaby);
                            // Each accepted pamper adds 2 to the living-room energy, passing the
                            // living-room button along, and then adds 1 XP.
                            UIButtonHandler.instance.AddEnergy(Constants.LIVINGROOM_ENERGY, UIButtonHandler.instance.livingRoomButton, 2f);
                            XpLevel.instance.IncreaseXpValue(1);
                        }
                    }

                    // Left Foot punch
                    if (hit.collider.name == "LFoot")
                    {
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE))
                        {
                            // Both feet share one sound and differ only in the animation they
                            // trigger.
                            PlayAnimation(Constants.L_FOOT_PUNCH);
                            PlayCharacterSound(AudioManager.instance.babyFootPunch);
                        }
                    }

                    // Right Foot punch
                    if (hit.collider.name == "RFoot")
                    {
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE))
                        {
                            PlayAnimation(Constants.R_FOOT_PUNCH);
                            PlayCharacterSound(AudioManager.instance.babyFootPunch);
                        }
                    }


                }
            }

            // Swipe over a cheek slaps it
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // The raycast repeats on every frame the finger moves, so dragging across a cheek
                // while idle lands a slap without a separate tap.
                if (Physics.Raycast(ray, out hit, 100, layerMask))
                {
                    // The left cheek plays SLAP_RIGHT and the right cheek plays SLAP_LEFT; both
                    // use the same slap sound.
                    if (hit.collider.name == "LeftCheek" && canHitCharacter)
                    {
                        tutorial = true;
                            canHitCharacter = false;

                            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE))
                        {
                            PlayAnimation(Constants.SLAP_RIGHT);
                            PlayCharacterSound(AudioManager.instance.slap);

                        }
                    }
                    else if (hit.collider.name == "RightCheek" && canHitCharacter)
                    {
                        canHitCharacter = false;
                            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE))
                        {
                            PlayAnimation(Constants.SLAP_LEFT);
                            PlayCharacterSound(AudioManager.instance.slap);
                        }
                    }
                }
            }

            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                canHitCharacter = true;
            }
        }
    }

    /// <summary>
    /// Null-checked like HideProps; called at Start and by AnimationHold shortly before an
    /// instrument or dance state ends.
    /// </summary>
    private void HideAllInstruments()
    {
        if (trumpet != null) trumpet.SetActive(false);
        if (harp != null) harp.SetActive(false);
        if (flute != null) flute.SetActive(false);
        if (guitar != null) guitar.SetActive(false);
        if (piano != null) piano.SetActive(false);
        if (drum != null) drum.SetActive(false);
        if (drumStick1 != null) drumStick1.SetActive(false);
        if (drumStick2 != null) drumStick2.SetActive(false);
        if (mixer != null) mixer.SetActive(false);
        if (ukulele != null) ukulele.SetActive(false);
        if (xylophone != null) xylophone.SetActive(false);
        if (xylophoneStick1 != null) xylophoneStick1.SetActive(false);
        if (xylophoneStick2 != null) xylophoneStick2.SetActive(false);
        if (bluesharp != null) bluesharp.SetActive(false);
        if (harmonica != null) harmonica.SetActive(false);
        if (violin != null) violin.SetActive(false);
        if (gudalo != null) gudalo.SetActive(false);
        if (synthesizer != null) synthesizer.SetActive(false);
        if (saxophone != null) saxophone.SetActive(false);
        if (shaker != null) shaker.SetActive(false);
    }

    /// <summary>
    /// Same pattern as the single-instrument handlers below. With the sleep flag at 1 it opens the
    /// purchase panel with an empty item, false and the text "Wake me up". Otherwise, pressing
    /// while already in this state triggers IDLE, and any other state triggers the instrument. No
    /// object or sound is passed, so PlayAnimation only sets the trigger and starts its timing
    /// coroutines.
    /// </summary>
    public void On_Trumpet()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.TRUMPET))
            {
				PlayAnimation (Constants.IDLE);
            }
            else
            {
                PlayAnimation(Constants.TRUMPET);
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    public void On_Harp()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.HARP))
            {
				PlayAnimation (Constants.IDLE);
            }
            else
            {
                PlayAnimation(Constants.HARP);
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    public void On_Flute()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.FLUTE))
            {
				PlayAnimation (Constants.IDLE);
            }
            else
            {
                PlayAnimation(Constants.FLUTE);
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    public void On_Guitar()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.GUITAR))
            {
				PlayAnimation (Constants.IDLE);
            }
            else
            {
                PlayAnimation(Constants.GUITAR);
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    public void On_Piano()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.PIANO))
            {
				PlayAnimation (Constants.IDLE);
            }
            else
            {
                PlayAnimation(Constants.PIANO);
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    /// <summary>
    /// Checks the purchase first: if DRUM + "1" is not bought, the purchase panel opens for that id
    /// instead. The purchase id and the Animator state share that concatenated name.
    /// </summary>
    public void On_Drum1()
    {
        if (UIButtonHandler.instance.IsBought(Constants.DRUM + "1"))
        {
            if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.DRUM + "1"))
                {
					PlayAnimation (Constants.IDLE);

                    // Stop Character Sound AudioSource
                    audioSource.Stop();
                    AudioManager.instance.PlaySound();

                }
                else
                {
                    // The drum, both sticks and the drum1 clip all appear 0.1 s from now, while
                    // AudioManager's StopSound runs at once; the toggle-off branch above stops
                    // this character's clip and calls PlaySound.
                    PlayAnimation(Constants.DRUM + "1", 0.1f, drum, drumStick1, drumStick2);
                    PlayCharacterSound(AudioManager.instance.drum1, 0.1f);
                    AudioManager.instance.StopSound();
                }
            }
            else
            {
                UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(Constants.DRUM + "1", true, string.Empty);
        }
    }

    /// <summary>
    /// Same flow as On_Drum1 but with the drum2 clip and no purchase check.
    /// </summary>
    public void On_Drum2()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.DRUM + "2"))
            {
				PlayAnimation (Constants.IDLE);

                // Stop Character Sound AudioSource
                audioSource.Stop();
                AudioManager.instance.PlaySound();

            }
            else
            {
                PlayAnimation(Constants.DRUM + "2", 0.1f, drum, drumStick1, drumStick2);
                PlayCharacterSound(AudioManager.instance.drum2, 0.1f);
                AudioManager.instance.StopSound();
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    public void On_Mixer()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.MIXER))
            {
				PlayAnimation (Constants.IDLE);
            }
            else
            {
                PlayAnimation(Constants.MIXER);
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    public void On_Ukulele()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.UKULELE))
                {
					PlayAnimation (Constants.IDLE);
                }
                else
                {
                    PlayAnimation(Constants.UKULELE);
                }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    public void On_Xylophone()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.XYLOPHONE))
            {
				PlayAnimation (Constants.IDLE);
            }
            else
            {
                PlayAnimation(Constants.XYLOPHONE);
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    public void On_BluesHarp()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.BLUESHARP))
            {
				PlayAnimation (Constants.IDLE);
            }
            else
            {
                PlayAnimation(Constants.BLUESHARP);
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    public void On_Harmonica()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.HARMONICA))
            {
				PlayAnimation (Constants.IDLE);
            }
            else
            {
                PlayAnimation(Constants.HARMONICA);
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    public void On_Violin()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.VIOLIN))
                {
					PlayAnimation (Constants.IDLE);
                }
                else
                {
                    PlayAnimation(Constants.VIOLIN);
                }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    public void On_Synthesizer()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.SYNTHESIZER))
                {
					PlayAnimation (Constants.IDLE);
                }
                else
                {
                    PlayAnimation(Constants.SYNTHESIZER);
                }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    public void On_Saxophone()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.SAXOPHONE))
                {
					PlayAnimation (Constants.IDLE);
                }
                else
                {
                    PlayAnimation(Constants.SAXOPHONE);
                }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    public void On_Shaker()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.SHAKER))
            {
				PlayAnimation (Constants.IDLE);
            }
            else
            {
                PlayAnimation(Constants.SHAKER);
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    /// <summary>
    /// Checks the purchase, then the sleep flag, then toggles like On_Drum1. The dance reveals no
    /// objects, and its clip waits 0.3 s while the props wait 0.1 s.
    /// </summary>
    public void On_Dance1()
    {
        if (UIButtonHandler.instance.IsBought(Constants.DANCE_1))
        {
             if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.DANCE_1))
                {
					PlayAnimation (Constants.IDLE);

                    // Stop Character Sound AudioSource
                    audioSource.Stop();
                    AudioManager.instance.PlaySound();

                }
                else
                {
                    PlayAnimation(Constants.DANCE_1, 0.1f);
                    PlayCharacterSound(AudioManager.instance.dance1, 0.3f);
                    AudioManager.instance.StopSound();
                }
            }
            else
            {
                UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(Constants.DANCE_1, true, string.Empty);
        }
    }

    /// <summary>
    /// Same as On_Dance1 without the purchase check; the dance2 clip starts with no delay.
    /// </summary>
    public void On_Dance2()
    {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.DANCE_2))
            {
				PlayAnimation (Constants.IDLE);

                // Stop Character Sound AudioSource
                audioSource.Stop();
                AudioManager.instance.PlaySound();

            }
            else
            {
                PlayAnimation(Constants.DANCE_2, 0.1f);
                PlayCharacterSound(AudioManager.instance.dance2);
                AudioManager.instance.StopSound();
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    /// <summary>
    /// Reads the active scene directly rather than sceneName. Both branches do nothing while the
    /// furniture upgrade window is open or the Animator is not idle. In the bathroom, being in the
    /// toilet, in the shower or brushing also blocks it.
    /// </summary>
    public void On_Fart()
    {
        if (SceneManager.GetActiveScene().name == Constants.BATHROOM)
        {
            if (!UIButtonHandler.instance.isFurnitureUpgradeWindowOpen)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE) && !BathRoom.instance.isInToilet && !BathRoom.instance.isInShower && !BathRoom.instance.isBrushing)
                {
                    PlayAnimation(Constants.FART);
                    PlayCharacterSound(AudioManager.instance.fart);
                    // A new particle object is spawned for each accepted press, and this class
                    // keeps no reference to it.
                    Instantiate(particleFart, fartTransform.position, fartTransform.rotation);
                }
            }
        }
        else
        {
            if (!UIButtonHandler.instance.isFurnitureUpgradeWindowOpen)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE))
                {
                    PlayAnimation(Constants.FART);
                    PlayCharacterSound(AudioManager.instance.fart);
                    Instantiate(particleFart, fartTransform.position, fartTransform.rotation);
                }
            }
        }
    }

    private void GiveEnergyForInstruments()
    {
            // Random.Range with int arguments excludes the upper bound, so it adds 10 to 19
            // energy.
            UIButtonHandler.instance.AddEnergy(Constants.STAGEROOM_ENERGY, UIButtonHandler.instance.stageRoomButton, UnityEngine.Random.Range(10, 20));
    }

    // ---------------------------------- Common Functions --------------------------------------- // 
    public void PlayAnimation(string animation, float delay = 0f, GameObject instrument = null, GameObject prop1 = null, GameObject prop2 = null)
    {
        // Both coroutines start in the same frame as the trigger. Each call starts new ones
        // without stopping earlier ones, so rapid presses can leave several running.
        anim.SetTrigger(animation);
        StartCoroutine(ShowInstruments(delay, instrument, prop1, prop2));
        StartCoroutine(AnimationHold());
    }

    IEnumerator AnimationHold()
    {
        // The 0.3 s pause lets the Animator enter the triggered state before its name is checked;
        // if it has not reached one of the listed states, neither branch runs.
        yield return new WaitForSeconds(0.3f);

        // Sitting + Instruments Play
        if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.BLUESHARP) ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.DANCE_1) ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.DANCE_2) ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.DRUM + "1") ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.DRUM + "2") ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.FLUTE) ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.GUITAR) ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.HARMONICA) ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.HARP) ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.MIXER) ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.PIANO) ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.SAXOPHONE) ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.SHAKER) ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.SYNTHESIZER) ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.TRUMPET) ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.UKULELE) ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.VIOLIN) ||
            anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.XYLOPHONE))
        {
            // Example: for an 8 s state, this waits 7 s after the first 0.3 s pause, so
            // instruments hide about 7.3 s after the press and the applause starts at about 7.5 s.
            yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length - 1f);

            HideAllInstruments();

            yield return new WaitForSeconds(0.2f);

            PlayCharacterSound(AudioManager.instance.applause);

            // Compares the stage-room energy from before this call adds more: at 94 five coins are
            // granted, at 95 none, and the energy rises by 10 to 19 either way.
            if (PlayerPrefs.GetFloat(Constants.STAGEROOM_ENERGY) < 95)
            {
                Wallet.instance.IncreaseCoins(5, Wallet.instance.coinStartPosition);
            }
            UIButtonHandler.instance.AddEnergy(Constants.STAGEROOM_ENERGY, UIButtonHandler.instance.stageRoomButton, UnityEngine.Random.Range(10, 20));

            // Runs after the rewards and pairs with the StopSound call made when a drum or dance
            // starts.
            AudioManager.instance.PlaySound();
        }
        // Head move stars effect
        else if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.HITFALL))
        {
            // The stars and their sound come 1.75 s after HITFALL is detected, about 2.05 s after
            // the trigger.
            yield return new WaitForSeconds(1.75f);

            PlayCharacterSound(AudioManager.instance.headStars);
            headStars.GetComponent<ParticleSystem>().Play();
        }
    }

    IEnumerator ShowInstruments(float delayValue, GameObject instrument, GameObject prop1, GameObject prop2)
    {
        // Null arguments are skipped, so calls without instruments only spend the wait.
        yield return new WaitForSeconds(delayValue);

        if (instrument != null) instrument.SetActive(true);

        if (prop1 != null) prop1.SetActive(true);
        if (prop2 != null) prop2.SetActive(true);
    }

    // sound functions
    public void PlayCharacterSound(AudioClip _audioClip, float delay = 0f)
    {
        // A missing SOUND key reads as 0, so character sounds stay off until it is 1; while off,
        // no coroutine starts and the delay has no effect.
        if (PlayerPrefs.GetInt(Constants.SOUND) == 1)
        {
            StartCoroutine(PlayCharacterSoundCoroutine(_audioClip, delay));
        }
    }

    IEnumerator PlayCharacterSoundCoroutine(AudioClip _audioClip, float delay)
    {
        yield return new WaitForSeconds(delay);

        // All character sounds share this one AudioSource, so assigning a new clip cuts off
        // whatever was playing.
        audioSource.clip = _audioClip;
        // Only a clip named exactly Sleep loops; it keeps looping until another clip replaces it
        // or StopCharacterSound runs.
        if (_audioClip.name == "Sleep")
        {
            audioSource.loop = true;
        }
        else
        {
            audioSource.loop = false;
        }

        audioSource.Play();

    }

    public void StopCharacterSound()
    {
        // stop a raw sound / channel
        audioSource.Stop();
        // Loop is cleared along with the stop, leaving the source one-shot until another Sleep
        // clip is played.
        audioSource.loop = false;
    }

    // For Shower
    public void SplashWater()
    {
        BathRoom.instance.splashWaterVFX();
        // Plays through the static instance rather than this component, so it depends on instance
        // pointing at this character.
        instance.PlayCharacterSound(AudioManager.instance.splashing);
    }

}
