/*
 * Controls the draggable shower that rinses soap off the character in the bathroom. Pressing it
 * starts the water and decides whether this rinse can earn a reward. Dragging moves it, starts the
 * bathing animation once and clears the soap animators from BathRoom's list that lie close in x.
 * On release it checks the list: if no soap is left, it may grant coins, XP and energy, and it
 * closes the shower once bathroom energy reaches 100. Afterwards it glides back to the start
 * position. isSoapClear carries over between presses and decides whether the next rinse is
 * rewarded.
 */
using System;
using System.Collections;
using UnityEngine;

public class ShowerTouchFollower : MonoBehaviour
{
	public static ShowerTouchFollower instance;

	private Vector3 originalPosition;

	public GameObject ShowerWater;

	private float myX;

	private bool rewardEnergy;

	private Coroutine layerWeight;

	private bool isCoroutineRunning;

	private bool bathingTriggered;

	[NonSerialized]
	public bool isSoapClear = true;

	private void Start()
	{
		ShowerTouchFollower.instance = this;
		this.originalPosition = base.gameObject.transform.position;
	}

	private void OnMouseDown()
	{
		this.ShowerWater.GetComponent<ParticleSystem>().Play();
		if (PlayerPrefs.GetInt(Constants.SOUND) == 1)
		{
			base.GetComponent<AudioSource>().Play();
		}
		if (this.isSoapClear)
		{
			// A reward is earned only if soap was present when the press began, so rinsing an
			// already clean character gives nothing.
			this.rewardEnergy = false;
		}
		else
		{
			this.rewardEnergy = true;
		}
	}

	private void OnMouseDrag()
	{
		Vector3 screenPosition = Camera.main.WorldToScreenPoint(base.transform.position);
		Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPosition.z));
		// The shower cannot go below world y 9, even if the pointer does.
		if (position.y < 9f)
		{
			position.y = 9f;
		}
		base.transform.position = position;
		// bathingTriggered stays true until release, so the bathing trigger fires at most once per
		// drag, and only if that state isn't already playing.
		if (!this.bathingTriggered)
		{
			if (!Character.instance.anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.BATHING))
			{
				this.bathingTriggered = true;
				Character.instance.anim.SetTrigger(Constants.BATHING);
			}
		}
		this.myX = base.transform.position.x;
		if (Character.instance != null)
		{
			foreach (Animator animator in BathRoom.instance.mySoap)
			{
				// A soap counts as rinsed when it is within 0.5 world units of the shower
				// horizontally; the vertical distance is not checked.
				if (Mathf.Abs(animator.transform.position.x - this.myX) < 0.5f)
				{
					animator.SetBool("state", false);
				}
			}
		}
	}

	private void OnMouseUp()
	{
		this.bathingTriggered = false;
		Character.instance.anim.SetTrigger(Constants.IDLE);
		base.GetComponent<AudioSource>().Stop();
		// Ends false at the first soap still in state true; if the list is empty, isSoapClear
		// keeps its earlier value.
		foreach (Animator animator in BathRoom.instance.mySoap)
		{
			if (animator.GetBool("state"))
			{
				this.isSoapClear = false;
				break;
			}
			this.isSoapClear = true;
		}
		if (this.isSoapClear)
		{
			BathRoom.instance.bubbleParticlesVFX.Stop();
			if (this.rewardEnergy)
			{
				// Coins and XP come only while bathroom energy is below 95. Random.Range with ints
				// excludes the maximum, so XP is 2 or 3 and energy 20 to 29.
				if (PlayerPrefs.GetFloat(Constants.BATHROOM_ENERGY) < 95f)
				{
					Wallet.instance.IncreaseCoins(5, Wallet.instance.coinStartPosition);
					XpLevel.instance.IncreaseXpValue(UnityEngine.Random.Range(2, 4));
				}
				UIButtonHandler.instance.AddEnergy(Constants.BATHROOM_ENERGY, UIButtonHandler.instance.bathRoomButton, UnityEngine.Random.Range(20, 30));
			}
			if (PlayerPrefs.GetFloat(Constants.BATHROOM_ENERGY) >= 100f)
			{
				BathRoom.instance.isInShower = false;
				// Cancelling first keeps exactly one pending close, 0.5 seconds after the release
				// that reaches 100 energy.
				if (base.IsInvoking())
				{
					base.CancelInvoke();
				}
				base.Invoke("CloseShowerDelay", 0.5f);
			}
		}
		this.ShowerWater.GetComponent<ParticleSystem>().Stop(false, ParticleSystemStopBehavior.StopEmitting);
		base.StartCoroutine(this.MoveToPosition());
	}

	private void CloseShowerDelay()
	{
		BathRoom.instance.OnButton_CloseShower();
	}

	private IEnumerator MoveToPosition()
	{
		float distance = Vector3.Distance(base.transform.position, this.originalPosition);
		float speed = 50f;
		// Moves at 50 units per second and stops within 0.1 of the start, so a 10-unit gap closes
		// in about 0.2 seconds.
		while (distance > 0.1f)
		{
			float step = speed * Time.deltaTime;
			base.transform.position = Vector3.MoveTowards(base.transform.position, this.originalPosition, step);
			distance = Vector3.Distance(base.transform.position, this.originalPosition);
			yield return 0;
		}
		yield break;
	}

	private IEnumerator SetLayerWeightCoroutine(int layerIndex, float layerValue)
	{
		this.isCoroutineRunning = true;
		// A target of 0 fades the layer from 1 down, and any other value fades it from 0 up, in
		// 0.1 steps, one per physics step, so about ten steps in all.
		if (layerValue == 0f)
		{
			layerValue = 1f;
			while (layerValue > 0f)
			{
				layerValue -= 0.1f;
				Character.instance.anim.SetLayerWeight(layerIndex, layerValue);
				yield return new WaitForFixedUpdate();
			}
		}
		else
		{
			layerValue = 0f;
			while (layerValue < 1f)
			{
				layerValue += 0.1f;
				Character.instance.anim.SetLayerWeight(layerIndex, layerValue);
				yield return new WaitForFixedUpdate();
			}
		}
		this.isCoroutineRunning = false;
		yield break;
	}
}
