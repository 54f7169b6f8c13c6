/*
 * Offers a static ForceToSpeaker call whose body is empty, so it has no effect.
 */
using UnityEngine;

public class iPhoneSpeaker : MonoBehaviour {

    public static void ForceToSpeaker()
    {
    }
}
