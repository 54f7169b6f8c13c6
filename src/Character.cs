/*
 * Drives the on-screen pet character. It reads saved need levels and the sleep flag from
 * PlayerPrefs, turns taps on named body colliders into reaction animations and sounds, and offers
 * public On_ methods that toggle instrument, dance and fart animations. PlayAnimation is the
 * shared path for animations: it stops the current character sound, sets an Animator trigger, then
 * starts ShowInstruments to reveal props after a delay and AnimationHold to end performances with
 * hidden props, applause, coins and stage energy. Character clips go through PlayCharacterSound,
 * which keeps one pending clip coroutine, so it must be called after PlayAnimation or the new clip
 * is stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Expects an Animator and an AudioSource on the same GameObject; both are fetched in Start.
/// </summary>
public class Character : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, so the last Character to start is the one stored.
    /// </summary>
    public static Character instance;

    [HideInInspector]
    public Animator anim;
    [HideInInspector]
    public AudioSource audioSource;

    //Particles
    public GameObject particleFart;
    public Transform fartTransform;
    public GameObject headStars;

    /// <summary>
    /// Seconds since the last touch or idle check; Update compares it with actionTimeout.
    /// </summary>
    float sinceLastInteraction;
    /// <summary>
    /// 15 seconds until the first idle check, then 17 for every later one once an idle action has
    /// played.
    /// </summary>
    float actionTimeout;
    [System.NonSerialized]
    public bool canHitCharacter=true;
    public GameObject bubblesStick;
    public GameObject brush;
    public GameObject rope;
    public GameObject ropeHandleLeft, ropeHandleRight;
    public GameObject gloveLeft, gloveRight, punchingBag;

    /// <summary>
    /// Only written in this class, by the left-cheek branch.
    /// </summary>
    public bool tutorial;
    Ray ray;
    RaycastHit hit;
    /// <summary>
    /// Limits the tap raycast to colliders on these layers.
    /// </summary>
    public LayerMask layerMask;
    /// <summary>
    /// Counts head and cheek hits made while idle; every fourth one swoons and resets it to zero.
    /// </summary>
    public float consecutiveHits;

    [Header("Instruments")]
    // Instruments
    public GameObject bluesharp;
    public GameObject drum, drumStick1, drumStick2;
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
    public GameObject xylophone, xylophoneStick1, xylophoneStick2;

    [Header("Costumes")]
    // Costumes
    public GameObject costumeFairyWings;
    public GameObject costumeFairyDress;
    public GameObject costumeDiva;
    public GameObject costumePrincess;

    /// <summary>
    /// Active scene name cached in Start; the room checks in Update and HideProps compare against
    /// it.
    /// </summary>
    string sceneName;

    /// <summary>
    /// True after an Idle2 round; a need animation can only play while this is true, so needs and
    /// Idle2 alternate.
    /// </summary>
    bool playIdle2;
    bool animationPickToggler;

    AudioClip[] audioAnimationTriggers;

    /// <summary>
    /// Handles to the running fade and sound coroutines, so a new call can stop the previous one.
    /// </summary>
    Coroutine changeLayerStateCoroutine, soundCoroutine;

    /// <summary>
    /// Caches components and the scene name, applies the saved sleep and need state, then hides
    /// every instrument and prop.
    /// </summary>
    private void Start() {
        instance = this;
        audioSource = GetComponent<AudioSource>();
        actionTimeout = 15f;
        anim = GetComponent<Animator>();
        sceneName = SceneManager.GetActiveScene().name;

        // isSleeping
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 0) {
            if (SceneManager.GetActiveScene().name != Constants.BEDROOM) {
                gameObject.SetActive(false);
            }
        }
        // bedroom energy is very high
        if (PlayerPrefs.GetFloat(Constants.BEDROOM_ENERGY) > 90f) { 
            // Check if current scene is not bedroom
            if (SceneManager.GetActiveScene().name != Constants.BEDROOM) { 
                // And toilet energy is low
                if (PlayerPrefs.GetFloat(Constants.BATHROOM_ENERGY) < 10f) { 
                    PlayAnimation(Constants.TOILET);
                    PlayCharacterSound(AudioManager.instance.goToToilet);
                    DialogueBalloon.instance.ShowDialogue("Take me to toilet");
                }
            }
        }

        // Hide all instruments first
        HideAllInstruments();
        // Hide all props
        HideProps();
    }

    /// <summary>
    /// Deactivates every assigned prop and skips fields left unassigned; the punching bag keeps its
    /// state in the gym room.
    /// </summary>
    void HideProps() {
        if (gloveLeft != null) {
            gloveLeft.SetActive(false);
        }
        if (gloveRight != null) {
            gloveRight.SetActive(false);
        }
        if (brush != null) {
            brush.SetActive(false);
        }
        if (bubblesStick != null) {
            bubblesStick.SetActive(false);
        }
        if (sceneName != Constants.GYMROOM && punchingBag != null) {
            punchingBag.SetActive(false);
        }
        if (rope != null) {
            rope.SetActive(false);
        }
        if (ropeHandleLeft != null) {
            ropeHandleLeft.SetActive(false);
        }
        if (ropeHandleRight != null) {
            ropeHandleRight.SetActive(false);
        }
    }

    /// <summary>
    /// Runs three stages each frame: the idle timer, then the recomputation of canHitCharacter,
    /// then tap handling on the first touch.
    /// </summary>
    private void Update() {

        sinceLastInteraction += Time.deltaTime;

        if (sinceLastInteraction >= actionTimeout) {
            // Acts only while the base layer is in Idle, the character is awake and the scene is
            // not the bedroom, kitchen or bathroom; otherwise the timer just resets below.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE) && PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1 && sceneName != Constants.BEDROOM && sceneName != Constants.KITCHENROOM && sceneName != Constants.BATHROOM) {
                // Instantiate lists
                List<string> animNames = new List<string>();
                List<AudioClip> audioClips = new List<AudioClip>();
                List<string> dialogueTexts = new List<string>();
                // Hungry
                if (PlayerPrefs.GetFloat(Constants.KITCHENROOM_ENERGY) < 30f) {
                    animNames.Add(Constants.HUNGRY);
                    audioClips.Add(AudioManager.instance.hunger);
                    dialogueTexts.Add("I am hungry.Feed me");
                }
                // Sad
                if (PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY) < 30f) {
                    animNames.Add(Constants.SAD);
                    audioClips.Add(AudioManager.instance.sad);
                    dialogueTexts.Add("Let’s have fun");
                }
                // Toilet
                if (PlayerPrefs.GetFloat(Constants.BATHROOM_ENERGY) < 30f) {
                    animNames.Add(Constants.TOILET);
                    audioClips.Add(AudioManager.instance.goToToilet);
                    dialogueTexts.Add("Take me to toilet");
                }
                // Bedroom
                if (PlayerPrefs.GetFloat(Constants.BEDROOM_ENERGY) < 30f) {
                    animNames.Add(Constants.YAWN);
                    audioClips.Add(AudioManager.instance.yawn);
                    dialogueTexts.Add("Put me to bed, I am sleepy!");
                }
                // Play it
                if (animNames.Count > 0 && !anim.GetAnimatorTransitionInfo(0).anyState && playIdle2) {
                    int index = Random.Range(0, animNames.Count);
                    PlayAnimation(animNames[index]);
                    PlayCharacterSound(audioClips[index]);
                    DialogueBalloon.instance.ShowDialogue(dialogueTexts[index]);
                    playIdle2 = false;
                }
                else {
                    PlayAnimation(Constants.IDLE2);
                    PlayCharacterSound(AudioManager.instance.idle2);
                    playIdle2 = true;
                }
                // clear lists
                animNames.Clear();
                audioClips.Clear();
                dialogueTexts.Clear();

                // After the first idle action the gap grows to 17 seconds and stays there.
                actionTimeout = 17f;
            }
            // Reset even when nothing played, so a blocked check waits a full timeout before
            // trying again.
            sinceLastInteraction = 0f;
        }

        // In these rooms taps are blocked while the level-completed or XP panel is open; every
        // other scene allows them.
        if (sceneName == Constants.LIVINGROOM || sceneName == Constants.KITCHENROOM || sceneName == Constants.BATHROOM || sceneName == Constants.BEDROOM || sceneName == Constants.GYMROOM || sceneName == Constants.STAGEROOM || sceneName == Constants.PLAYGROUNDROOM) {
            if (UIButtonHandler.instance.levelCompletedPanel.activeSelf || UIButtonHandler.instance.xpLevelPanel.activeSelf) {
                canHitCharacter = false;
            }
            else {
                canHitCharacter = true;
            }
        }
        else {
            canHitCharacter = true;
        }
        //If player in the bathroom for shower, disable character box collider head, cheeks, tummy, feet
        if (sceneName == Constants.BATHROOM && BathRoom.instance.isInShower) {
            canHitCharacter = false;
        }

        if (canHitCharacter && Input.touchCount > 0) //If there is atleast one touch  
        {
            // Any touch restarts the idle timer, whether or not it lands on a body part.
            sinceLastInteraction = 0f;
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Only the Began phase of touch 0 can hit, so one press gives one reaction; Ended or
            // Canceled re-enables hits.
            if (Input.GetTouch(0).phase == TouchPhase.Began) {
                // The ray reaches at most 100 units and only sees layers in layerMask.
                if (Physics.Raycast(ray, out hit, 100f, layerMask)) {
                    // Body parts are told apart by collider GameObject name, so renaming Head,
                    // LeftCheek, RightCheek, Tummy, Feet or Chest silences that part.
                    if (hit.collider.name == "Head" && canHitCharacter) {
                        canHitCharacter = false;
                        // Hits while another animation plays are ignored and do not count.
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE)) {
                            consecutiveHits += 1f;
                            // Example: hits one to three play HEAD_PUNCH or a slap; the fourth, 4
                            // % 4 == 0, plays SWOON and the count returns to 0. Head and cheek
                            // hits share the counter.
                            if (consecutiveHits % 4 == 0f) {
                                PlayAnimation(Constants.SWOON);
                                PlayCharacterSound(AudioManager.instance.swoon);
                                consecutiveHits = 0f;
                            }
                            else {
                                PlayAnimation(Constants.HEAD_PUNCH);
                                PlayCharacterSound(AudioManager.instance.shortHeadPunch);
                                if (PlayerPrefs.GetInt(Constants.SOUND) == 1) {
                                    // PlayOneShot leaves audioSource.clip alone, so this clip
                                    // layers over the punch sound; it checks the SOUND setting
                                    // itself because it does not go through PlayCharacterSound.
                                    audioSource.PlayOneShot(AudioManager.instance.hey);
                                }
                            }
                        }
                    }
                    else if (hit.collider.name == "LeftCheek" && canHitCharacter) {
                        tutorial = true;
                        canHitCharacter = false;
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE)) {
                            consecutiveHits += 1f;
                            if (consecutiveHits % 4f == 0f) {
                                PlayAnimation(Constants.SWOON);
                                PlayCharacterSound(AudioManager.instance.swoon);
                                consecutiveHits = 0f;
                            }
                            else {
                                // The left cheek triggers SLAP_RIGHT and the right cheek
                                // SLAP_LEFT.
                                PlayAnimation(Constants.SLAP_RIGHT);
                                PlayCharacterSound(AudioManager.instance.slap);
                            }
                        }
                    }
                    else if (hit.collider.name == "RightCheek" && canHitCharacter) {
                        canHitCharacter = false;
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE)) {
                            consecutiveHits += 1f;
                            if (consecutiveHits % 4f == 0f) {
                                PlayAnimation(Constants.SWOON);
                                PlayCharacterSound(AudioManager.instance.swoon);
                                consecutiveHits = 0f;
                            }
                            else {
                                PlayAnimation(Constants.SLAP_LEFT);
                                PlayCharacterSound(AudioManager.instance.slap);
                            }
                        }
                    }
                    else if (hit.collider.name == "Tummy" && canHitCharacter) {
                        canHitCharacter = false;
                        // Tummy hits also wait for the purchase panel to close and never count
                        // toward a swoon.
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE) && !UIButtonHandler.instance.isPurchaseItemPanelOpen) {
                            PlayAnimation(Constants.SHORT_STOMACH_PUNCH);
                            PlayCharacterSound(AudioManager.instance.shortStomachPunch);
                        }
                    }
                    else if (hit.collider.name == "Feet" && canHitCharacter) {
                        canHitCharacter = false;
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE)) {
                            PlayAnimation(Constants.LEGS_PUNCH);
                            PlayCharacterSound(AudioManager.instance.legsPunch);
                        }
                    }
                    else if (hit.collider.name == "Chest" && canHitCharacter) {
                        canHitCharacter = false;
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE)) {
                            // Background music stops for the pampering clip, and ContiniueMusic
                            // restarts it after the clip's length.
                            AudioManager.instance.StopSound();
                            StartCoroutine(ContiniueMusic());
                            PlayAnimation(Constants.PAMPERING);
                            PlayCharacterSound(AudioManager.instance.pamperingGrownUp);
                            // Each chest pat adds 2 living room energy and 1 XP.
                            UIButtonHandler.instance.AddEnergy(Constants.LIVINGROOM_ENERGY, UIButtonHandler.instance.livingRoomButton, 2f);
                            XpLevel.instance.IncreaseXpValue(1);
                        }
                    }
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) {
                canHitCharacter = true;
            }
        }
    }

    /// <summary>
    /// Restarts background music once the pampering clip has had time to play; it keeps waiting
    /// even if another sound replaces that clip.
    /// </summary>
    IEnumerator ContiniueMusic() {
        yield return new WaitForSeconds(AudioManager.instance.pamperingGrownUp.length);
        AudioManager.instance.PlaySound();
    }

    /// <summary>
    /// Deactivates every assigned instrument and stick and skips unassigned fields; AnimationHold
    /// also calls it when a performance nears its end.
    /// </summary>
    void HideAllInstruments() {
        if (trumpet != null) {
            trumpet.SetActive(false);
        }
        if (harp != null) {
            harp.SetActive(false);
        }
        if (flute != null) {
            flute.SetActive(false);
        }
        if (guitar != null) {
            guitar.SetActive(false);
        }
        if (piano != null) {
            piano.SetActive(false);
        }
        if (drum != null) {
            drum.SetActive(false);
        }
        if (drumStick1 != null) {
            drumStick1.SetActive(false);
        }
        if (drumStick2 != null) {
            drumStick2.SetActive(false);
        }
        if (mixer != null) {
            mixer.SetActive(false);
        }
        if (ukulele != null) {
            ukulele.SetActive(false);
        }
        if (xylophone != null) {
            xylophone.SetActive(false);
        }
        if (xylophoneStick1 != null) {
            xylophoneStick1.SetActive(false);
        }
        if (xylophoneStick2 != null) {
            xylophoneStick2.SetActive(false);
        }
        if (bluesharp != null) {
            bluesharp.SetActive(false);
        }
        if (harmonica != null) {
            harmonica.SetActive(false);
        }
        if (violin != null) {
            violin.SetActive(false);
        }
        if (gudalo != null) {
            gudalo.SetActive(false);
        }
        if (synthesizer != null) {
            synthesizer.SetActive(false);
        }
        if (saxophone != null) {
            saxophone.SetActive(false);
        }
        if (shaker != null) {
            shaker.SetActive(false);
        }
    }

    // ================= Animation Pick Triggers ===========================

    public void On_Trumpet() {
        // Each On_ method is a toggle: pressing it while already in that state returns to Idle,
        // otherwise it triggers the state. While sleeping it opens the item panel with only a
        // wake-up message.
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.TRUMPET)) {
                PlayAnimation(Constants.IDLE);
            }
            else {
                PlayAnimation(Constants.TRUMPET);
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }
    public void On_Harp() {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.HARP)) {
                PlayAnimation(Constants.IDLE);
            }
            else {
                PlayAnimation(Constants.HARP);
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }
    public void On_Flute() {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.FLUTE)) {
                PlayAnimation(Constants.IDLE);
            }
            else {
                PlayAnimation(Constants.FLUTE);
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }
    public void On_Guitar() {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.GUITAR)) {
                PlayAnimation(Constants.IDLE);
            }
            else {
                PlayAnimation(Constants.GUITAR);
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }
    public void On_Piano() {
        // The purchase check comes before the sleep check, so an unbought piano opens the shop
        // even while sleeping.
        if (UIButtonHandler.instance.IsBought(Constants.PIANO)) {
            if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.PIANO)) {
                    PlayAnimation(Constants.IDLE);
                    // audioSource.Stop ends the instrument clip and PlaySound resumes the
                    // background music.
                    audioSource.Stop();
                    AudioManager.instance.PlaySound();
                }
                else {
                    // Starting shows the piano and plays its clip after 0.1 s and mutes the
                    // background music.
                    PlayAnimation(Constants.PIANO, 0.1f, piano);
                    PlayCharacterSound(AudioManager.instance.piano, 0.1f);
                    AudioManager.instance.StopSound();
                }
            }
            else {
                UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(Constants.PIANO, true, string.Empty);
        }
    }
    public void On_Drum1() {
        // The key DRUM plus "1" serves as the purchase item, the trigger and the state name.
        if (UIButtonHandler.instance.IsBought(Constants.DRUM + "1")) {
            if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.DRUM + "1")) {
                    PlayAnimation(Constants.IDLE);
                    audioSource.Stop();
                    AudioManager.instance.PlaySound();
                }
                else {
                    // The drum and both sticks appear together after 0.1 s.
                    PlayAnimation(Constants.DRUM + "1", 0.1f, drum, drumStick1, drumStick2);
                    PlayCharacterSound(AudioManager.instance.drum1, 0.1f);
                    AudioManager.instance.StopSound();
                }
            }
            else {
                UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(Constants.DRUM + "1", true, string.Empty);
        }
    }
    /// <summary>
    /// No purchase check here, but the same drum props as On_Drum1 are shown.
    /// </summary>
    public void On_Drum2() {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.DRUM + "2")) {
                PlayAnimation(Constants.IDLE);
                audioSource.Stop();
                AudioManager.instance.PlaySound();
            }
            else {
                PlayAnimation(Constants.DRUM + "2", 0.1f, drum, drumStick1, drumStick2);
                PlayCharacterSound(AudioManager.instance.drum2, 0.1f);
                AudioManager.instance.StopSound();
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }
    public void On_Mixer() {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.MIXER)) {
                PlayAnimation(Constants.IDLE);
            }
            else {
                PlayAnimation(Constants.MIXER);
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }
    public void On_Ukulele() {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.UKULELE)) {
                PlayAnimation(Constants.IDLE);
            }
            else {
                PlayAnimation(Constants.UKULELE);
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }
    public void On_Xylophone() {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.XYLOPHONE)) {
                PlayAnimation(Constants.IDLE);
            }
            else {
                PlayAnimation(Constants.XYLOPHONE);
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }
    public void On_BluesHarp() {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.BLUESHARP)) {
                PlayAnimation(Constants.IDLE);
            }
            else {
                PlayAnimation(Constants.BLUESHARP);
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }
    public void On_Harmonica() {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.HARMONICA)) {
                PlayAnimation(Constants.IDLE);
            }
            else {
                PlayAnimation(Constants.HARMONICA);
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }
    public void On_Violin() {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.VIOLIN)) {
                PlayAnimation(Constants.IDLE);
            }
            else {
                PlayAnimation(Constants.VIOLIN);
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }
    public void On_Synthesizer() {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.SYNTHESIZER)) {
                PlayAnimation(Constants.IDLE);
            }
            else {
                PlayAnimation(Constants.SYNTHESIZER);
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }
    public void On_Saxophone() {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.SAXOPHONE)) {
                PlayAnimation(Constants.IDLE);
            }
            else {
                PlayAnimation(Constants.SAXOPHONE);
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }
    public void On_Shaker() {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.SHAKER)) {
                PlayAnimation(Constants.IDLE);
            }
            else {
                PlayAnimation(Constants.SHAKER);
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    public void On_Dance1() {
        // Bought check as in On_Piano, with no props passed; the clip starts 0.3 s after the
        // trigger.
        if (UIButtonHandler.instance.IsBought(Constants.DANCE_1)) {
            if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.DANCE_1)) {
                    PlayAnimation(Constants.IDLE);
                    audioSource.Stop();
                    AudioManager.instance.PlaySound();
                }
                else {
                    PlayAnimation(Constants.DANCE_1, 0.1f);
                    PlayCharacterSound(AudioManager.instance.dance1, 0.3f);
                    AudioManager.instance.StopSound();
                }
            }
            else {
                UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(Constants.DANCE_1, true, string.Empty);
        }
    }
    /// <summary>
    /// No purchase check, and its clip plays without delay.
    /// </summary>
    public void On_Dance2() {
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.DANCE_2)) {
                PlayAnimation(Constants.IDLE);
                audioSource.Stop();
                AudioManager.instance.PlaySound();
            }
            else {
                PlayAnimation(Constants.DANCE_2, 0.1f);
                PlayCharacterSound(AudioManager.instance.dance2);
                AudioManager.instance.StopSound();
            }
        }
        else {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }
    /// <summary>
    /// In the bathroom the fart also needs the character out of the toilet and shower and not
    /// brushing; elsewhere only Idle and a closed furniture window matter. A new particle instance
    /// is spawned at fartTransform each time.
    /// </summary>
    public void On_Fart() {
        if (SceneManager.GetActiveScene().name == Constants.BATHROOM) {
            if (!UIButtonHandler.instance.isFurnitureUpgradeWindowOpen) {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE) && !BathRoom.instance.isInToilet && !BathRoom.instance.isInShower && !BathRoom.instance.isBrushing) {
                    PlayAnimation(Constants.FART);
                    PlayCharacterSound(AudioManager.instance.fart);
                    Instantiate(particleFart, fartTransform.position, fartTransform.rotation);
                }
            }
        }
        else {
            if (!UIButtonHandler.instance.isFurnitureUpgradeWindowOpen) {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE)) {
                    PlayAnimation(Constants.FART);
                    PlayCharacterSound(AudioManager.instance.fart);
                    Instantiate(particleFart, fartTransform.position, fartTransform.rotation);
                }
            }
        }
    }

    /// <summary>
    /// Adds 10 to 19 stage energy, since the int Random.Range excludes 20.
    /// </summary>
    void GiveEnergyForInstruments() {
        UIButtonHandler.instance.AddEnergy(Constants.STAGEROOM_ENERGY, UIButtonHandler.instance.stageRoomButton, Random.Range(10, 20));
    }

    /// <summary>
    /// Shared entry for every animation: stops the character sound, sets the trigger, then starts
    /// the prop and follow-up coroutines.
    /// </summary>
    public void PlayAnimation(string animation, float delay = 0f, GameObject instrument = null, GameObject prop1=null, GameObject prop2=null) {
        StopCharacterSound();
        anim.SetTrigger(animation);
        StartCoroutine(ShowInstruments(delay, instrument, prop1, prop2));
        // Every call starts its own pair of coroutines, and earlier ones keep running.
        StartCoroutine(AnimationHold());
    }

    IEnumerator AnimationHold() {
        // The 0.3 s wait gives the Animator time to enter the triggered state before its name is
        // checked below.
        yield return new WaitForSeconds(0.3f);

        // Any of these performance states earns the reward sequence below.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.BLUESHARP) || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.DANCE_1) || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.DANCE_2) || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.DRUM + "1") || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.DRUM + "2") || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.FLUTE) || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.GUITAR) || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.HARMONICA) || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.HARP) || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.MIXER) || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.PIANO) || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.SAXOPHONE) || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.SHAKER) || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.SYNTHESIZER) || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.TRUMPET) || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.UKULELE) || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.VIOLIN) || anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.XYLOPHONE)) {
            // Example: a 6 s state, read 0.3 s after the trigger, waits 5 s more, so props hide
            // about 5.3 s after the trigger, roughly a second before the clip ends.
            yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length - 1f);

            HideAllInstruments();

            yield return new WaitForSeconds(0.2f);

            PlayCharacterSound(AudioManager.instance.applause);
            // Coins are paid only while stage energy is below 95; energy is added either way, 10
            // to 19 since the int Range excludes 20.
            if (PlayerPrefs.GetFloat(Constants.STAGEROOM_ENERGY) < 95f) {
                Wallet.instance.IncreaseCoins(5, Wallet.instance.coinStartPosition);
            }
            UIButtonHandler.instance.AddEnergy(Constants.STAGEROOM_ENERGY, UIButtonHandler.instance.stageRoomButton, Random.Range(10, 20));
            // Background music resumes after the performance, undoing the StopSound in the On_
            // methods that start clips.
            AudioManager.instance.PlaySound();
        }
        else if (anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.HITFALL)) {
            // A HITFALL state plays the stars particles and their sound 1.75 s after the check.
            yield return new WaitForSeconds(1.75f);

            PlayCharacterSound(AudioManager.instance.headStars);
            headStars.GetComponent<ParticleSystem>().Play();
        }
    }

    /// <summary>
    /// Enables up to three objects after delayValue seconds; null arguments are skipped, so plain
    /// triggers show nothing.
    /// </summary>
    IEnumerator ShowInstruments(float delayValue, GameObject instrument, GameObject prop1, GameObject prop2) {
        yield return new WaitForSeconds(delayValue);

        if (instrument != null) {
            instrument.SetActive(true);
        }
        if (prop1 != null) {
            prop1.SetActive(true);
        }
        if (prop2 != null) {
            prop2.SetActive(true);
        }
    }

    /// <summary>
    /// Fades Animator layer 1 in or out; a running fade is stopped first so two fades never fight
    /// over the weight.
    /// </summary>
    public void ChangeLayerState(bool active) {
        if (changeLayerStateCoroutine != null) {
            StopCoroutine(changeLayerStateCoroutine);
        }
        changeLayerStateCoroutine = StartCoroutine(ChangeLayerStateCoroutine(active));
    }

    IEnumerator ChangeLayerStateCoroutine(bool active) {
        if (active) {
            // The weight rises by 0.05 each frame, about 21 frames from 0; float steps can stop
            // just below 1, so it is then set to exactly 1.
            for (float i = 0f; i <= 1f; i += 0.05f) {
                yield return new WaitForEndOfFrame();
                anim.SetLayerWeight(1, i);
            }
            anim.SetLayerWeight(1, 1f);
        }
        else {
            // Starts from the current weight and drops 0.1 per frame, then is pinned to 0.
            // Example: from 0.55 it takes about six frames.
            for (float i = anim.GetLayerWeight(1); i >= 0f; i -= 0.1f) {
                yield return new WaitForEndOfFrame();
                anim.SetLayerWeight(1, i);
            }
            anim.SetLayerWeight(1, 0f);
        }
    }

    /// <summary>
    /// Does nothing unless the SOUND preference is 1. Only one pending clip is kept: a new call
    /// cancels a clip still waiting out its delay.
    /// </summary>
    public void PlayCharacterSound(AudioClip _audioClip, float delay = 0f) {
        if (PlayerPrefs.GetInt(Constants.SOUND) == 1) {
            if (soundCoroutine != null) {
                StopCoroutine(soundCoroutine);
            }
            soundCoroutine = StartCoroutine(PlayCharacterSoundCoroutine(_audioClip, delay));
        }
    }

    IEnumerator PlayCharacterSoundCoroutine(AudioClip _audioClip, float delay) {
        yield return new WaitForSeconds(delay);
        // Replaces whatever clip audioSource holds; only a clip named Sleep loops.
        audioSource.clip = _audioClip;
        if (_audioClip.name == "Sleep") {
            audioSource.loop = true;
        }
        else {
            audioSource.loop = false;
        }
        audioSource.Play();
    }

    /// <summary>
    /// Cancels a delayed clip, stops playback and clears loop so a looping Sleep clip ends too.
    /// PlayAnimation calls it first, so sounds must be requested after the animation.
    /// </summary>
    public void StopCharacterSound() {
        if (soundCoroutine != null) {
            StopCoroutine(soundCoroutine);
        }
        audioSource.Stop();
        audioSource.loop = false;
    }

    IEnumerator CheckIfIsSleepy() {

        while (true) {
            yield return new WaitForSeconds(Random.Range(30f, 50f));
        }
    }
}
