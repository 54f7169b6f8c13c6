/*
 * Writes the local time as zero-padded HH:MM into this object's Text, refreshing it once a second
 * in an endless coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UpdateTime : MonoBehaviour
{
	private Text textTime;

	private void Start()
	{
		this.textTime = base.GetComponent<Text>();
		base.StartCoroutine(this.UpdateTimeCoroutine());
	}

	private IEnumerator UpdateTimeCoroutine()
	{
		for (;;)
		{
			this.textTime.text = DateTime.Now.Hour.ToString("00") + ":" + DateTime.Now.Minute.ToString("00");
			yield return new WaitForSeconds(1f);
		}
	}
}
