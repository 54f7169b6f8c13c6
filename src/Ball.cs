/*
 * Shows or hides the brokenGlass object to display or clear a cracked screen.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

    public GameObject brokenGlass;

    public void brokeScreen()
    {
        brokenGlass.SetActive(true);
    }

    public void fixScreen()
    {
        brokenGlass.SetActive(false);
    }
}
