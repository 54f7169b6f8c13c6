/*
 * Runs the stage room's buttons for flute, dance, wardrobe and the furniture window. Flute and
 * dance share one path: the pet must be awake and the stored stage room energy under 95. If the
 * animator is in its idle state a performance coroutine starts; otherwise running coroutines are
 * cancelled and StopStageRoomAnimations returns it to idle. A performance hides each animation
 * swap behind imageFade, plays its clip, pays coins and XP, adds energy and ends in
 * StopStageRoomAnimations. The flute also has to be bought first, and otherwise opens the purchase
 * panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StageRoom : MonoBehaviour {

	/// <summary>
	/// Full-screen overlay. The coroutines fade it in over 0.1 s, swap animation and sound while it
	/// is opaque, then fade it out, so the switch happens behind it.
	/// </summary>
	public Image imageFade;

	public GameObject buttonWardrobe;
	Vector3 startingPosition;
	Quaternion startingRotation;
	public GameObject buttonDance;
	public GameObject buttonInstrument;

	void Start() {
		imageFade.color = Color.white;
		// A duration of 0 makes the white overlay transparent at once. Later fades only change
		// alpha, so it is white again whenever it fades back in.
		imageFade.CrossFadeAlpha(0.0f, 0.0f, true);
		StartCoroutine(SetStartingPositionCoroutine());
	}

	IEnumerator SetStartingPositionCoroutine() {
		// Reading at the end of the first frame lets every Start of that frame run first.
		yield return new WaitForEndOfFrame();
		startingPosition = Character.instance.transform.localPosition;
	}

	public void OnButton_Flute() {
		if (UIButtonHandler.instance.IsBought(Constants.FLUTE)) {
			if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
				if (PlayerPrefs.GetFloat(Constants.STAGEROOM_ENERGY) < 95) {
					if (Character.instance.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE)) {
						StartCoroutine(PlayFluteCoroutine());
					} else {
						// A tap while the character is not idle cancels whatever activity is
						// running and returns it to idle instead of starting a new one.
						StopAllCoroutines();
						StartCoroutine(StopStageRoomAnimations());
					}
				} else {
					UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Can't play flute anymore");
				}
			} else {
				UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
			}
		} else {
			UIButtonHandler.instance.ShowItemPurchasePanel(Constants.FLUTE, true, string.Empty);
		}
	}

	IEnumerator PlayFluteCoroutine() {
		startingPosition = Character.instance.transform.localPosition;
		imageFade.CrossFadeAlpha(1.0f, 0.1f, true);
		yield return new WaitForSeconds(0.15f);
		AudioManager.instance.StopSound();
		Character.instance.PlayAnimation(Constants.FLUTE);
		Character.instance.PlayCharacterSound(AudioManager.instance.flute);
		yield return new WaitForSeconds(0.2f);
		imageFade.CrossFadeAlpha(0.0f, 0.1f, true);
		// The flute clip is started twice. The second start comes one second before the first
		// would end, and the wait after it ends 0.8 s early. With a 5 s clip the flute plays for
		// about 0.15 + 0.2 + 4 + 4.2 = 8.55 s in total.
		yield return new WaitForSeconds(AudioManager.instance.flute.length - 1);
		Character.instance.PlayCharacterSound(AudioManager.instance.flute);
		yield return new WaitForSeconds(AudioManager.instance.flute.length - 0.8f);
		// Energy is read again because it may have changed during the performance. Coins and XP
		// are granted only while it is still under 95, but energy is added either way.
		// Random.Range on ints excludes the maximum, so XP is 10 to 14 and energy 25 to 29.
		if (PlayerPrefs.GetFloat(Constants.STAGEROOM_ENERGY) < 95) {
			Wallet.instance.IncreaseCoins(5, Wallet.instance.coinStartPosition);
			XpLevel.instance.IncreaseXpValue(Random.Range(10, 15));
		}
		UIButtonHandler.instance.AddEnergy(Constants.STAGEROOM_ENERGY, UIButtonHandler.instance.stageRoomButton, Random.Range(25, 30));
		StartCoroutine(StopStageRoomAnimations());
	}

	public void OnButton_Dance() {
		if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
			if (PlayerPrefs.GetFloat(Constants.STAGEROOM_ENERGY) < 95) {
				if (Character.instance.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE)) {
					StartCoroutine(DanceCoroutine());
				} else {
					StopAllCoroutines();
					StartCoroutine(StopStageRoomAnimations());
				}
			} else {
				UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Can't dance anymore");
			}
		} else {
			UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
		}
	}

	IEnumerator DanceCoroutine() {
		startingPosition = Character.instance.transform.localPosition;
		imageFade.CrossFadeAlpha(1.0f, 0.1f, true);
		yield return new WaitForSeconds(0.1f);
		AudioManager.instance.StopSound();
		Character.instance.PlayAnimation(Constants.DANCE);
		Character.instance.PlayCharacterSound(AudioManager.instance.dance);
		yield return new WaitForSeconds(0.15f);
		imageFade.CrossFadeAlpha(0.0f, 0.1f, true);
		yield return new WaitForSeconds(AudioManager.instance.dance.length - 0.15f);
		if (PlayerPrefs.GetFloat(Constants.STAGEROOM_ENERGY) < 95) {
			Wallet.instance.IncreaseCoins(5, Wallet.instance.coinStartPosition);
			XpLevel.instance.IncreaseXpValue(Random.Range(10, 15));
		}
		UIButtonHandler.instance.AddEnergy(Constants.STAGEROOM_ENERGY, UIButtonHandler.instance.stageRoomButton, Random.Range(25, 30));
		StartCoroutine(StopStageRoomAnimations());
	}

	IEnumerator StopStageRoomAnimations() {
		imageFade.CrossFadeAlpha(1.0f, 0.1f, true);
		yield return new WaitForSeconds(0.15f);
		Character.instance.PlayAnimation(Constants.IDLE);
		Character.instance.StopCharacterSound();
		yield return new WaitForSeconds(0.25f);
		imageFade.CrossFadeAlpha(0.0f, 0.1f, true);
		AudioManager.instance.PlaySound();
	}

	public void OnButton_FurnitureButton() {
		// The flag is read before the toggle below, so true means the window is about to close and
		// the activity buttons come back.
		if (UIButtonHandler.instance.isFurnitureUpgradeWindowOpen) {
			buttonDance.SetActive(true);
			buttonInstrument.SetActive(true);
			buttonWardrobe.SetActive(true);
		} else {
			if (!Character.instance.anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE)) {
				StopAllCoroutines();
				StartCoroutine(StopStageRoomAnimations());
			}
			buttonDance.SetActive(false);
			buttonInstrument.SetActive(false);
			buttonWardrobe.SetActive(false);
		}
		FurnitureUtils.instance.toggleFurnituresWindow();
	}

	public void OnButton_Wardrobe() {
		// Below the grown-up threshold the tap does nothing and shows no message.
		if (PlayerPrefs.GetInt(Constants.XP_LEVEL) >= Constants.GROWNUP_LEVEL_THRESHOLD) {
			if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1) {
				PlayerPrefs.SetString(Constants.PREVIOUS_LOADED_SCENE, SceneManager.GetActiveScene().name);
				SceneManager.LoadScene(Constants.WARDROBE);
			} else {
				UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
			}
		}
	}
}
