/*
 * Runs the toilet scene: an optional opening transition, a pointer hint, the toilet visit and
 * leaving for the bathroom. UseToilet requires bathroom energy under 95, then passes through
 * UseToiletAdult's guard to a coroutine. That coroutine hides the character off-screen behind the
 * transition circle, plays the toilet clip, brings the character back via ToiletDoor, and pays
 * energy, coins and XP. isInToilet stays true from the first frame of a visit until one second
 * after the rewards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ToiletRoom : MonoBehaviour {

	public static ToiletRoom instance;
	public GameObject furnitureUpradeWindow;
	public GameObject bathroomTransitionCircle;
	public GameObject buttonsPampers;
	public GameObject buttonFurnitureWindow;
	public GameObject buttonBathroom;
	public GameObject fingerPointer;
	public Text textTitle;

	[System.NonSerialized] public bool isInToilet;
	[System.NonSerialized] public bool isChangingDiaper = false;

	float destroyTime;
	Vector3 startPosition;
	Vector3 startRotation;
	AsyncOperation asy;

	void Start () {
		instance = this;

		bathroomTransitionCircle.GetComponent<Image>().color = Color.black;
		if (PlayerPrefs.GetInt(Constants.STARTWITHTRANSITION) == 1) {
			bathroomTransitionCircle.GetComponent<Animator>().SetTrigger("StartOn");
			PlayerPrefs.SetInt(Constants.STARTWITHTRANSITION, 0);
		}
		// The hint lives 5 s on each of the first three scene starts. From the fourth start the
		// counter reads 3 and the hint is destroyed at once.
		if (PlayerPrefs.GetInt("destroyedFinger", 0) >= 3) {
			destroyTime = 0;
		} else {
			destroyTime = 5;
			PlayerPrefs.SetInt("destroyedFinger", PlayerPrefs.GetInt("destroyedFinger") + 1);
		}
		Destroy(fingerPointer, destroyTime);
	}

	public void OnButton_FurnitureButton() {
		// The flag is read before the toggle, so true means the window is about to close and the
		// bathroom button is shown again.
		if (UIButtonHandler.instance.isFurnitureUpgradeWindowOpen) {
			buttonBathroom.SetActive(true);
		} else {
			buttonBathroom.SetActive(false);
		}
		FurnitureUtils.instance.toggleFurnituresWindow();
	}

	public void UseToilet() {
		if (PlayerPrefs.GetFloat(Constants.BATHROOM_ENERGY) < 95) {
			Destroy(fingerPointer);
			UseToiletAdult();
		} else {
			UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Cant use toilet anymore");
		}
	}

	void UseToiletAdult() {
		// One visit at a time, so the pet's off-screen place is never saved and the rewards are
		// paid once.
		if (!isInToilet)
			StartCoroutine(UseToiletAdultCoroutine());
	}

	IEnumerator UseToiletAdultCoroutine() {
		AudioManager.instance.StopSound();
		bathroomTransitionCircle.GetComponent<Animator>().SetTrigger("on");
		// Set before the first wait, so a second tap during the 0.3 s transition is already
		// refused.
		isInToilet = true;
		yield return new WaitForSeconds(0.3f);
		startPosition = Character.instance.transform.localPosition;
		startRotation = Character.instance.transform.eulerAngles;
		buttonBathroom.SetActive(false);
		buttonFurnitureWindow.SetActive(false);
		// Moving to x 1000 takes the character out of view without disabling it. The saved local
		// position brings it back.
		Character.instance.transform.localPosition = new Vector3(1000, 0, 0);
		if (PlayerPrefs.GetInt(Constants.SOUND) == 1) {
			GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.adultToilet);
		}
		yield return new WaitForSeconds(AudioManager.instance.adultToilet.length + 0.2f);
		bathroomTransitionCircle.GetComponent<Animator>().SetTrigger("on");
		yield return new WaitForSeconds(0.3f);
		ToiletDoor.instance.GetOutOfToilet();
		Character.instance.transform.localPosition = startPosition;
		buttonBathroom.SetActive(true);
		buttonFurnitureWindow.SetActive(true);
		// Random.Range on ints excludes the maximum, so energy is 20 to 29, coins 3 or 4, and XP
		// 10 to 14.
		EnergyHandler.instance.AddEnergy(Constants.BATHROOM_ENERGY, Random.Range(20, 30));
		Wallet.instance.IncreaseCoinsDontUpdateUI(Random.Range(3, 5), null);
		XpLevel.instance.IncreaseXpValue(Random.Range(10, 15));
		yield return new WaitForSeconds(1f);
		isInToilet = false;
		AudioManager.instance.PlaySound();
	}

	public void OnButton_CloseToilet() {
		StartCoroutine(CloseToiletCoroutine());
	}

	IEnumerator CloseToiletCoroutine() {
		// Setting the flag before loading makes a scene start that checks it, like Start above,
		// open with the transition.
		PlayerPrefs.SetInt(Constants.STARTWITHTRANSITION, 1);
		bathroomTransitionCircle.GetComponent<Animator>().SetTrigger("on");
		yield return new WaitForSeconds(0.35f);
		SceneManager.LoadScene(Constants.BATHROOM);
	}

	void LoadBathroomScene() {
		asy = SceneManager.LoadSceneAsync(Constants.BATHROOM);
		// With activation off, loading continues but the scene does not switch until
		// allowSceneActivation is set to true.
		asy.allowSceneActivation = false;
	}
}
