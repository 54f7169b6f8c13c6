/*
 * Plays the unlock sound a limited number of times when sound is enabled.
 */
using UnityEngine;

public class LevelCompletePanel : MonoBehaviour
{
    [System.NonSerialized]
    public int maxTimesSoundSouldPlay;

    public void PlaySound()
    {
        // Post-decrement, so a count of 2 plays on the first two calls; every call spends one,
        // even with sound off.
        if(maxTimesSoundSouldPlay-- > 0)
        {
            if(PlayerPrefs.GetInt(Constants.SOUND) == 1)
            {
                GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.unlockItem);
            }
        }
    }
}
