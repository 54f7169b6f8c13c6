/*
 * Runs a spinning coin that plays its AudioSource on Awake when the SOUND pref is 1 and turns
 * about its local forward axis each physics step. StartMove glides it to a point and leaves it
 * there, while MovePosition pauses, glides faster and then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour
{

    public AnimationCurve rotationSpeed;

    private Transform trans;
    private float startTime;

    private void Awake()
    {
        trans = GetComponent<Transform>();
        startTime = Time.time;

        if (PlayerPrefs.GetInt(Constants.SOUND) == 1)
        {
            GetComponent<AudioSource>().Play();
        }
    }

    void FixedUpdate()
    {
        // The curve is sampled at the seconds elapsed since Awake and scaled by a fresh random 20
        // to 29 on each step; for example, a curve value of 1 turns the coin 20 to 29 degrees per
        // FixedUpdate.
        trans.rotation = trans.rotation * Quaternion.AngleAxis(rotationSpeed.Evaluate(Time.time - startTime) * UnityEngine.Random.Range(20, 30), Vector3.forward);
    }

    public void StartMove(Vector3 endPosition)
    {
        StartCoroutine(StartToMove(endPosition));
    }

    IEnumerator StartToMove(Vector3 endPosition)
    {
        // Moves at 5 units per second and stops once it is within 0.1 units; the coin is kept
        // afterwards.
        float distance = Vector3.Distance(trans.position, endPosition);
        float speed = 5.0f;

        while (distance > 0.1f)
        {
            float step = speed * Time.deltaTime;
            trans.position = Vector3.MoveTowards(trans.position, endPosition, step);

            distance = Vector3.Distance(trans.position, endPosition);
            yield return null;
        }
    }

    public void MovePosition(Vector3 endPosition)
    {
        StartCoroutine(MoveToPosition(endPosition));
    }

    IEnumerator MoveToPosition(Vector3 endPosition)
    {
        // After a 0.5 s pause it moves at 20 units per second and is destroyed once within 0.1
        // units.
        yield return new WaitForSeconds(0.5f);
        float distance = Vector3.Distance(trans.position, endPosition);
        float speed = 20;

        while (distance > 0.1f)
        {
            float step = speed * Time.deltaTime;
            trans.position = Vector3.MoveTowards(trans.position, endPosition, step);

            distance = Vector3.Distance(trans.position, endPosition);
            yield return null;
        }
        Destroy(gameObject);
    }
}
