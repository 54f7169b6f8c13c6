/*
 * Keeps the player's coin balance in PlayerPrefs, saving after each change, and shows it in a Text
 * through the static instance set in Start. Adding coins can also launch flying coin objects from
 * a given transform.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Wallet : MonoBehaviour
{
	public GameObject coinPrefab;

	public Transform coinEndPosition;

	public Transform coinStartPosition;

	public Transform coinStartPosition2;

	public Text coinText;

	public static Wallet instance;

	private void Start()
	{
		instance = this;
		this.UpdateUI();
	}

	public void IncreaseCoins(int value, Transform StartPosition = null)
	{
		if (StartPosition != null)
		{
			base.StartCoroutine(this.SpawnCoins(value, StartPosition));
		}
		PlayerPrefs.SetInt(Constants.COINS, PlayerPrefs.GetInt(Constants.COINS) + value);
		PlayerPrefs.Save();
		this.UpdateUI();
	}

	/// <summary>
	/// Same as IncreaseCoins but leaves the text stale until UpdateUI is called.
	/// </summary>
	public void IncreaseCoinsDontUpdateUI(int value, Transform StartPosition = null)
	{
		if (StartPosition != null)
		{
			base.StartCoroutine(this.SpawnCoins(value, StartPosition));
		}
		PlayerPrefs.SetInt(Constants.COINS, PlayerPrefs.GetInt(Constants.COINS) + value);
		PlayerPrefs.Save();
	}

	private IEnumerator SpawnCoins(int numberOfCoins, Transform StartPosition)
	{
		// At most 20 coins appear, 0.05 seconds apart, so a value of 50 spawns 20 coins over one
		// second.
		if (numberOfCoins > 20)
		{
			numberOfCoins = 20;
		}
		for (int i = 0; i < numberOfCoins; i++)
		{
			yield return new WaitForSeconds(0.05f);
			// Offset is up to 0.7 in x and y and 0.5 in z around the start point.
			Vector3 offset = new Vector3(Random.Range(-0.7f, 0.7f), Random.Range(-0.7f, 0.7f), Random.Range(-0.5f, 0.5f));
			Vector3 position = StartPosition.position + offset;
			GameObject coin = Object.Instantiate<GameObject>(this.coinPrefab, StartPosition.position, this.coinPrefab.transform.rotation);
			coin.GetComponent<Coin>().StartMove(position);
			coin.GetComponent<Coin>().MovePosition(this.coinEndPosition.position);
		}
		yield break;
	}

	public bool DecreaseCoins(int value)
	{
		// Refuses spends that would go negative: with a balance of 30, spending 50 returns false
		// and changes nothing.
		if (PlayerPrefs.GetInt(Constants.COINS) - value >= 0)
		{
			PlayerPrefs.SetInt(Constants.COINS, PlayerPrefs.GetInt(Constants.COINS) - value);
			PlayerPrefs.Save();
			this.UpdateUI();
			return true;
		}
		return false;
	}

	public int GetAmount()
	{
		return PlayerPrefs.GetInt(Constants.COINS);
	}

	public void UpdateUI()
	{
		try
		{
			// A null reference here, such as an unassigned coinText, is caught and the text is
			// left as it was.
			this.coinText.text = string.Empty + this.GetAmount();
		}
		catch (System.NullReferenceException)
		{
		}
	}
}
