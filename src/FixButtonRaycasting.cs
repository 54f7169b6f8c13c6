/*
 * Makes the Image ignore clicks on pixels whose alpha is below value, 0.5 by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixButtonRaycasting : MonoBehaviour {

    public float value = 0.5f;

    // Use this for initialization
    void Awake () {
        GetComponent<Image>().alphaHitTestMinimumThreshold = value;
        }
	
}
