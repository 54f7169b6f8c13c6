/*
 * Drives the bathroom scene's buttons: each handler checks flags on UIButtonHandler, the saved
 * sleep state and the saved bathroom energy before acting. Toilet and brushing play the transition
 * circle and then load another scene, and the toilet path saves a flag that Start reads to replay
 * the opening transition on return. Showering swaps the room into a shower layout through
 * EnterShowerScenePositioner and back through ExitShowerScenePositioner, moving the character and
 * the bathtub. While showering, isInShower blocks the other actions until the close button runs.
 * The static instance is assigned in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BathRoom : MonoBehaviour {

    public static BathRoom instance;

    [Header("Bathroom props")]
    public GameObject[] bathroomFurniture;
    [Space]
    public GameObject bathtubObject;
    public GameObject shower;
    public GameObject showerParent;
    public GameObject bathroomTransitionCircle;
    public GameObject sponge;
    public GameObject spongePlate;
    public GameObject btnCloseShower;
    public ParticleSystem bubbleParticlesVFX;
    public ParticleSystem splashParticlesVFX;
    public ParticleSystem splashParticlesVFX2;

    public GameObject wallParent;

    public Image imageCorner;

    [HideInInspector]
    public List<Animator> mySoap = new List<Animator>();
    [System.NonSerialized]
    public bool isInToilet;
    [System.NonSerialized]
    public bool isInShower;
    [System.NonSerialized]
    public bool isBrushing;
    /// <summary>
    /// Local position of the adult character, saved on entering the shower and restored on leaving
    /// it.
    /// </summary>
    private Vector3 adultPosition;
    private Vector3 babyPosition;

    void Start()
    {
        instance = this;

        // The flag is read and reset to 0 at once, so the opening circle animation plays only for
        // the load that follows a transition.
        if (PlayerPrefs.GetInt(Constants.STARTWITHTRANSITION) == 1)
        {
            bathroomTransitionCircle.GetComponent<Animator>().SetTrigger("StartOn");
            PlayerPrefs.SetInt(Constants.STARTWITHTRANSITION, 0);
        }
    }

    public void OnButton_Toilet()
    {
        // Ignored while the furniture upgrade window or settings are open, and ignored silently
        // during a shower.
        if (!UIButtonHandler.instance.isFurnitureUpgradeWindowOpen && !UIButtonHandler.instance.isSettingsOpen)
        {
            if (!isInShower)
            {
                if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
                {
                    // Energy at or above 95 refuses the action with a message: 94.9 passes, 95
                    // does not.
                    if (PlayerPrefs.GetFloat(Constants.BATHROOM_ENERGY) < 95f)
                    {
                        StartCoroutine(UseToiletCoroutine());
                    }
                    else
                    {
                        UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Can't go to the toilet anymore");
                    }
                }
                else
                {
                    UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
                }
            }
        }
    }

    private IEnumerator UseToiletCoroutine()
    {
        // Persisted before leaving, so the next scene that reads this flag in its Start plays the
        // opening transition.
        PlayerPrefs.SetInt(Constants.STARTWITHTRANSITION, 1);
        bathroomTransitionCircle.GetComponent<Animator>().SetTrigger("on");
        // The 0.35 second wait lets the closing circle animation play before the level is loaded.
        yield return new WaitForSeconds(0.35f);
        UIButtonHandler.instance.OnButton_LoadLevel(Constants.TOILETROOM);
    }

    public void OnButton_Brushing()
    {
        if (!UIButtonHandler.instance.isFurnitureUpgradeWindowOpen && !UIButtonHandler.instance.isSettingsOpen && !UIButtonHandler.instance.isFurnitureUpgradeWindowOpen)
        {
            if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
            {
                // Same strict 95 limit as the toilet; a shower in progress blocks brushing without
                // any message.
                if (PlayerPrefs.GetFloat(Constants.BATHROOM_ENERGY) < 95f)
                {
                    if (!isInShower)
                    {
                        StartCoroutine(StartBrushing());
                    }
                }
                else
                {
                    UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Cant brush teeth anymore");
                }
            }
            else
            {
                UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
            }
        }
    }

    private IEnumerator StartBrushing()
    {
        bathroomTransitionCircle.GetComponent<Animator>().SetTrigger("on");
        yield return new WaitForSeconds(0.3f);
        // Loaded directly with SceneManager and without setting the transition flag;
        // BrushingTeethRoom sets that flag itself before returning here.
        SceneManager.LoadScene(Constants.BRUSHING_ROOM);
    }

    public void OnButton_Shower()
    {
        // The corner image copies the sprite of the first Image found under wallParent, and this
        // runs before any of the checks below.
        imageCorner.sprite = wallParent.transform.GetComponentInChildren<Image>().sprite;

        if (!UIButtonHandler.instance.isFurnitureUpgradeWindowOpen && !UIButtonHandler.instance.isSettingsOpen)
        {
            if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) 
            {
                if (!isInShower && !isBrushing)
                {
                    // Unlike toilet and brushing, this limit is inclusive: energy of exactly 95
                    // still allows a shower.
                    if (PlayerPrefs.GetFloat(Constants.BATHROOM_ENERGY) <= 95f)
                    {
                        StartCoroutine(StartAdultShower());
                    }
                    else
                    {
                        UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Can't shower anymore");
                    }
                }
            }
            else
            {
                UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
            }
        }
    }

    public void OnButton_CloseShower()
    {
        // Leaving the shower is allowed only once ShowerTouchFollower reports the soap cleared;
        // otherwise the press does nothing.
        if (ShowerTouchFollower.instance.isSoapClear)
        {
            Character.instance.anim.SetTrigger(Constants.IDLE);
            Character.instance.PlayAnimation(Constants.IDLE, 0);
            StartCoroutine(StopAdultShower());
        }
    }

    #region Adult Shower

    private IEnumerator StartAdultShower()
    {
        // Set before the transition, as for the baby, so a second press cannot start the shower
        // again and save the lowered position.
        isInShower = true;
        bathroomTransitionCircle.GetComponent<Animator>().SetTrigger("on");
        yield return new WaitForSeconds(0.3f);
        // Position is saved after the transition, so StopAdultShower restores it.
        adultPosition = Character.instance.transform.localPosition;
        // The character is lowered by 4 units, e.g. a saved y of 1 becomes -3 while showering.
        Character.instance.transform.localPosition = adultPosition - new Vector3(0f, 4f, 0f);
        Character.instance.PlayAnimation(Constants.BATHING, 0f);
        EnterShowerScenePositioner();
    }

    private IEnumerator StopAdultShower()
    {
        bathroomTransitionCircle.GetComponent<Animator>().SetTrigger("on");
        yield return new WaitForSeconds(0.3f);
        Character.instance.transform.localPosition = adultPosition;
        Character.instance.PlayAnimation(Constants.IDLE, 0f);
        // ExitShowerScenePositioner also clears isInShower, which is what ends the adult shower.
        ExitShowerScenePositioner();
    }

    #endregion

    #region Baby Shower

    private IEnumerator StartBabyShower()
    {
        babyPosition = CharacterBaby.instance.transform.localPosition;
        // The flag is set before the transition, blocking other actions at once.
        isInShower = true;
        bathroomTransitionCircle.GetComponent<Animator>().SetTrigger("on");
        yield return new WaitForSeconds(0.3f);
        // A fixed spot for the baby, whatever its previous position; babyPosition puts it back
        // afterwards.
        CharacterBaby.instance.transform.localPosition = new Vector3(0f, -6.9f, -30f);
        EnterShowerScenePositioner();
    }

    private IEnumerator StopBabyShower()
    {
        bathroomTransitionCircle.GetComponent<Animator>().SetTrigger("on");
        yield return new WaitForSeconds(0.3f);
        CharacterBaby.instance.transform.localPosition = babyPosition;
        isInShower = false;
        ExitShowerScenePositioner();
    }

    #endregion

    private void EnterShowerScenePositioner()
    {
        // Null entries in the array are skipped, so empty slots do not stop the loop.
        foreach (GameObject furniture in bathroomFurniture)
        {
            if (furniture != null) 
            {
                furniture.SetActive(false);
            }
        }
        // The shower image takes the sprite of the first Image found under showerParent.
        shower.GetComponent<Image>().sprite = showerParent.GetComponentInChildren<Image>().sprite;
        shower.SetActive(true);
        imageCorner.gameObject.SetActive(true);
        wallParent.SetActive(false);
        sponge.SetActive(true);
        spongePlate.SetActive(true);

        bathtubObject.transform.localPosition = new Vector3(-7.22f, -2.82f, -12.9f);
        // Requires the bathtub's first child to have its own first child carrying both a Canvas
        // and an Image.
        GameObject bathtubWater = bathtubObject.transform.GetChild(0).GetChild(0).gameObject;
        bathtubWater.SetActive(true);
        // With overrideSorting on, sortingOrder 9 draws the water on its own canvas above canvases
        // of lower order.
        bathtubWater.GetComponent<Canvas>().overrideSorting = true;
        bathtubWater.GetComponent<Canvas>().sortingOrder = 9;
        bathtubWater.GetComponent<Image>().enabled = true;
        btnCloseShower.SetActive(true);
    }

    private void ExitShowerScenePositioner()
    {
        foreach (GameObject furniture in bathroomFurniture)
        {
            if (furniture != null)
            {
                furniture.SetActive(true);
            }
        }
        shower.SetActive(false);
        imageCorner.gameObject.SetActive(false);
        wallParent.SetActive(true);
        sponge.SetActive(false);
        spongePlate.SetActive(false);
        // Moves the bathtub back to the local origin; the shower layout had placed it at (-7.22,
        // -2.82, -12.9).
        bathtubObject.transform.localPosition = Vector3.zero;
        GameObject bathtubWater = bathtubObject.transform.GetChild(0).GetChild(0).gameObject;
        bathtubWater.SetActive(false);
        btnCloseShower.SetActive(false);
        isInShower = false;
    }

    private IEnumerator PlayWithDuck()
    {
        // Loops while isInShower is true, waiting 20 to 29 seconds each time, since integer
        // Random.Range excludes its maximum.
        while (isInShower)
        {
            yield return new WaitForSeconds(Random.Range(20, 30));
            // Checked again after the wait, because the shower may have ended during it.
            if (isInShower)
            {
                CharacterBaby.instance.anim.SetTrigger(Constants.PLAYING_WITH_DUCK);
            }
        }
    }

    public void splashWaterVFX()
    {
        // Emits 20 particles from each of the two systems at once.
        splashParticlesVFX.Emit(20);
        splashParticlesVFX2.Emit(20);
    }

    public void OnButton_FurnitureButton()
    {
        FurnitureUtils.instance.toggleFurnituresWindow();
    }
}
