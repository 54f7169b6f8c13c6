/*
 * Keeps one audio manager alive across the coloring-book scenes and remembers the music and effect
 * mute states. Awake runs again on every scene load. It destroys the object in scenes whose name
 * lacks "ColoringBook" and also destroys duplicates; otherwise the object becomes the shared
 * instance. Start reads the mixer's default volumes and then applies any volumes saved in
 * PlayerPrefs. Each toggle flips one mixer parameter between its default and -80 and saves the
 * result, so the choice survives restarts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class ColoringBookAudioManager : MonoBehaviour 
{
    /// <summary>
    /// Set only by the copy that survives Awake. Scripts that play sounds through it need such a
    /// copy to exist.
    /// </summary>
    public static ColoringBookAudioManager instance = null;

    public AudioMixer mixer;
    public AudioSource background;
    public AudioSource bucket;
    public AudioSource eraser;
    public AudioSource hint;
    public AudioSource pencil;

    // Saved volumes
    public float savedBackgroundVol;
    public float savedSfxVol;

    // Start volumes saved for restore later
    public float startBackgroundVol;
    public float startSfxVol;

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }
    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }
    /// <summary>
    /// Needed because DontDestroyOnLoad keeps this object across loads. Running Awake again
    /// destroys it once a scene without "ColoringBook" in its name becomes active.
    /// </summary>
    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        // Check for duplicates and delete them.
        Awake();
    }

    void Awake()
    {
        if (!SceneManager.GetActiveScene().name.Contains("ColoringBook"))
        {
            Destroy(gameObject);
            return;
        }
        
        // Check for duplicates and delete them.
        if (GameObject.Find("ColoringBookAudioManager") != null && GameObject.Find("ColoringBookAudioManager") != gameObject)    
        {
            Destroy(gameObject);
        }

        else
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }
    // Use this for initialization
    void Start () 
    {
        // The mixer asset keeps what an earlier manager set in this session, so its parameters go
        // back to the asset's own values first.
        mixer.ClearFloat("backgroundVol");
        mixer.ClearFloat("sfxVol");
        // Save starting volumes for restoring mute later.
        mixer.GetFloat("backgroundVol", out startBackgroundVol);
        // Read before any saved values are applied, so these hold the mixer asset's own defaults,
        // which the toggles treat as the unmuted level.
        mixer.GetFloat("sfxVol", out startSfxVol);

        // Use saved player playerprefs if available, otherwise saved last start volumes.
        savedBackgroundVol = PlayerPrefs.GetFloat("backgroundVol", startBackgroundVol);
        savedSfxVol = PlayerPrefs.GetFloat("sfxVol", startSfxVol);

        // Set mixer to loaded mute states.
        mixer.SetFloat("backgroundVol", savedBackgroundVol);
        mixer.SetFloat("sfxVol", savedSfxVol);
    }

    public void PlaySound(AudioSource sound)
    {
        sound.Play();
    }

    public void StopSound(AudioSource sound)
    {
        sound.Stop();
    }

    /// <summary>
    /// Toggles background mute state.
    /// </summary>
    public void ToggleBackgroundMute()
    {
        // Grab background volume
        float bVol;
        mixer.GetFloat("backgroundVol", out bVol);

        // If active mute it
        if (bVol == startBackgroundVol)
        {
            mixer.SetFloat("backgroundVol", -80f);
            PlayerPrefs.SetFloat("backgroundVol", -80f);
            // Reads back the value just stored, keeping the public field equal to the saved
            // preference.
            savedBackgroundVol = PlayerPrefs.GetFloat("backgroundVol", startBackgroundVol);
        }
        // If muted activate it!
        else
        {
            mixer.SetFloat("backgroundVol", startBackgroundVol);
            PlayerPrefs.SetFloat("backgroundVol", startBackgroundVol);
            savedBackgroundVol = PlayerPrefs.GetFloat("backgroundVol", startBackgroundVol);
        }
    }

    /// <summary>
    /// Toggles sfx mute state.
    /// </summary>
    public void ToggleSfxMute()
    {
        // Grab sfx volume for current volume
        float sVol;
        mixer.GetFloat("sfxVol", out sVol);

        // If active, mute it!
        if (sVol == startSfxVol)
        {
            mixer.SetFloat("sfxVol", -80f);
            PlayerPrefs.SetFloat("sfxVol", -80f);
            savedSfxVol = PlayerPrefs.GetFloat("sfxVol", startSfxVol);
        }
        // If muted, activate it!
        else
        {
            mixer.SetFloat("sfxVol", startSfxVol);
            PlayerPrefs.SetFloat("sfxVol", startSfxVol);
            savedSfxVol = PlayerPrefs.GetFloat("sfxVol", startSfxVol);
        }
    }


}
