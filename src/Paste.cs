/*
 * When the object named Sponge enters the trigger, sets the Animator's state flag and marks the
 * soap as not clear.
 */
using UnityEngine;

public class Paste : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Sponge")
        {
            GetComponent<Animator>().SetBool("state", true);
            ShowerTouchFollower.instance.isSoapClear = false;
        }
    }
}
