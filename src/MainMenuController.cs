/*
 * Runs the main menu buttons. They start a scene or a blank picture, each after adding energy and
 * playing a click. They mute music and sound effects and flip the matching icons, and they open
 * the sound panel. Another button leaves for the living room with a progress bar. The icons are
 * set once in Start from the audio manager's volumes. After that each toggle only swaps the
 * sprite, so an icon and its mute state stay matched only by being toggled together.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class MainMenuController : MonoBehaviour
{
    private Persistent persistent;
    public Sprite musicOnSprite;
    public Sprite musicOffSprite;
    public Sprite sfxOnSprite;
    public Sprite sfxOffSprite;
    public Animator SoundPanelAnimator;
    public Image musicBtn;
    public Image sfxBtn;
    public GameObject LoadingRaycaster;
    private AsyncOperation async; // When assigned, load is in progress.

    void Start()
    {
        persistent = GameObject.Find("Persistent").GetComponent<Persistent>();
        SetSoundIcons();
    }

    public void LoadScene(string sceneName)
    {
        EnergyHandler.instance.AddEnergy(Constants.LIVINGROOM_ENERGY, 15.0f);
        ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
        MyUtils.ChangeScene(sceneName);
    }

    public void CreateOwn()
    {
        EnergyHandler.instance.AddEnergy(Constants.LIVINGROOM_ENERGY, 15.0f);
        ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
        // Image 0 makes the painting scene load the blank resource "image0_1".
        persistent.SetSelectedImageAndPaint(0);
    }

    public void ToggleMusic()
    {
        ColoringBookAudioManager.instance.ToggleBackgroundMute();
        // The icon is flipped from its own current sprite, not from the audio state, so it relies
        // on Start having matched the two.
        if (musicBtn.sprite == musicOnSprite)
        {
            musicBtn.sprite = musicOffSprite;
        }
        else
        {
            musicBtn.sprite = musicOnSprite;
        }
    }

    public void ToggleSfx()
    {
        ColoringBookAudioManager.instance.ToggleSfxMute();
        if (sfxBtn.sprite == sfxOnSprite)
        {
            sfxBtn.sprite = sfxOffSprite;
        }
        else
        {
            sfxBtn.sprite = sfxOnSprite;
        }
    }

    public void ToggleSoundPanel()
    {
        // Flips the animator's isOpen bool, so each press opens or closes the panel.
        bool isOpen = SoundPanelAnimator.GetBool("isOpen");
        SoundPanelAnimator.SetBool("isOpen", !isOpen);
    }

    private void SetSoundIcons()
    {
        // Music counts as on when the saved volume equals the start volume, and any other value
        // shows the off icon.
        if (ColoringBookAudioManager.instance.savedBackgroundVol == ColoringBookAudioManager.instance.startBackgroundVol)
        {
            musicBtn.sprite = musicOnSprite;
        }
        else
        {
            musicBtn.sprite = musicOffSprite;
        }

        if (ColoringBookAudioManager.instance.savedSfxVol == ColoringBookAudioManager.instance.startSfxVol)
        {
            sfxBtn.sprite = sfxOnSprite;
        }
        else
        {
            sfxBtn.sprite = sfxOffSprite;
        }
    }

    public void OnButton_Exit()
    {
        async = SceneManager.LoadSceneAsync( Constants.LIVINGROOM );
        //naloadovat cely level
        Loading();
    }

    IEnumerator Loading()
    {
        yield return async;
    }

    void OnGUI()
    {
        // OnGUI runs on every GUI event, and once async is set the loading canvas is shown.
        // Progress 0.45, for example, fills the bar to 0.45 and prints "45%".
        if (async != null)
        {
            LoadingRaycaster.GetComponent<Canvas>().enabled = true;
            LoadingRaycaster.transform.GetChild( 0 ).GetChild( 0 ).GetComponent<Image>().fillAmount = (async.progress); //se zobrazuje plnutí tyčinky podle progresu
            LoadingRaycaster.GetComponentInChildren<Text>().text = string.Format( "{0:N0}%", async.progress * 100 ); //výpis %
        }
    }
}
