/*
 * Registers this object's child soap animators with BathRoom so the shower can rinse them, and
 * hides each sprite for 0.5 seconds first. Outside the bathroom scene the object destroys itself.
 * OnEnable runs the same setup again once a reveal has finished.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Soap : MonoBehaviour
{
	public Animator[] mySoap;

	private bool startedOnce;

	private void OnEnable()
	{
		if (this.startedOnce)
		{
			this.Start();
		}
	}

	private void Start()
	{
		if (SceneManager.GetActiveScene().name == Constants.BATHROOM)
		{
			// Gathers animators from this object and all of its children and appends each one to
			// BathRoom's shared list, which ShowerTouchFollower reads.
			this.mySoap = base.transform.GetComponentsInChildren<Animator>();
			foreach (Animator animator in this.mySoap)
			{
				BathRoom.instance.mySoap.Add(animator);
				base.StartCoroutine(this.wait(animator.gameObject));
			}
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private IEnumerator wait(GameObject other)
	{
		other.GetComponent<SpriteRenderer>().enabled = false;
		yield return new WaitForSeconds(0.5f);
		other.GetComponent<SpriteRenderer>().enabled = true;
		this.startedOnce = true;
		yield break;
	}
}
