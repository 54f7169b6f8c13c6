/*
 * Removes its own GameObject ten seconds after Start through Invoke.
 */
using UnityEngine;

public class Fart : MonoBehaviour {


    void Start()
    {
        Invoke("DestroyFart", 10);
    }

    private void DestroyFart()
    {
        Destroy(gameObject);
    }
}
