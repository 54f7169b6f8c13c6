/*
 * Plays the attached particle system for 3 seconds after each random pause of 10 to 14 whole
 * seconds, looping while the coroutine runs.
 */
using System.Collections;
using UnityEngine;

public class ParticleSystemRandomBursts : MonoBehaviour
{
    IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(10, 15));
            gameObject.GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(3f);
            gameObject.GetComponent<ParticleSystem>().Stop();
        }
    }
}
