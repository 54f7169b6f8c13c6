/*
 * Tweens this object to a target and drives its Animator's "Tap" bool after optional delays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FingerMove : MonoBehaviour
{
    public Animator anim;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void MoveToObject (Transform target) {
        iTween.MoveTo(this.gameObject, target.position, 1);
        // Enabled at once, not when the one-second tween finishes; the first Button found in
        // target's hierarchy is used.
        target.gameObject.GetComponentInChildren<Button>().interactable = true;
    }

    IEnumerator StartTapping(float delay = 0) {
        yield return new WaitForSeconds(delay);
        anim.SetBool("Tap", true);
    }
    
    IEnumerator StopTapping(float delay = 0) {
        yield return new WaitForSeconds(delay);
        anim.SetBool("Tap", false);
    }

}
