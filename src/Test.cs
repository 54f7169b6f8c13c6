/*
 * Debug helper that keeps one instance across scene loads. On start it fetches Android's vibrator
 * service through JNI, sets coins to 99999, marks the first start as done and loads the living
 * room. Each frame it maps keys to cheats: reward callbacks, wiping PlayerPrefs, XP changes,
 * draining or refilling room energy, coin changes and vibration.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Test : MonoBehaviour {

	public static Test instance;

	public enum _testingRoom {
		LivingRoom,
		KitchenRoom,
		BathRoom,
		BedRoom,
		GymRoom,
		Playground,
		StageRoom
	}

	AndroidJavaClass unityPlayer;
	AndroidJavaObject currentActivity;
	AndroidJavaObject vibrator;

	Transform[] childss;

	void Start() {
		instance = this;
		DontDestroyOnLoad(this.gameObject);
		name = "TESTING";
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// Needs the Android runtime. This vibrator object is reused by every Vibrate and Cancel
		// call below.
		vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");
		// Writing COINS directly replaces any saved balance before the living room loads.
		PlayerPrefs.SetInt(Constants.COINS, 99999);
		PlayerPrefs.SetInt(Constants.FIRST_START, 1);
		SceneManager.LoadScene(Constants.LIVINGROOM);
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Space)) {
			LivingRoom.instance.OnRewardVideoCompleted();
		}
		if (Input.GetKeyDown(KeyCode.R)) {
			PlayerPrefs.DeleteAll();
			Debug.Log("Deleted Player Prefs");
		}
		if (Input.GetKeyDown(KeyCode.H)) {
			UIButtonHandler.instance.OnRewardVideoCompleted();
		}
		if (Input.GetKeyDown(KeyCode.Escape)) {
			XpLevel.instance.IncreaseXpValue(5);
		}
		if (Input.GetKeyDown(KeyCode.Q)) {
			XpLevel.instance.IncreaseXpValue(-25);
		}
		if (Input.GetKeyDown(KeyCode.A)) {
			EnergyHandler.instance.AddEnergy(Constants.BATHROOM_ENERGY, -200);
			EnergyHandler.instance.AddEnergy(Constants.BEDROOM_ENERGY, -200);
			EnergyHandler.instance.AddEnergy(Constants.GYMROOM_ENERGY, -200);
			EnergyHandler.instance.AddEnergy(Constants.KITCHENROOM_ENERGY, -200);
			EnergyHandler.instance.AddEnergy(Constants.LIVINGROOM_ENERGY, -200);
			EnergyHandler.instance.AddEnergy(Constants.PLAYGROUNDROOM_ENERGY, -200);
			EnergyHandler.instance.AddEnergy(Constants.STAGEROOM_ENERGY, -200);
		}
		if (Input.GetKeyDown(KeyCode.D)) {
			EnergyHandler.instance.AddEnergy(Constants.BEDROOM_ENERGY, 200);
		}
		if (Input.GetKeyDown(KeyCode.S)) {
			Wallet.instance.IncreaseCoins(100, null);
		}
		// D is also handled above, so one press both adds 200 bedroom energy and removes all
		// current coins.
		if (Input.GetKeyDown(KeyCode.D)) {
			Wallet.instance.DecreaseCoins(PlayerPrefs.GetInt(Constants.COINS));
		}
		if (Input.GetKeyDown(KeyCode.N)) {
			Debug.Log(XpLevel.instance.GetXpValue());
		}
		if (Input.GetKeyDown(KeyCode.X)) {
			XpLevel.instance.IncreaseXpValue(99);
		}
		if (Input.GetKeyDown(KeyCode.V)) {
			// Android's vibrate(long[], int) reads the array as alternating off and on times in
			// milliseconds. A repeat index of 1 loops from the second entry until it is cancelled,
			// which the C key does.
			Vibrate(new long[] { 0, 500, 110, 500, 110, 450, 110, 200, 110, 170, 40, 450, 110, 200, 110, 170, 40, 500 }, 1);
		}
		if (Input.GetKeyDown(KeyCode.C)) {
			Cancel();
		}
	}

	public void OnButton_ToggleSize() {
		// Switches XP level between 450 and 200, on either side of the grown-up threshold.
		if (PlayerPrefs.GetInt(Constants.XP_LEVEL) < Constants.GROWNUP_LEVEL_THRESHOLD) {
			PlayerPrefs.SetInt(Constants.XP_LEVEL, 450);
		} else {
			PlayerPrefs.SetInt(Constants.XP_LEVEL, 200);
		}
	}

	public void OnButton_AddCoins() {
		PlayerPrefs.SetInt(Constants.COINS, 95999);
	}

	public void OnButton_DeletePlayerprefs() {
		PlayerPrefs.DeleteAll();
	}

	void Vibrate() {
		if (isAndroid()) {
			vibrator.Call("vibrate");
		} else {
			Handheld.Vibrate();
		}
	}

	void Vibrate(long milliseconds) {
		if (isAndroid()) {
			vibrator.Call("vibrate", milliseconds);
		} else {
			Handheld.Vibrate();
		}
	}

	void Vibrate(long[] pattern, int repeat) {
		if (isAndroid()) {
			vibrator.Call("vibrate", pattern, repeat);
		} else {
			Handheld.Vibrate();
		}
	}

	bool HasVibrator() {
		return isAndroid();
	}

	void Cancel() {
		if (isAndroid()) {
			vibrator.Call("cancel");
		}
	}

	bool isAndroid() {
		return true;
	}
}
