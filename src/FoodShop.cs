/*
 * Runs the in-game food shop screen. On start it shows the stored coin total, begins loading the
 * kitchen scene in the background with activation held back, fills each category's buttons from
 * the inventory list and hides level locks. Category buttons swap the background panel for one
 * category panel, and currentActivePanel records which one is open. The close button either
 * returns to the background or, when already there, lets the preloaded scene activate. Buying
 * reads the Food component on the pressed button, takes coins, raises a per-food count in
 * PlayerPrefs and tweens a spawned copy into the basket area; boughtFood and boughtFoodList build
 * up until a category panel is closed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class FoodShop : MonoBehaviour {

	public InventoryFoodList inventoryFoodList;
	public  GameObject panelBackground;
	public  GameObject panelBabyFood;
	public GameObject panelFruitsAndVegetables;
	public GameObject panelMainMeal;
	public  GameObject panelCandyFood;
	public  GameObject panelDrinks;
	public GameObject panelMessage;

	public  GameObject basket;
	/// <summary>
	/// Starts as panelBackground; OnButton_ClosePanelFood compares against it to decide between
	/// leaving the scene and closing a category panel.
	/// </summary>
	private GameObject currentActivePanel;
	/// <summary>
	/// Waypoints for the bought-food tween; OnButton_BuyFood walks them in array order and keeps
	/// those at or below the spawn height, so the path follows their order from top to bottom.
	/// </summary>
	public Transform[] positions;
	public GameObject prefabJumpingFood;

	public GameObject[] buttonsBabyFood;
	public GameObject[] buttonsFruitsAndVegetables;
	public GameObject[] buttonsMainMeal;
	public GameObject[] buttonsCandyFood;
	public GameObject[] buttonsDrinks;

	[Space]
	public Button buttonCandyShop;
	public Button buttonMainMealShop;
	public Button buttonDrinksShop;
	public Button buttonsFruitsShop;

	[Space]
	public GameObject lockLevel5;
	public GameObject lockLevel10;

	public GameObject lockLevel20;

	public GameObject lockLevel25;

	public GameObject lockLevel35;

	public GameObject lockLevel40;

	[Space]
	public AudioClip soundBuyFood;
	public AudioClip soundButtonClick;

	//Number of shop foods, bought at the moment
	private int boughtFood;

	//Shop foods, bought at the moment
	private List<GameObject> boughtFoodList;

	/// <summary>
	/// Held from Start so the kitchen scene can load while the shop is open; the scene switches
	/// only once allowSceneActivation is set true on close.
	/// </summary>
	private AsyncOperation asynch;
	public Text textCoins;
	AudioSource audioSource;

	void Start () {
		audioSource = GetComponent<AudioSource> ();
		textCoins.text = PlayerPrefs.GetInt (Constants.COINS).ToString ();
		boughtFoodList = new List<GameObject>();
		currentActivePanel = panelBackground;
		//Loding room scene in background, to reduce waiting time on return
		asynch = SceneManager.LoadSceneAsync (Constants.KITCHENROOM);
		// With activation held, the load advances but the shop stays on screen until
		// OnButton_ClosePanelFood releases it.
		asynch.allowSceneActivation = false;
		// Must run before any purchase, since it adds the Food components that OnButton_BuyFood
		// reads from the selected button.
		CatergorizeFoodIntoSeparateList ();

		//Removing shop button locks (rose sign) based on current level
		int currentLevel = PlayerPrefs.GetInt (Constants.XP_LEVEL);
		// Child 0 of each shop button is its lock sign; the fruits button's sign is always hidden,
		// while the main meal, candy and drinks signs use the same thresholds (1500, 3000, 5000)
		// that their OnButton handlers check before opening a panel.
		buttonsFruitsShop.transform.GetChild (0).gameObject.SetActive (false);
		// Thresholds are cumulative: a level of 2600 hides the locks for 500 through 2500 but
		// keeps those from 3000 upward.
		if (currentLevel >= 500)
			lockLevel5.SetActive (false);
		if (currentLevel >= 1000)
			lockLevel10.SetActive (false);
		if (currentLevel >= 1500)
			buttonMainMealShop.transform.GetChild (0).gameObject.SetActive (false);
		if (currentLevel >= 2000)
			lockLevel20.SetActive (false);
		
		if (currentLevel >= 2500)
			lockLevel25.SetActive (false);
		if (currentLevel >= 3000)
			buttonCandyShop.transform.GetChild (0).gameObject.SetActive (false);
		if (currentLevel >= 3500)
			lockLevel35.SetActive (false);
		if (currentLevel >= 4000)
			lockLevel40.SetActive (false);
		if (currentLevel >= 5000)
			buttonDrinksShop.transform.GetChild (0).gameObject.SetActive (false);
	}

	/**
	Separating foods by categories and adding on respective shop panels
	**/
	private void CatergorizeFoodIntoSeparateList()
	{
		// FindAll keeps the inventory's order, so the nth item of a category fills the nth button;
		// a category with no items leaves its buttons as they are.
		List<InventoryFood> babyFood = inventoryFoodList.itemList.FindAll(x => x.foodCategory == "BabyFood");
		for (int count = 0; count < babyFood.Count;count++) {
			// Items beyond the number of buttons are dropped: with 8 baby foods and 6 buttons,
			// index 6 hits the break and indices 6 and 7 are never shown.
			if (count <= (buttonsBabyFood.Length - 1)) {
				buttonsBabyFood [count].GetComponentInChildren<Button> ().image.sprite = babyFood [count].spriteFood;
				buttonsBabyFood [count].GetComponentInChildren<Text> ().text = babyFood [count].price.ToString ();

				// The Food component goes on the same object as the Button, which is the object
				// the event system reports as selected when OnButton_BuyFood runs.
				buttonsBabyFood [count].GetComponentInChildren<Button> ().gameObject.AddComponent<Food> ().initializeFood (babyFood [count].foodName, babyFood [count].price, babyFood [count].energyFillAmount);
			} else {
				break;
			}
		}

		List<InventoryFood> fruits = inventoryFoodList.itemList.FindAll(x => x.foodCategory == "FruitsAndVegetables");
		for (int count = 0; count < fruits.Count;count++) {
			if (count <= (buttonsFruitsAndVegetables.Length - 1)) {
				buttonsFruitsAndVegetables [count].GetComponentInChildren<Button> ().image.sprite = fruits [count].spriteFood;
				buttonsFruitsAndVegetables [count].GetComponentInChildren<Text> ().text = fruits [count].price.ToString ();
				buttonsFruitsAndVegetables [count].GetComponentInChildren<Button> ().gameObject.AddComponent<Food> ().initializeFood (fruits[count].foodName, fruits [count].price, fruits [count].energyFillAmount);
			} else {
				break;
			}
		}

		List<InventoryFood> mainMeal = inventoryFoodList.itemList.FindAll(x => x.foodCategory == "MainMeal");
		for (int count = 0; count < mainMeal.Count;count++) {
			if (count <= (buttonsMainMeal.Length - 1)) {
				buttonsMainMeal [count].GetComponentInChildren<Button> ().image.sprite = mainMeal [count].spriteFood;
				buttonsMainMeal [count].GetComponentInChildren<Text> ().text = mainMeal [count].price.ToString ();
				buttonsMainMeal [count].GetComponentInChildren<Button> ().gameObject.AddComponent<Food> ().initializeFood (mainMeal[count].foodName, mainMeal [count].price, mainMeal [count].energyFillAmount);
			} else {
				break;
			}
		}
	

	List<InventoryFood> candyFood = inventoryFoodList.itemList.FindAll(x => x.foodCategory == "CandyFood");
		for (int count = 0; count < candyFood.Count;count++) {
			if (count <= (buttonsCandyFood.Length - 1)) {
				buttonsCandyFood [count].GetComponentInChildren<Button> ().image.sprite = candyFood [count].spriteFood;
				buttonsCandyFood [count].GetComponentInChildren<Text> ().text = candyFood [count].price.ToString ();
				buttonsCandyFood [count].GetComponentInChildren<Button> ().gameObject.AddComponent<Food> ().initializeFood (candyFood[count].foodName, candyFood [count].price, candyFood [count].energyFillAmount);
			} else {
				break;
			}
		}

		List<InventoryFood> drinks = inventoryFoodList.itemList.FindAll(x => x.foodCategory == "Drinks");
		for (int count = 0; count < drinks.Count;count++) {
			if (count <= (buttonsDrinks.Length - 1)) {
				buttonsDrinks [count].GetComponentInChildren<Button> ().image.sprite = drinks [count].spriteFood;
				buttonsDrinks [count].GetComponentInChildren<Text> ().text = drinks [count].price.ToString ();
				buttonsDrinks [count].GetComponentInChildren<Button> ().gameObject.AddComponent<Food> ().initializeFood (drinks[count].foodName,drinks [count].price, drinks [count].energyFillAmount);
			} else {
				// Return here ends the method just as break would, since drinks is the last
				// category.
				return;
			}
		}
	}

	/*
		Button Delegate functions
	 */
	public void OnButton_BabyFood () {
		PlayButtonSound ();
		currentActivePanel = panelBabyFood;
		panelBackground.SetActive (false);
		panelBabyFood.SetActive (true);
	}

	public void OnButton_Fruits () {
		PlayButtonSound ();
		panelBackground.SetActive (false);
		panelFruitsAndVegetables.SetActive (true);
		currentActivePanel = panelFruitsAndVegetables;
	}

	public void OnButton_MainMeal () {
		PlayButtonSound ();
		// Level is re-read from PlayerPrefs on each press rather than relying on the lock signs
		// hidden in Start.
		if (PlayerPrefs.GetInt (Constants.XP_LEVEL) >= 1500) {
			panelBackground.SetActive (false);
			panelMainMeal.SetActive (true);
			currentActivePanel = panelMainMeal;
		} else {
			ShowMessage ("Reach Level 15");
		}
	}

	public void OnButton_CandyFood () {
		if (PlayerPrefs.GetInt (Constants.XP_LEVEL) >= 3000) {
			PlayButtonSound ();
			panelBackground.SetActive (false);
			panelCandyFood.SetActive (true);
			currentActivePanel = panelCandyFood;
		} else {
			ShowMessage ("Reach Level 30");
		}
	}

	public void OnButton_Drinks () {
		PlayButtonSound ();
		if (PlayerPrefs.GetInt (Constants.XP_LEVEL) >= 5000) {
			panelBackground.SetActive (false);
			panelDrinks.SetActive (true);
			currentActivePanel = panelDrinks;
		} else {
			ShowMessage ("Reach Level 50");
		}
	}

	public void OnButton_ClosePanelFood() {
		PlayButtonSound ();
		// On the background panel the close button acts as back, activating the kitchen scene
		// preloaded in Start.
		if (currentActivePanel == panelBackground) {
			//Loading Scene on back button press
			asynch.allowSceneActivation = true;
		} else {
			currentActivePanel.SetActive (false);
			panelBackground.SetActive (true);
			currentActivePanel = panelBackground;
			//Reset food in kitchenLeftPanel after close button
			foreach (GameObject food in boughtFoodList) {
				DestroyImmediate (food);
			}

			boughtFoodList.Clear ();
			boughtFood = 0;
		}
	}

	public void OnButton_BuyFood () {
		PlayBuySound ();
		// Relies on the pressed button being the current selection; its Food component was
		// attached in CatergorizeFoodIntoSeparateList.
		GameObject foodSelected = EventSystem.current.currentSelectedGameObject;
		// A price equal to the balance is allowed and leaves 0 coins.
		if (PlayerPrefs.GetInt (Constants.COINS) >= foodSelected.GetComponent<Food> ().price) {
			PlayerPrefs.SetInt (Constants.COINS, PlayerPrefs.GetInt (Constants.COINS) - foodSelected.GetComponent<Food> ().price);
			textCoins.text = PlayerPrefs.GetInt (Constants.COINS).ToString ();
			// Each food name is its own PlayerPrefs key holding how many were bought; a missing
			// key reads as 0, so the first purchase stores 1.
			PlayerPrefs.SetInt (foodSelected.GetComponent<Food> ().foodName, PlayerPrefs.GetInt (foodSelected.GetComponent<Food> ().foodName) + 1);
			GameObject newGameObject;
			bool positionSet = false;
			boughtFood++;

			newGameObject = GameObject.Instantiate (prefabJumpingFood, foodSelected.transform.position, Quaternion.identity);
			newGameObject.transform.eulerAngles += new Vector3 (0.0f, 0.0f, Random.Range (-25, 25.0f));
			newGameObject.GetComponent<SpriteRenderer> ().sprite = foodSelected.GetComponent<Image> ().sprite;
			// Integer Range excludes the upper bound, giving orders 1 to 8, so overlapping copies
			// stack in varying order.
			newGameObject.GetComponent<SpriteRenderer> ().sortingOrder = Random.Range (1, 9);
			boughtFoodList.Add (newGameObject);
			List<Transform> pathSelect = new List<Transform> ();
			// The path starts one waypoint above the first one at or below the spawn height, then
			// includes every later qualifying waypoint. With waypoint heights 3, 2, 1, 0 and a
			// spawn at 1.5, the first match is index 2, so the path is heights 2, 1, 0.
			for (int count = 0; count < positions.Length; count++) {
				if (positions [count].position.y <= newGameObject.transform.position.y) {
					if (!positionSet) {
						pathSelect.Add (positions [count - 1]);
						positionSet = true;
					}
					pathSelect.Add (positions [count]);
				}
			}

			Vector3[] path = new Vector3[pathSelect.Count];
			for (int count = 0; count < pathSelect.Count; count++)
				path [count] = pathSelect [count].position;

			//Adding dynamicity to food placement into left panel box
			if (boughtFood <= 12) {
				path [path.Length - 1] += new Vector3 (Random.Range (-0.55f, 0.55f), Random.Range (-0.1f, 0.1f), 0);
			}
			if (boughtFood > 12 && boughtFood < 16) {
				path [path.Length - 1] += new Vector3 (0, 0.45f, 0);
				path [path.Length - 1] += new Vector3 (Random.Range (-0.55f, 0.55f), Random.Range (-0.1f, 0.1f), 0);
			} else if (boughtFood >= 16 && boughtFood < 24) {
				path [path.Length - 1] += new Vector3 (0, 0.65f, 0);
				path [path.Length - 1] += new Vector3 (Random.Range (-0.85f, 0.85f), Random.Range (-0.1f, 0.1f), 0);
			}
			if (boughtFood >= 24) {
				path [path.Length - 1] += new Vector3 (0, 0.75f, 0);
				path [path.Length - 1] += new Vector3 (Random.Range (-0.85f, 0.85f), Random.Range (-0.1f, 0.1f), 0);
			}
			// easeOutBounce over 1.25 seconds makes the copy bounce as it reaches the final point.
			iTween.MoveTo (newGameObject, iTween.Hash ("path", path, "easetype", iTween.EaseType.easeOutBounce, "time", 1.25f));
		} else {
			ShowMessage ("You don't have enough coins to buy " + foodSelected.GetComponent<Food> ().foodName);
		}
	}

	private void  ShowMessage(string message) {
		panelMessage.GetComponentInChildren<Text> ().text = message;
		// The message panel is shown by its Animator's "Open" trigger and hidden by the "Close"
		// trigger in OnButton_Ok, not by SetActive.
		panelMessage.GetComponent<Animator> ().SetTrigger ("Open");
	}

	public void OnButton_Ok () {
		panelMessage.GetComponent<Animator> ().SetTrigger ("Close");
	}

	private void  PlayButtonSound() {
		// Sound plays only when the SOUND preference is exactly 1.
		if(PlayerPrefs.GetInt(Constants.SOUND) == 1)
			audioSource.PlayOneShot (soundButtonClick);
	}

	private void  PlayBuySound () {
		if(PlayerPrefs.GetInt(Constants.SOUND) == 1)
			audioSource.PlayOneShot (soundBuyFood);
	}

}
