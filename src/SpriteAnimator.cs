/*
 * Each Update while playing, shows the frame for the time since Play on this object's Image, or
 * else its SpriteRenderer; Stop keeps the last frame shown.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cycles its frames on the Image or SpriteRenderer of this object while playing.
/// </summary>
public class SpriteAnimator : MonoBehaviour
{
    public Sprite[] frames;
    public float framesPerSecond = 10f;

    private bool isPlaying;
    private float startTime;

    public void Play()
    {
        isPlaying = true;
        startTime = Time.time;
    }

    public void Stop()
    {
        isPlaying = false;
    }

    void Update()
    {
        if (!isPlaying || frames.Length == 0)
        {
            return;
        }
        // Wraps the elapsed frame count by the number of frames so the cycle loops: at 10 per
        // second with 4 frames, 0.45 s gives 4 % 4, frame 0.
        Sprite frame = frames[(int)((Time.time - startTime) * framesPerSecond) % frames.Length];
        if (GetComponent<Image>() != null)
        {
            GetComponent<Image>().sprite = frame;
        }
        else if (GetComponent<SpriteRenderer>() != null)
        {
            GetComponent<SpriteRenderer>().sprite = frame;
        }
    }
}
