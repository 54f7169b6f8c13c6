/*
 * Scrolls the sprite's texture sideways by setting its offset to elapsed time times speed, e.g.
 * speed 0.1 gives offset 1 after 10 seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scroller : MonoBehaviour
{
    public float speed;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 offset = new Vector2(Time.time * speed, 0);
        GetComponent<SpriteRenderer>().material.mainTextureOffset = offset;
    }
}
