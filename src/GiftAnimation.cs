/*
 * Animates a gift box and gives out its reward. The first tap ever grants 2000 coins once and
 * records that under the "firsttimeevergift" key. After that, the box starts bouncing only once a
 * rewarded video is ready, and a tap shows that video. Start chooses between the two modes by
 * checking the key. WaitRewardedVideo polls the ad manager every five real-time seconds before
 * calling StartGift, which starts the IdleJump loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * This is script is used to handle gift booster timer and reward system
 */

public class GiftAnimation : MonoBehaviour
{
    private Animator anim;
    private bool jump1;
    public bool canJump;

    public void Start()
    {
        anim = GetComponent<Animator>();
        if(!PlayerPrefs.HasKey("firsttimeevergift"))
        {
            StartGift();
        }
        else
        {
            StartCoroutine(WaitRewardedVideo());
        }

    }

    //Doing jump if rewarded video is ready
    IEnumerator WaitRewardedVideo()
    {
        while (true)
        {
            // Real-time waits keep polling even when Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(5f);
            if (AdvertisementManager.instance.IsRewardedVideoReady())
            {
                break;
            }
        }
        StartGift();
    }

    //starting the timer by changing animation to regular jump
    public void StartGift()
    {
        anim.SetTrigger("Start");
        canJump = true;
        StartCoroutine(IdleJump());
    }

    //function to jump the Gift Package
    public void Jump()
    {
        // Flipping jump1 makes consecutive jumps alternate between the Jump1 and Jump2 triggers.
        jump1 = !jump1;
        if (jump1)
        {
            anim.SetTrigger("Jump1");
        }
        else
        {
            anim.SetTrigger("Jump2");
        }
    }
    IEnumerator IdleJump()
    {
        yield return new WaitForSecondsRealtime(5);
        // Each cycle gives a double jump 1.25 s apart, then a 6 s pause. The loop stops at its
        // next check once canJump is false.
        while (canJump)
        {
            Jump();
            yield return new WaitForSecondsRealtime(1.25f);
            Jump();
            yield return new WaitForSecondsRealtime(6f);
        }
    }

    private void OnMouseUpAsButton()
    {
        canJump = false;
        anim.SetTrigger("Idle");
        if(PlayerPrefs.HasKey("firsttimeevergift")){
            AdvertisementManager.instance.ShowGiftPackageRewardedVideo();
        }
        else{
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Congratulations, you have won 2000 coins");
            Wallet.instance.IncreaseCoins(2000, Wallet.instance.coinStartPosition);
            PlayerPrefs.SetInt("firsttimeevergift", 1);
            // Start runs again after five seconds. The key now exists, so it waits for a rewarded
            // video.
            Invoke("Start", 5);
        }


    }

    public void RestartAll()
    {
        // Starts another wait for a video, for example after the reward has been handled.
        StartCoroutine(WaitRewardedVideo());
    }
}
