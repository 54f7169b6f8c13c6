/*
 * Builds a level map from the player's stored XP level by stacking copies of a block prefab upward
 * inside a content panel sized to fit them. It numbers every Text label in order across all blocks
 * and gathers each block's Image objects into one list. A separate coroutine slides the miniPlayer
 * object toward local x = -50.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILevels : MonoBehaviour
{
	public GameObject content;
	public GameObject prefab10Levels;
	public GameObject miniPlayer;
	public ScrollRect sr;
	private List<GameObject> xpLevels;
	/// <summary>
	/// Running label counter that FixLevelText carries across blocks, so numbering never restarts
	/// per block.
	/// </summary>
	private int numberOfLevel;
	private GameObject newLevels;

	private void Start()
	{
		this.numberOfLevel = 0;
		int xpLevel = PlayerPrefs.GetInt(Constants.XP_LEVEL);
		int blockCount = 2;
		this.xpLevels = new List<GameObject>();
		if (xpLevel < 2000)
		{
			blockCount = 2;
		}
		else if (xpLevel >= 2000)
		{
			// From 2000 upward it makes one block per thousand plus one, so 3500 gives floor(3.5)
			// + 1 = 4 blocks.
			blockCount = Mathf.FloorToInt(xpLevel / 1000f) + 1;
		}
		this.content.GetComponent<RectTransform>().sizeDelta = new Vector2(this.content.GetComponent<RectTransform>().sizeDelta.x, blockCount * this.prefab10Levels.GetComponent<RectTransform>().sizeDelta.y);
		this.content.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		for (int i = 0; i < blockCount; i++)
		{
			this.newLevels = UnityEngine.Object.Instantiate<GameObject>(this.prefab10Levels, this.content.transform);
			this.newLevels.transform.SetAsFirstSibling();
			this.FixLevelText(this.newLevels);
			RectTransform rectTransform = this.newLevels.GetComponent<RectTransform>();
			// Block i sits at h/2 + i*h, so with h = 500 the centres fall at 250, 750 and 1250,
			// filling the content height set above.
			rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, rectTransform.sizeDelta.y / 2f + i * rectTransform.sizeDelta.y);
			this.PopulateListWithLevels(this.newLevels);
		}
	}

	private void PopulateListWithLevels(GameObject _newLevel)
	{
		foreach (Image image in _newLevel.GetComponentsInChildren<Image>())
		{
			this.xpLevels.Add(image.gameObject);
		}
	}

	private void FixLevelText(GameObject levelParent)
	{
		Text[] labels = levelParent.GetComponentsInChildren<Text>();
		for (int i = 0; i < labels.Length; i++)
		{
			labels[i].text = this.numberOfLevel.ToString();
			this.numberOfLevel++;
		}
	}

	public void MoveCharacterToNewLevel()
	{
		base.StartCoroutine(MoveCharacterCoroutine());
	}

	private IEnumerator MoveCharacterCoroutine()
	{
		while (this.miniPlayer.transform.localPosition != new Vector3(-50f, 0f, 0f))
		{
			yield return new WaitForEndOfFrame();
			// Each frame x moves 10% of the way to -50 (from 50: 40, 31, 22.9) and y and z are
			// forced to zero; the loop ends once Unity's approximate Vector3 equality holds.
			this.miniPlayer.transform.localPosition = new Vector3(Mathf.Lerp(this.miniPlayer.transform.localPosition.x, -50f, 0.1f), 0f, 0f);
		}
		yield break;
	}

	private void FocusContent()
	{
	}

	private void IsInViewport()
	{
	}
}
