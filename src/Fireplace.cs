/*
 * A button toggles a fire object on or off and swaps the wood image between burnt and fresh
 * sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fireplace : MonoBehaviour {


    public GameObject fire;
    public Image wood;
    public Sprite spriteFreshWood;
    public Sprite spriteBurntWood;

    /// <summary>
    /// Starts true, so the first press stops the fire and shows fresh wood; StartFire leaves the
    /// wood unchanged when fire is unset.
    /// </summary>
    bool isFireOn = true;


    void StartFire()
    {
        if(fire!=null)
        {
            fire.SetActive(true);
            fire.GetComponent<SpriteAnimator>().Stop();
            fire.GetComponent<SpriteAnimator>().Play();

            wood.sprite = spriteBurntWood;
        }
    }

    void StopFire()
    {
        if (fire != null)
        {
            fire.SetActive(false);
        }
        wood.sprite = spriteFreshWood;

    }

    public void OnButton_Fireplace()
    {
        if (isFireOn)
        {
            StopFire();

        }
        else
        {
            StartFire();
        }

        isFireOn = !isFireOn;
    }
}
