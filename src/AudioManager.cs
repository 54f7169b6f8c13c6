using UnityEngine;

/// <summary>
/// Plays the background music and holds the sound clips the other scripts play. Sits on a
/// GameObject named "AudioManager", which the sound toggle leaves alone; kept across scenes, one
/// instance.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioClip adultToilet;
    public AudioClip adultWakeUp;
    public AudioClip applause;
    public AudioClip babyFootPunch;
    public AudioClip babyHeadPunch;
    public AudioClip babySwoon;
    public AudioClip backFlip;
    public AudioClip ballHit;
    public AudioClip buttonClick;
    public AudioClip dance;
    public AudioClip dance1;
    public AudioClip dance2;
    public AudioClip drum1;
    public AudioClip drum2;
    public AudioClip eat;
    public AudioClip excitement;
    public AudioClip fart;
    public AudioClip flute;
    public AudioClip foodPopUp;
    public AudioClip frontFlip;
    public AudioClip goToToilet;
    public AudioClip happines;
    public AudioClip headStars;
    public AudioClip hey;
    public AudioClip hunger;
    public AudioClip idle2;
    public AudioClip juggle;
    public AudioClip legsPunch;
    public AudioClip levelUpTransition;
    public AudioClip lightSwitch;
    public AudioClip pamperingBaby;
    public AudioClip pamperingGrownUp;
    public AudioClip piano;
    public AudioClip refusesToEat;
    public AudioClip running;
    public AudioClip sad;
    public AudioClip scared;
    public AudioClip shortHeadPunch;
    public AudioClip shortStomachPunch;
    public AudioClip slap;
    public AudioClip sleep;
    public AudioClip splashing;
    public AudioClip swoon;
    public AudioClip tickling;
    public AudioClip unlockItem;
    public AudioClip yawn;

    private AudioSource music;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        // On a first install sound and music are on.
        if (!PlayerPrefs.HasKey(Constants.SOUND))
        {
            PlayerPrefs.SetInt(Constants.SOUND, 1);
        }
        if (!PlayerPrefs.HasKey(Constants.MUSIC))
        {
            PlayerPrefs.SetInt(Constants.MUSIC, 1);
        }

        music = GetComponent<AudioSource>();
        music.loop = true;
        PlaySound();
    }

    /// <summary>
    /// Plays the background music while Music is on.
    /// </summary>
    public void PlaySound()
    {
        if (PlayerPrefs.GetInt(Constants.MUSIC) == 1 && !music.isPlaying)
        {
            music.Play();
        }
    }

    public void StopSound()
    {
        music.Stop();
    }
}
