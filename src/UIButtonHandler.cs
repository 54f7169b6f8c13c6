/*
 * Runs the room HUD of a pet game. It handles the settings, info and exit panels, the sound, music
 * and microphone toggles, a purchase dialog backed by PlayerPrefs unlock keys for rooms, potions
 * and activities, energy bars on the room buttons, the XP bar with its level-up sequence and coin
 * reward, and scene loading with a progress overlay. Start builds itemList before anything calls
 * IsBought, Buy or GetItemPrice, because all three search it. The open-panel flags are shared by
 * every button handler and block conflicting panels. A level-up runs RefreshXp,
 * FillXpBarCoroutine, NextXpLevelCoroutine, OnButton_CloseCompleteXpLevel and then
 * OnButton_CloseCoinsReward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System;

/// <summary>
/// Each room-unlock item's button holds the energy text as child 1, the energy fill image as child
/// 2 and the lock as child 3. The Item constructor and UpdateButtonEnergy both depend on this
/// child order.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class UIButtonHandler : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start rather than Awake, so other scripts should read it only after this
	/// component's Start has run.
	/// </summary>
	public static UIButtonHandler instance;

	[Header("Panels")]
	public GameObject UIButtons_Panel;
	public GameObject furnitureUpgradeWindowPanel;
	public GameObject advertisementPanel;
	public GameObject settingsPanel;
	public GameObject infoPanel;
	public GameObject exitPanel;

	/// <summary>
	/// OnGUI enables its Canvas once an async scene load has started. The Image under child 0's
	/// child 0 shows the load progress.
	/// </summary>
	public GameObject LoadingRaycaster;

	public GameObject xpLevelPanel;
	public GameObject levelCompletedPanel;
	public GameObject potionCabinet;

	public Transform scrollRectContent;

	/// <summary>
	/// Recomputed every frame from timer. It becomes true only after spamPreventTime has elapsed,
	/// and it gates the microphone toggle.
	/// </summary>
	private bool isInteractable;

	[Header("Buttons")]
	public Button settingsButton;
	public GameObject soundButton;
	public GameObject musicButton;
	public Button microphoneButton;

	public GameObject potionHungryButton;
	public GameObject potionEnergyButton;
	public GameObject potionMaxButton;
	public GameObject fartButton;
	public GameObject furnitureButton;
	public GameObject crossPromoButton;

	public GameObject instrumentButton;
	public GameObject runningButton;
	public GameObject kickBallButton;
	public GameObject scaredOfWitchButton;

	[Header("Item Purchase Panel")]
	public GameObject purchaseItemPanel;
	public GameObject purchaseItemPanelYesButton;
	public GameObject purchaseItemPanelNoButton;
	public GameObject purchaseItemPanelOkButton;
	public Text purchaseItemPanelTitle;

	[Header("Room Buttons")]
	public GameObject livingRoomButton;
	public GameObject kitchenRoomButton;
	public GameObject bathRoomButton;
	public GameObject bedRoomButton;
	public GameObject gymRoomButton;
	public GameObject playgroundRoomButton;
	public GameObject stageRoomButton;

	[Space]
	public Sprite spriteSoundOn;
	public Sprite spriteSoundOff;
	public Sprite spriteMicrophoneEnabled;
	public Sprite spriteMicrophoneDisabled;

	public Sprite spriteMusicOn;
	public Sprite spriteMusicOff;

	[Header("XP")]
	public Image imageXpBarFill;
	public Image imageXpFade;

	public Text textXpLevel;
	public ScrollRect _sr;
	public RectTransform miniPlayer;

	private RectTransform _content;

	public RectTransform[] levels;

	public RectTransform MaskTransform;

	/// <summary>
	/// Realtime delay between the easing steps of FocusToPosition.
	/// </summary>
	private float AnimTime = 0.01f;
	/// <summary>
	/// Used directly as the normalized scroll tolerance. MoveMiniPlayer multiplies it by 100, so
	/// the mini player's tolerance is 1 local unit.
	/// </summary>
	private float tolerance = 0.01f;
	/// <summary>
	/// FocusToPosition stops early while this is false.
	/// </summary>
	private bool canUpdateScroll = true;

	[Header("LevelCompleted")]
	public Text textLevelCompletedLevel;
	public GameObject textYouHaveUnlocked;
	public Text[] textUnlockedItem;
	public Image[] imageUnlockedItem;

	public GameObject panelCoinsReward;
	public GameObject panelSingleCoins;
	public GameObject panelDoubleCoins;
	public Text textSingleCoinsValue;
	public Text textDoubleCoinsValue;

	[Space]
	public Sprite spriteWardrobeCostumes;
	public Sprite spriteWardrobeFootwear;
	public Sprite spriteWardrobeGlasses;
	public Sprite spriteWardrobeHair;
	public Sprite spriteWardrobeHats;
	public Sprite spriteWardrobeOutfit;
	public Sprite spriteWardrobeSkins;

	[Space]
	public Sprite spriteMiniPlayerBaby;
	public Sprite spriteMiniPlayerAdult;

	public InventoryItemList inventoryList;
	public InventoryWardrobeList inventoryWardrobeList;

	private AudioSource audioSource;
	private float timer;
	/// <summary>
	/// Length of the lockout after each microphone toggle and after Start, in seconds.
	/// </summary>
	private float spamPreventTime = 1.0f;

	[NonSerialized]
	public bool isSettingsOpen;
	bool isExitPanelOpen;
	bool isInfoPanelOpen;

	[Space]
	public bool isMicrophoneEnabled;

	public bool isFurnitureUpgradeWindowOpen;

	public bool isPotionCabinetOpen;

	public bool isPurchaseItemPanelOpen;

	/// <summary>
	/// One purchasable entry in itemList. The price is in Wallet coins, and isRoomButton selects
	/// which child layout the constructor expects.
	/// </summary>
	public class Item
	{
		public string name;
		public int price;
		public bool isRoomButton;

		public GameObject itemObject;
		public GameObject itemEnergyText;
		public GameObject itemEnergyImg;
		public GameObject itemLock;

		public Item(string _name, int _price, GameObject _itemObject, bool _isRoomButton)
		{
			name = _name;
			price = _price;
			isRoomButton = _isRoomButton;
			itemObject = _itemObject;

			if (isRoomButton)
			{
				itemEnergyText = _itemObject.transform.GetChild(1).gameObject;
				itemEnergyImg = _itemObject.transform.GetChild(2).gameObject;
				itemLock = _itemObject.transform.GetChild(3).gameObject;
			}
			else
			{
				// Non-room items have only a lock, at child 0.
				itemLock = _itemObject.transform.GetChild(0).gameObject;
			}
		}
	}

	[NonSerialized]
	public bool isAnythingBought;

	/// <summary>
	/// Built in Start by AddUnlockableItemsToList. IsBought treats any name missing from this list
	/// as already owned.
	/// </summary>
	private ArrayList itemList;

	/// <summary>
	/// Other scripts can set this flag. Update consumes it once and snaps every room energy display
	/// to its stored PlayerPrefs value.
	/// </summary>
	public bool updateButtonsTrigger;

	/// <summary>
	/// Volumes saved by OnButton_Sound, indexed by each source's position in the FindObjectsOfType
	/// result. Only 30 slots exist.
	/// </summary>
	private float[] arrayAudioSourceBackup = new float[30];
	private AudioSource[] arrayAudioSource;

	private string bundleIdentifier;
	private string channelName;
	[HideInInspector]
	public string productName;

	public SelectStore Store; // Store in which this app should be released 

	void Awake()
	{
		// Cached here because Start and CenterOnItem use the scroll content, and Awake runs before
		// Start.
		_content = _sr.content;
	}

	// Use this for initialization
	void Start()
	{
		// Singleton guard. A second handler removes only this component, not its GameObject.
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			DestroyImmediate(this);
		}

		// Restores the horizontal scroll of the room button strip. Update saves that position into
		// a static field whenever a touch begins over UI, so the position carries over between
		// scene loads.
		Vector3 newPos = new Vector3(Constants.CURRENT_SCROLL_POSITION, scrollRectContent.localPosition.y, scrollRectContent.localPosition.z);
		scrollRectContent.localPosition = newPos;

		imageXpBarFill.fillAmount = XpLevel.instance.GetXpValue();
		textXpLevel.text = XpLevel.instance.GetXpLevel().ToString();

		FixSoundSprite();
		FixMusicSprite();

		bundleIdentifier = Application.identifier;
		channelName = Application.companyName;
		productName = Application.productName;

		AddUnlockableItemsToList();

		timer = spamPreventTime;

		// Passing a null button makes the coroutine snap every room button to its stored energy
		// instead of animating one.
		StartCoroutine(UpdateButtonEnergy(0.0f, 0.0f, null));

		// Parenting to the current level marker lets the mini player be placed 60 units above it
		// in the marker's local space. Re-parenting to the content keeps that world position, so
		// afterwards the mini player scrolls with the map.
		miniPlayer.SetParent(levels[XpLevel.instance.GetXpLevel()]);
		miniPlayer.localPosition = new Vector2(0.0f, 60.0f);

		miniPlayer.SetParent(_content);

		audioSource = GetComponent<AudioSource>();

		// Passing false makes this an animated scroll through FocusToPosition, not a snap.
		CenterOnItem(levels[XpLevel.instance.GetXpLevel()], false);

		UnlockLevels();

		AdvertisementManager.instance.SetCrossPromoButton(crossPromoButton.GetComponent<Button>());

		if (SceneManager.GetActiveScene().name == Constants.PLAYGROUNDROOM)
		{
			furnitureButton.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update()
	{
		// The countdown continues below zero, so isInteractable stays true until something resets
		// timer to spamPreventTime.
		timer -= Time.deltaTime;

		if (timer <= 0)
			isInteractable = true;
		else
			isInteractable = false;

		if (updateButtonsTrigger)
		{
			StartCoroutine(UpdateButtonEnergy(0.0f, 0.0f, null));
			updateButtonsTrigger = false;
		}

		// The position is stored only at the moment a touch begins over a UI element. Touches on
		// the 3D scene leave it unchanged.
		if (Input.touchCount > 0)
		{
			if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					Constants.CURRENT_SCROLL_POSITION = scrollRectContent.transform.localPosition.x;
				}
			}
		}
		
		// The permission callbacks only set flags, and the real work happens here on the next
		// Update. Each flag is cleared before its handler runs, so each handler runs once.
		if (isPermisionDenied) {
			isPermisionDenied = false;
			DelayPermissionDenied();
		}

		if (isPermisionGranted) {
			isPermisionGranted = false;	
			DelayPermissionGranted();
		}
	}

	/// <summary>
	/// The gym, playground and stage rooms always cost 1000. The three potions are added only in
	/// the kitchen, and at most one scene-specific activity is added. RemoveLocks at the end syncs
	/// the lock and energy visuals with the saved unlocks.
	/// </summary>
	private void AddUnlockableItemsToList()
	{
		itemList = new ArrayList();

		itemList.Add(new Item(Constants.GYMROOM, 1000, gymRoomButton, true));
		itemList.Add(new Item(Constants.PLAYGROUNDROOM, 1000, playgroundRoomButton, true));
		itemList.Add(new Item(Constants.STAGEROOM, 1000, stageRoomButton, true));

		if (SceneManager.GetActiveScene().name == Constants.KITCHENROOM)
		{
			itemList.Add(new Item(Constants.POTION_HUNGRY, 250, potionHungryButton, false));
			itemList.Add(new Item(Constants.POTION_ENERGY, 250, potionEnergyButton, false));
			itemList.Add(new Item(Constants.POTION_MAX, 500, potionMaxButton, false));
		}

		if (SceneManager.GetActiveScene().name == Constants.STAGEROOM)
		{
			itemList.Add(new Item(Constants.FLUTE, 500, instrumentButton, false));
		}
		else if (SceneManager.GetActiveScene().name == Constants.GYMROOM)
		{
			itemList.Add(new Item(Constants.TREADMILL, 500, runningButton, false));
		}
		else if (SceneManager.GetActiveScene().name == Constants.PLAYGROUNDROOM)
		{
			itemList.Add(new Item(Constants.SCARED_OF_WITCH, 500, scaredOfWitchButton, false));
		}

		RemoveLocks();
	}


	/// <summary>
	/// With yesNo true, this shows a Yes/No confirmation titled with the item and its price. With
	/// yesNo false, it shows an OK-only message, where optionalMessage replaces the title when it
	/// is not empty. Listeners are removed before new ones are added, so repeated openings never
	/// stack handlers.
	/// </summary>
	public void ShowItemPurchasePanel(string itemName, bool yesNo, string optionalMessage = "")
	{
		purchaseItemPanel.GetComponent<Animator>().SetTrigger("Open");

		isPurchaseItemPanelOpen = true;

		purchaseItemPanelNoButton.SetActive(yesNo);

		if (yesNo)
			purchaseItemPanelNoButton.GetComponent<Button>().onClick.RemoveAllListeners();

		if (yesNo)
			purchaseItemPanelNoButton.GetComponent<Button>().onClick.AddListener(() => {OnButton_PurchaseItemNO();});

		purchaseItemPanelYesButton.SetActive(yesNo);

		if (yesNo)
			purchaseItemPanelYesButton.GetComponent<Button>().onClick.RemoveAllListeners();

		if (yesNo)
			purchaseItemPanelYesButton.GetComponent<Button>().onClick.AddListener(() => {OnButton_PurchaseItemYES(itemName);});

		// Splits camel case for display by inserting a space at each lower-to-upper boundary, for
		// example "PotionMax" becomes "Potion Max".
		string newStr = Regex.Replace(itemName, "([a-z])([A-Z])", "$1 $2");

		// GetItemPrice returns 0 for a name not in itemList, so an unknown or empty name shows
		// "for 0".
		purchaseItemPanelTitle.text = "Do you want to buy " + newStr + " for " + GetItemPrice(itemName);
		purchaseItemPanelOkButton.SetActive(!yesNo);

		if (!yesNo) 
		{
			purchaseItemPanelOkButton.GetComponent<Button>().onClick.RemoveAllListeners();
			purchaseItemPanelOkButton.GetComponent<Button>().onClick.AddListener(() => { OnButton_PurchaseItemOK(); });
			
			if (optionalMessage != string.Empty)
			{
				purchaseItemPanelTitle.text = optionalMessage;
			}
		}
	}

	public void OnButton_PurchaseItemOK() {

		purchaseItemPanel.GetComponent<Animator>().SetTrigger("Close");

		PlayButtonSound();

		isPurchaseItemPanelOpen = false;
	}

	/// <summary>
	/// The dialog is not closed here. Buy reopens it in OK mode with either a success message or a
	/// not-enough-money message.
	/// </summary>
	public void OnButton_PurchaseItemYES(string itemName) {

		PlayButtonSound();

		Buy(itemName);
	}

	public void OnButton_PurchaseItemNO() {

		PlayButtonSound();

		purchaseItemPanel.GetComponent<Animator>().SetTrigger("Close");

		isPurchaseItemPanelOpen = false;
	}

	/// <summary>
	/// Scans the whole list, so if names repeat, the last match wins. A name with no match returns
	/// 0.
	/// </summary>
	private int GetItemPrice(string itemName)
	{
		int price = 0;

		foreach (Item item in itemList)
		{
			if (itemName == item.name)
			{
				price = item.price;
			}
		}

		return price;
	}

	/// <summary>
	/// The lock stays visible while an item is unowned. Room buttons show their energy text and bar
	/// only once the room is owned.
	/// </summary>
	private void RemoveLocks()
	{
		foreach (Item item in itemList)
		{
			bool isItemBought = IsBought(item.name);
			item.itemLock.SetActive(!isItemBought);

			if (item.isRoomButton)
			{
				item.itemEnergyImg.SetActive(isItemBought);
				item.itemEnergyText.SetActive(isItemBought);
			}
		}
	}

	/// <summary>
	/// Acts only on the first item with a matching name and does nothing when there is no match.
	/// The check uses &gt;=, so a player with exactly 1000 coins can buy a 1000-coin room and is
	/// left with 0.
	/// </summary>
	public void Buy(string itemName)
	{
		foreach (Item item in itemList)
		{
			if (item.name == itemName)
			{
				string newStr = Regex.Replace(itemName, "([a-z])([A-Z])", "$1 $2");

				if (Wallet.instance.GetAmount() >= item.price)
				{
					ShowItemPurchasePanel(string.Empty, false, "You successfully purchased " + newStr);

					Wallet.instance.DecreaseCoins(item.price);

					ItemPurchased(itemName);
				}
				else
				{
					ShowItemPurchasePanel(string.Empty, false, "You do not have enough money to buy " + newStr);
				}

				break;
			}
		}
	}

	void ItemPurchased(string itemName)
	{
		// IsBought tests only whether this key exists, so the stored value does not matter. The
		// potion handlers delete the key on use, which makes each potion a single-use purchase.
		PlayerPrefs.SetInt(itemName + "unlocked", 1);
		RemoveLocks();
	}

	/// <summary>
	/// Returns true for any name absent from itemList, so every room other than gym, playground and
	/// stage is always loadable. A listed name is owned only if its "unlocked" key exists.
	/// </summary>
	public bool IsBought(string itemName)
	{
		bool shouldItBePurchased = false;

		foreach (Item item in itemList)
		{
			if (itemName == item.name)
			{
				shouldItBePurchased = true;
				break;
			}
		}

		if (shouldItBePurchased)
		{
			if (PlayerPrefs.HasKey(itemName + "unlocked"))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	public void OnButton_Levels()
	{
		// The current scene is saved so the levels room knows where to return.
		PlayerPrefs.SetString(Constants.PREVIOUS_LOADED_SCENE, SceneManager.GetActiveScene().name);
		SceneManager.LoadScene(Constants.LEVELS_ROOM);
	}

	/// <summary>
	/// Scales the fade image up, then shows the XP level panel and hides the XP bar. It scales the
	/// fade back down, then re-parents the mini player to the current level marker so
	/// MoveMiniPlayer can animate it into place.
	/// </summary>
	private IEnumerator OnButtonLevelsCoroutine()
	{
		iTween.ScaleTo(imageXpFade.gameObject, new Vector3(40.0f, 40.0f, 1.0f), 1.5f);
		yield return new WaitForSeconds(1.0f);

		// Puts the mini player at world y -500, so MoveMiniPlayer visibly slides it up to its
		// marker.
		miniPlayer.transform.position = new Vector3(0.0f, -500.0f, 0.0f);

		xpLevelPanel.SetActive(true);
		imageXpBarFill.transform.parent.gameObject.SetActive(false);

		iTween.ScaleTo(imageXpFade.gameObject, new Vector3(0.0f, 0.0f, 0.0f), 1.5f);
		yield return new WaitForSeconds(1.5f);

		miniPlayer.SetParent(levels[XpLevel.instance.GetXpLevel()]);

		StartCoroutine(MoveMiniPlayer());

		CenterOnItem(levels[XpLevel.instance.GetXpLevel()], false); // Always called last
	}

	public void RefreshXp()
	{
		// UnlockLevels runs immediately, while the bar fill animates over several frames.
		StartCoroutine(FillXpBarCoroutine());

		UnlockLevels();
	}

	/// <summary>
	/// Raises the fill by 0.01 every 0.01 s until it reaches the new value. If the new value is not
	/// higher but the level has risen (xpLevel below GetXpLevel()), it fills to 1, resets to 0 and
	/// fills to the new value. For example, 0.8 goes to 0.3 through 1.0 and 0. If the value dropped
	/// without a level change, the bar is left as is.
	/// </summary>
	private IEnumerator FillXpBarCoroutine()
	{
		float nextFillValue = XpLevel.instance.GetXpValue();

		if (imageXpBarFill.fillAmount < nextFillValue)
		{

			while (imageXpBarFill.fillAmount < nextFillValue)
			{
				// Because the step is added until the fill is no longer below the target, the bar
				// can overshoot by up to 0.01.
				imageXpBarFill.fillAmount += 0.01f;
				yield return new WaitForSeconds(0.01f);
			}
		}
		else
		{
			if (XpLevel.instance.xpLevel < XpLevel.instance.GetXpLevel())
			{
				while (imageXpBarFill.fillAmount < 1.0f)
				{
					imageXpBarFill.fillAmount += 0.01f;
					yield return new WaitForSeconds(0.01f);
				}

				imageXpBarFill.fillAmount = 0.0f;

				while (imageXpBarFill.fillAmount < nextFillValue)
				{
					imageXpBarFill.fillAmount += 0.01f;
					yield return new WaitForSeconds(0.01f);
				}
			}
		}

		textXpLevel.text = XpLevel.instance.GetXpLevel().ToString();

		// The level-up sequence starts only after the bar animation finishes.
		if (XpLevel.instance.GetXpLevel() > XpLevel.instance.xpLevel)
		{
			XpNextLevel();
		}
	}

	public void XpNextLevel()
	{
		StartCoroutine(NextXpLevelCoroutine());
	}

	/// <summary>
	/// Stops the character's sound and fades to the level map. It moves the mini player to the new
	/// level, then after 3 s fades again and shows the level-completed panel listing up to three
	/// items unlocked at this level.
	/// </summary>
	private IEnumerator NextXpLevelCoroutine()
	{
		if (Character.instance != null)
		{
			Character.instance.StopCharacterSound();
		}

		iTween.ScaleTo(imageXpFade.gameObject, new Vector3(40.0f, 40.0f, 1.0f), 1.5f);
		yield return new WaitForSeconds(1.0f);

		xpLevelPanel.SetActive(true);
		imageXpBarFill.transform.parent.gameObject.SetActive(false);

		iTween.ScaleTo(imageXpFade.gameObject, new Vector3(0.0f, 0.0f, 0.0f), 1.5f);
		yield return new WaitForSeconds(1.5f);

		miniPlayer.SetParent(levels[XpLevel.instance.GetXpLevel()]);

		StartCoroutine(MoveMiniPlayer());

		CenterOnItem(levels[XpLevel.instance.GetXpLevel()], false); // Always called last

		yield return new WaitForSeconds(3.0f);

		iTween.ScaleTo(imageXpFade.gameObject, new Vector3(40.0f, 40.0f, 1.0f), 1.5f);
		yield return new WaitForSeconds(1.0f);
		levelCompletedPanel.SetActive(true);
		// Shows the level just finished: reaching level 5 displays 4.
		textLevelCompletedLevel.text = (XpLevel.instance.GetXpLevel() - 1).ToString();

		int unlockableItemCount = 0;

		// The layout assumes exactly three unlock slots, so both textUnlockedItem and
		// imageUnlockedItem need at least three entries. Every slot is hidden first, so slots that
		// stay unused remain hidden.
		for (int i = 0; i < 3; i++)
		{
			textUnlockedItem[i].transform.parent.gameObject.SetActive(false);
		}

		textYouHaveUnlocked.SetActive(false);

		// Checking which furniture item we unlocked on a current XP level
		foreach (InventoryItem _inventoryItem in inventoryList.itemList)
		{
			// Furniture fills the slots before wardrobe items. Once three slots are used, the loop
			// stops.
			if (_inventoryItem.requiredLevelToUnlock == XpLevel.instance.GetXpLevel())
			{
				if (unlockableItemCount < 3)
				{
					textYouHaveUnlocked.SetActive(true);
					textUnlockedItem[unlockableItemCount].text = _inventoryItem.itemName;

					// This one prefab group keeps its Image on a child, while all other furniture
					// prefabs carry it on the root.
					if (_inventoryItem.sceneName == Constants.TOILETROOM && _inventoryItem.objectParentName == "Object03")
					{
						// The prefab path has the form
						// Textures/Furnitures/<sceneName>/<objectParentName>/Prefabs/<itemName>
						// under a Resources folder.
						imageUnlockedItem[unlockableItemCount].sprite = ((GameObject)Resources.Load(
							"Textures/Furnitures/" + _inventoryItem.sceneName + "/" + _inventoryItem.objectParentName + "/Prefabs/"
							+ _inventoryItem.itemName)).GetComponentInChildren<Image>().sprite;
					}
					else
					{
						imageUnlockedItem[unlockableItemCount].sprite = ((GameObject)Resources.Load(
							"Textures/Furnitures/" + _inventoryItem.sceneName + "/" + _inventoryItem.objectParentName + "/Prefabs/"
							+ _inventoryItem.itemName)).GetComponent<Image>().sprite;
					}

					textUnlockedItem[unlockableItemCount].transform.parent.gameObject.SetActive(true);

					unlockableItemCount++;
				}
				else
				{
					break;
				}
			}
		}

		// Checking which wardrobe item we unlocked on a current XP level
		if (unlockableItemCount < 3)
		{
			foreach (InventoryWardrobe _inventoryWardrobe in inventoryWardrobeList.itemList)
			{
				if (_inventoryWardrobe.requiredLevelToUnlock == XpLevel.instance.GetXpLevel())
				{
					if (unlockableItemCount < 3)
					{
						textYouHaveUnlocked.SetActive(true);
						textUnlockedItem[unlockableItemCount].text = _inventoryWardrobe.itemName;

						// Wardrobe items use a fixed icon per type. Any type not listed falls back
						// to the outfit icon.
						switch (_inventoryWardrobe.wardrobeType)
						{
							case "Outfit":
								imageUnlockedItem[unlockableItemCount].sprite = spriteWardrobeOutfit;
								break;

							case "Skins":
								imageUnlockedItem[unlockableItemCount].sprite = spriteWardrobeSkins;
								break;

							case "Hats":
								imageUnlockedItem[unlockableItemCount].sprite = spriteWardrobeHats;
								break;

							case "Glasses":
								imageUnlockedItem[unlockableItemCount].sprite = spriteWardrobeGlasses;
								break;

							case "Hair":
								imageUnlockedItem[unlockableItemCount].sprite = spriteWardrobeHair;
								break;

							case "Footwear":
								imageUnlockedItem[unlockableItemCount].sprite = spriteWardrobeFootwear;
								break;

							default:
								imageUnlockedItem[unlockableItemCount].sprite = spriteWardrobeOutfit;
								break;
						}

						textUnlockedItem[unlockableItemCount].transform.parent.gameObject.SetActive(true);

						unlockableItemCount++;
					}
					else
					{
						break;
					}
				}
			}
		}

		// The panel plays its unlock sound once for each item shown, so zero unlocks means no
		// plays.
		levelCompletedPanel.GetComponent<LevelCompletePanel>().maxTimesSoundSouldPlay = unlockableItemCount;

		xpLevelPanel.SetActive(false);

		// The XP bar is not shown again in the toilet room.
		if (SceneManager.GetActiveScene().name != Constants.TOILETROOM)
		{
			imageXpBarFill.transform.parent.gameObject.SetActive(true);
		}
		
		
		iTween.ScaleTo(imageXpFade.gameObject, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
	}

	/// <summary>
	/// Converts the target's position in content space, shifted by a quarter of its size, into a
	/// ScrollRect normalized position. It then corrects for half the mask size and clamps to 0..1.
	/// Example: content width 2000, mask width 800 and item x 800 give 800/1600 = 0.5, off.x = 0.2
	/// and final x = 0.5 - 0.5 × 0.2 = 0.4.
	/// </summary>
	public void CenterOnItem(RectTransform target, bool iscalledFromStart = false)
	{
		Vector2 contentSize = _content.rect.size;
		Vector2 maskSize = MaskTransform.rect.size * 0.5f;

		Vector3 itemCenter = _content.InverseTransformPoint(target.position);
		itemCenter += new Vector3(target.rect.size.x, target.rect.size.y, 0.0f) * 0.25f;

		// The content extends downward, so item y is negative. Dividing by the negated height
		// gives a positive ratio, and 1 minus that ratio matches ScrollRect's convention that y =
		// 1 is the top.
		var normalized = new Vector2(Mathf.Clamp01(itemCenter.x / (contentSize.x - maskSize.x)), 1.0f - Mathf.Clamp01(itemCenter.y / -(contentSize.y - maskSize.y)));

		var off = new Vector2(maskSize.x / contentSize.x, maskSize.y / contentSize.y);
		normalized.x -= (1.0f - normalized.x) * off.x;
		normalized.y += normalized.y * off.y;

		normalized.x = Mathf.Clamp01(normalized.x);
		normalized.y = Mathf.Clamp01(normalized.y);

		// true snaps the scroll at once; false eases it over frames.
		if (iscalledFromStart)
		{
			_sr.normalizedPosition = normalized;
		}
		else
		{
			StartCoroutine(FocusToPosition(normalized, target));
		}
	}

	/// <summary>
	/// Only y is eased, by 5% of the remaining distance per step, every 0.01 real seconds
	/// regardless of timeScale. x is written directly each step. If y is already within tolerance,
	/// the loop never runs and x is not set.
	/// </summary>
	private IEnumerator FocusToPosition(Vector2 newPos, Transform target)
	{
		while (
			_sr.normalizedPosition.y < newPos.y - tolerance ||
			_sr.normalizedPosition.y > newPos.y + tolerance
			)
		{
			if (!canUpdateScroll)
				break;

			float y = Mathf.Lerp(_sr.normalizedPosition.y, newPos.y, 0.05f);

			_sr.normalizedPosition = new Vector2(newPos.x, y);

			yield return new WaitForSecondsRealtime(AnimTime);
		}
	}

	/// <summary>
	/// If sound is on, plays the level-up transition clip. It then eases the local position toward
	/// (0, 60) under the level marker, y by 5% and x by 2.5% each frame, until both are within 1
	/// unit, and finally returns the mini player to the content.
	/// </summary>
	private IEnumerator MoveMiniPlayer()
	{
		if (PlayerPrefs.GetInt(Constants.SOUND) == 1)
		{
			GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.levelUpTransition);
		}

		while (
			miniPlayer.localPosition.x < -tolerance * 100.0f ||
			miniPlayer.localPosition.x > tolerance * 100.0f ||
			miniPlayer.localPosition.y < -tolerance * 100.0f + 60.0f ||
			miniPlayer.localPosition.y > 100.0f * tolerance + 60.0f
			)
		{
			float y = Mathf.Lerp(miniPlayer.localPosition.y, 60.0f, 0.05f);
			float x = Mathf.Lerp(miniPlayer.localPosition.x, 0.0f, 0.025f);

			miniPlayer.localPosition = new Vector2(x, y);

			yield return new WaitForEndOfFrame();
		}

		miniPlayer.SetParent(_content);
	}


	/// <summary>
	/// Hides child 1 of every level marker from 0 up to and including the current level, so levels
	/// must have more entries than the current level number.
	/// </summary>
	private void UnlockLevels()
	{
		for (int i = 0; i <= XpLevel.instance.GetXpLevel(); i++)
		{
			levels[i].GetChild(1).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Linear map from 0..1 to -1..1: 0 gives -1, 0.5 gives 0 and 1 gives 1.
	/// </summary>
	private float Transtale01RangeToMinus11Range(float value)
	{
		return (0.0f + (value - 0.0f) / (1.0f - 0.0f) * (1.0f - -1.0f)) - 1;
	}

	public void OnButton_CloseCompleteXpLevel()
	{
		levelCompletedPanel.SetActive(false);

		// The reward grows by 5 coins per level: at level 5 it is 20 + 5 × 4 = 40. The coins are
		// displayed here but not paid yet.
		int coinsAward = 20 + (5 * (XpLevel.instance.GetXpLevel() - 1));
		textSingleCoinsValue.text = coinsAward.ToString();

		panelCoinsReward.SetActive(true);
		panelSingleCoins.SetActive(true);
		panelDoubleCoins.SetActive(false);
	}

	public void OnButton_RewardDoubleCoins()
	{
		AdvertisementManager.instance.ShowDoubleCoinsRewardedVideo();
	}

	/// <summary>
	/// Pays double the reward immediately, for example 80 at level 5, and swaps to the double
	/// panel. That swap is what stops OnButton_CloseCoinsReward from also paying the single amount.
	/// </summary>
	public void OnRewardVideoCompleted()
	{
		int coinsAward = 20 + (5 * (XpLevel.instance.GetXpLevel() - 1));
		Wallet.instance.IncreaseCoins(coinsAward * 2);

		textDoubleCoinsValue.text = (coinsAward * 2).ToString();

		panelSingleCoins.SetActive(false);
		panelDoubleCoins.SetActive(true);
	}

	public void OnButton_CloseCoinsReward()
	{
		panelCoinsReward.SetActive(false);
		// The single reward shown is paid on closing, unless the video has already paid the double.
		if (panelSingleCoins.activeSelf)
			Wallet.instance.IncreaseCoins(int.Parse(textSingleCoinsValue.text));

		// The first time XP reaches the grown-up threshold, the pet grows up and this room opens again.
		if (PlayerPrefs.GetInt(Constants.XP_LEVEL) >= Constants.GROWNUP_LEVEL_THRESHOLD && !PlayerPrefs.HasKey(Constants.JUSTGROWNUP))
		{
			// Setting this key makes the grow-up transition a one-time event. LAST_LOAD_SCENE
			// records the room to return to afterward.
			PlayerPrefs.SetInt(Constants.JUSTGROWNUP, 1);
			PlayerPrefs.SetString(Constants.LAST_LOAD_SCENE, SceneManager.GetActiveScene().name);
			SceneManager.LoadScene(Constants.GROWING_UP_ROOM);
		}
	}

	/// <summary>
	/// Clamps only the displayed target to 0..100, for example 95 + 100 shows 100. EnergyHandler
	/// receives the raw amount afterward, so the animation starts from the value stored before the
	/// change.
	/// </summary>
	public void AddEnergy(string energyName, GameObject energyButton, float amountOfEnergy)
	{
		float currentEnergy = PlayerPrefs.GetFloat(energyName);
		float newValue = currentEnergy + amountOfEnergy;

		if (newValue >= 100.0f)
			newValue = 100.0f;

		if (newValue <= 0.0f)
			newValue = 0.0f;

		StartCoroutine(UpdateButtonEnergy(PlayerPrefs.GetFloat(energyName), newValue, energyButton));

		EnergyHandler.instance.AddEnergy(energyName, amountOfEnergy);
	}

	/// <summary>
	/// Moves 1 percentage point every 0.015 s, so 40 to 100 takes 61 steps, about 0.9 s. The loop
	/// stops at the last step that does not pass endValue. Equal start and end values take the else
	/// branch and draw one frame. A null button snaps all seven rooms instead.
	/// </summary>
	private IEnumerator UpdateButtonEnergy(float startValue, float endValue, GameObject button)
	{

		if (button != null)
		{
			if (startValue < endValue)
			{
				for (float i = startValue; i <= endValue; i++)
				{
					button.transform.GetChild(1).GetComponent<Text>().text = (int)System.Math.Ceiling(i) + "%";
					button.transform.GetChild(2).GetComponent<Image>().fillAmount = i / 100.0f;

					yield return new WaitForSeconds(0.015f);
				}
			}
			else
			{
				for (float i = startValue; i >= endValue; i--)
				{
					button.transform.GetChild(1).GetComponent<Text>().text = (int)System.Math.Ceiling(i) + "%";
					button.transform.GetChild(2).GetComponent<Image>().fillAmount = i / 100.0f;

					yield return new WaitForSeconds(0.015f);
				}
			}
		}
		else
		{
			// Convert.ToInt64 rounds to the nearest integer, whereas the animated path uses
			// Ceiling. For 42.4, this path shows 42 and the animation shows 43.
			livingRoomButton.transform.GetChild(1).GetComponent<Text>().text = System.Convert.ToInt64(PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY)) + "%";
			livingRoomButton.transform.GetChild(2).GetComponent<Image>().fillAmount = PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY) / 100.0f;

			kitchenRoomButton.transform.GetChild(1).GetComponent<Text>().text = System.Convert.ToInt64(PlayerPrefs.GetFloat(Constants.KITCHENROOM_ENERGY)) + "%";
			kitchenRoomButton.transform.GetChild(2).GetComponent<Image>().fillAmount = PlayerPrefs.GetFloat(Constants.KITCHENROOM_ENERGY) / 100.0f;

			bathRoomButton.transform.GetChild(1).GetComponent<Text>().text = System.Convert.ToInt64(PlayerPrefs.GetFloat(Constants.BATHROOM_ENERGY)) + "%";
			bathRoomButton.transform.GetChild(2).GetComponent<Image>().fillAmount = PlayerPrefs.GetFloat(Constants.BATHROOM_ENERGY) / 100.0f;

			bedRoomButton.transform.GetChild(1).GetComponent<Text>().text = System.Convert.ToInt64(PlayerPrefs.GetFloat(Constants.BEDROOM_ENERGY)) + "%";
			bedRoomButton.transform.GetChild(2).GetComponent<Image>().fillAmount = PlayerPrefs.GetFloat(Constants.BEDROOM_ENERGY) / 100.0f;

			gymRoomButton.transform.GetChild(1).GetComponent<Text>().text = System.Convert.ToInt64(PlayerPrefs.GetFloat(Constants.GYMROOM_ENERGY)) + "%";
			gymRoomButton.transform.GetChild(2).GetComponent<Image>().fillAmount = PlayerPrefs.GetFloat(Constants.GYMROOM_ENERGY) / 100.0f;

			playgroundRoomButton.transform.GetChild(1).GetComponent<Text>().text = System.Convert.ToInt64(PlayerPrefs.GetFloat(Constants.PLAYGROUNDROOM_ENERGY)) + "%";
			playgroundRoomButton.transform.GetChild(2).GetComponent<Image>().fillAmount = PlayerPrefs.GetFloat(Constants.PLAYGROUNDROOM_ENERGY) / 100.0f;

			stageRoomButton.transform.GetChild(1).GetComponent<Text>().text = System.Convert.ToInt64(PlayerPrefs.GetFloat(Constants.STAGEROOM_ENERGY)) + "%";
			stageRoomButton.transform.GetChild(2).GetComponent<Image>().fillAmount = PlayerPrefs.GetFloat(Constants.STAGEROOM_ENERGY) / 100.0f;

			yield return null;
		}
	}

	/// <summary>
	/// Does nothing while the microphone is on or when the requested scene is already loaded.
	/// Locked rooms open the purchase confirmation; unlocked ones start an async load, which OnGUI
	/// then reports.
	/// </summary>
	public void OnButton_LoadLevel(string scene)
	{
		PlayButtonSound();

		if (!isMicrophoneEnabled)
		{
			if (SceneManager.GetActiveScene().name != scene)
			{
				bool shouldSceneBeUnlocked = IsBought(scene);

				if (shouldSceneBeUnlocked)
				{
					async = SceneManager.LoadSceneAsync(scene);
					Loading();
				}
				else
				{
					// Open "can unlock panel"
					ShowItemPurchasePanel(scene, true);
				}
			}
		}
	}

	/// <summary>
	/// Stays null until a load starts. Once set, OnGUI shows the loading overlay on every call
	/// until the scene switches.
	/// </summary>
	AsyncOperation async = null;

	IEnumerator Loading()
	{
		yield return async;
	}

	void OnGUI()
	{
		if (async != null)
		{
			LoadingRaycaster.GetComponent<Canvas>().enabled = true;

			LoadingRaycaster.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = async.progress;
			// progress is 0..1 and N0 rounds to a whole number, so 0.456 shows as "46%".
			LoadingRaycaster.GetComponentInChildren<Text>().text = string.Format("{0:N0}%", (async.progress * 100));
		}
	}

	public void OnButton_Settings()
	{
		// While showering in the bathroom, the button is ignored, not even playing a click.
		if ((SceneManager.GetActiveScene().name == Constants.BATHROOM) && (BathRoom.instance.isInShower))
		{
			return;
		}

		PlayButtonSound();

		if (
			!isMicrophoneEnabled && 
			!isFurnitureUpgradeWindowOpen &&
			!isPotionCabinetOpen
		)
		{
			// Info and exit are closed before settings toggles, so no child panel stays open on
			// its own.
			if (isInfoPanelOpen)
				OnButton_Info();

			if (isExitPanelOpen)
				OnButton_Exit();

			if (!isSettingsOpen)
			{
				settingsPanel.GetComponent<Animator>().SetTrigger(Constants.OPEN_PANEL);
				isSettingsOpen = true;
			}
			else
			{
				settingsPanel.GetComponent<Animator>().SetTrigger(Constants.CLOSE_PANEL);
				isSettingsOpen = false;
			}
		}
	}

	public void OnButton_Fart()
	{
		if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
		{
			Character.instance.On_Fart();
		}
		else
		{
			ShowItemPurchasePanel(string.Empty, false, "Wake me up");
		}
	}

	public void OnButton_Sound()
	{
		// Anything other than 1 counts as off, including a missing key, which PlayerPrefs reads as
		// 0.
		if (PlayerPrefs.GetInt(Constants.SOUND) == 1)
		{
			PlayerPrefs.SetInt(Constants.SOUND, 0);

			arrayAudioSource = FindObjectsOfType<AudioSource>();
			for (int i = 0; i < arrayAudioSource.Length; i++)
			{
				// The source named "AudioManager" is skipped so that music is controlled only by
				// the music toggle.
				if (arrayAudioSource[i].name != "AudioManager")
				{
					arrayAudioSourceBackup[i] = arrayAudioSource[i].volume;
					arrayAudioSource[i].volume = 0;
				}
			}
		}
		else if (PlayerPrefs.GetInt(Constants.SOUND) == 0)
		{
			PlayerPrefs.SetInt(Constants.SOUND, 1);

			arrayAudioSource = FindObjectsOfType<AudioSource>();
			for (int i = 0; i < arrayAudioSource.Length; i++)
			{
				if (arrayAudioSource[i].name != "AudioManager")
				{
					// Backups are matched by array index, so a source gets back the volume stored
					// at its position in this search. A saved 0 leaves the source unchanged.
					if (arrayAudioSourceBackup[i] != 0.0f)
						arrayAudioSource[i].volume = arrayAudioSourceBackup[i];
				}
			}

			// The click plays only after volumes are restored, and only when turning sound on.
			PlayButtonSound();
		}

		FixSoundSprite();
	}

	public void OnButton_Music()
	{
		if (PlayerPrefs.GetInt(Constants.MUSIC) == 1)
		{
			PlayerPrefs.SetInt(Constants.MUSIC, 0);

			AudioManager.instance.StopSound();
		}
		else if (PlayerPrefs.GetInt(Constants.MUSIC) == 0)
		{
			PlayerPrefs.SetInt(Constants.MUSIC, 1);

			AudioManager.instance.PlaySound();
			PlayButtonSound();
		}

		FixMusicSprite();
	}

	private void FixSoundSprite()
	{
		if (PlayerPrefs.GetInt(Constants.SOUND) == 1)
		{
			soundButton.GetComponent<Image>().sprite = spriteSoundOn;
		}
		else
		{
			soundButton.GetComponent<Image>().sprite = spriteSoundOff;
		}
	}

	private void FixMusicSprite()
	{
		if (PlayerPrefs.GetInt(Constants.MUSIC) == 1)
		{
			musicButton.GetComponent<Image>().sprite = spriteMusicOn;
		}
		else
		{
			musicButton.GetComponent<Image>().sprite = spriteMusicOff;
		}
	}

	public void OnButton_Rate()
	{
		PlayButtonSound();

		// The store page is built from the application identifier. A Store value matching neither
		// case opens nothing.
		if (Store == SelectStore.Google_Play)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + bundleIdentifier);
		}
		else if (Store == SelectStore.Amazon_Store)
		{
			Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=" + bundleIdentifier);
		}
	}

	public void OnButton_PrivacyPolicy()
	{
		Application.OpenURL("https://www.studio.example/privacy-policy");
	}

	public void OnButton_FreeCoins()
	{
		advertisementPanel.GetComponent<Animator>().SetTrigger("Open");
	}

	public void OnButton_MoreApps()
	{
		PlayButtonSound();

		// Spaces in the company name become '+' for the query string. The field itself is
		// overwritten, so repeated calls give the same result.
		channelName = channelName.Replace(" ", "+");

		if (Store == SelectStore.Google_Play)
		{
			Application.OpenURL("https://play.google.com/store/apps/developer?id=" + channelName);
		}
		else if (Store == SelectStore.Amazon_Store)
		{
			Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=" + bundleIdentifier + "&showAll=1");
		}
	}

	public void OnButton_Exit()
	{
		PlayButtonSound();

		if (isInfoPanelOpen)
			OnButton_Info();

		// The exit panel toggles only while settings are open.
		if (isSettingsOpen)
		{
			if (!isExitPanelOpen)
			{
				exitPanel.GetComponent<Animator>().SetTrigger(Constants.OPEN_PANEL);
				isExitPanelOpen = true;
			}
			else
			{
				exitPanel.GetComponent<Animator>().SetTrigger(Constants.CLOSE_PANEL);
				isExitPanelOpen = false;
			}
		}
	}

	public void OnButton_ExitNo()
	{
		PlayButtonSound();

		exitPanel.GetComponent<Animator>().SetTrigger(Constants.CLOSE_PANEL);
		isExitPanelOpen = false;
	}

	public void OnButton_ExitYes()
	{
		PlayButtonSound();

		// EnergyHandler's closing routine runs before the application quits.
		EnergyHandler.instance.GameClosingFunctions();

		Application.Quit();
	}

	public void OnButton_Info()
	{
		PlayButtonSound();

		// Info toggles only from within settings while exit is closed and the microphone is off.
		// If exit is open instead, exit closes and info opens in its place.
		if (isSettingsOpen && !isExitPanelOpen && !isMicrophoneEnabled)
		{
			if (!isInfoPanelOpen)
			{
				infoPanel.GetComponent<Animator>().SetTrigger(Constants.OPEN_PANEL);
				isInfoPanelOpen = true;
			}
			else
			{
				infoPanel.GetComponent<Animator>().SetTrigger(Constants.CLOSE_PANEL);
				isInfoPanelOpen = false;
			}
		}
		else if (isExitPanelOpen)
		{
			exitPanel.GetComponent<Animator>().SetTrigger(Constants.CLOSE_PANEL);
			isExitPanelOpen = false;

			infoPanel.GetComponent<Animator>().SetTrigger(Constants.OPEN_PANEL);
			isInfoPanelOpen = true;
		}
	}

	public void OnButton_Microphone()
	{
        
        // Without permission, the first press only requests it. If it is granted, Update calls
        // this method again; if it is denied, an explanatory message is shown.
        if (CheckPermision(Constants.PERMISSION_RECORD_AUDIO)) {
			Debug.Log("Prosao permision");
			if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
			{
				Debug.Log("Ne spava");
				// Recording can toggle only when the character is in its idle, listen or talk
				// animation state, no recording playback is running, settings and the potion
				// cabinet are closed, and the lockout timer has expired.
				if (Character.instance.anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE) ||
					Character.instance.anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.LISTEN) ||
					Character.instance.anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.TALK))
				{
					Debug.Log("Jedna od animacija je ili idle, listen ili talk");
					if (!(VoiceRecording.instance.isPlaying))
					{
						Debug.Log("ne pusta vec zvuk");
						if (!isSettingsOpen && !isPotionCabinetOpen)
						{
							Debug.Log("Nije otvoren ni jedan prozor");
							if (isInteractable)
							{
								Debug.Log("Nesto je interactable");
								isMicrophoneEnabled = !isMicrophoneEnabled;

								if (isMicrophoneEnabled)
								{
									Debug.Log("Mikrofon je enabled");

									// Each toggle restarts the 1 s lockout, so rapid taps cannot
									// start and stop recording in quick succession.
									timer = spamPreventTime;

									VoiceRecording.instance.StartRecording();
									isMicrophoneEnabled = true;
								}
								else
								{
									Debug.Log("Mikrofon je disable");

									timer = spamPreventTime;

									VoiceRecording.instance.StopRecording();
									isMicrophoneEnabled = false;
								}
							}
						}
					}
				}
			}
			else
			{
				ShowItemPurchasePanel(string.Empty, false, "Wake me up");
			}

		} else {
			AndroidPermissionsManager.RequestPermission(new []{ Constants.PERMISSION_RECORD_AUDIO }, 
			                                            new AndroidPermissionCallback(
				grantedPermission => { 
					isPermisionGranted = true;
				}, deniedPermission =>
				{
					isPermisionDenied = true;
				}));
		}
	}
	/// <summary>
	/// Set by the permission callbacks and consumed by Update.
	/// </summary>
	private bool isPermisionGranted;
	private bool isPermisionDenied; 
	void DelayPermissionGranted() {
		OnButton_Microphone();
	}
	void DelayPermissionDenied() {
		ShowItemPurchasePanel(string.Empty, false, "Ghost can't hear you, you have to allow Microphone permission");
	}
    
	public void OnButton_FurnitureUpgrade()
	{
		// Returns before the click sound, so blocked presses are silent.
		if (isMicrophoneEnabled || isSettingsOpen || isPotionCabinetOpen)
		{
			return;
		}

		FurnitureUtils.instance.UpdateCoinText();

		PlayButtonSound();

		if (!isMicrophoneEnabled &&
			!isSettingsOpen &&
			!isFurnitureUpgradeWindowOpen &&
			!isPotionCabinetOpen
		)
		{
			// Cleared on open and read on close, to decide whether the character celebrates.
			isAnythingBought = false;

			furnitureUpgradeWindowPanel.SetActive(true);
			UIButtons_Panel.SetActive(false);
			isFurnitureUpgradeWindowOpen = true;

			if (SceneManager.GetActiveScene().name == Constants.KITCHENROOM)
			{
				KitchenRoom.instance.panelButtons.SetActive(false);
			}

			// The character is hidden while the window is open, except in the bedroom.
			if (SceneManager.GetActiveScene().name != Constants.BEDROOM)
			{
				Character.instance.gameObject.SetActive(false);
			}
		}
		else
		{
			furnitureUpgradeWindowPanel.SetActive(false);
			UIButtons_Panel.SetActive(true);
			isFurnitureUpgradeWindowOpen = false;

			if (SceneManager.GetActiveScene().name == Constants.KITCHENROOM)
			{
				KitchenRoom.instance.panelButtons.SetActive(true);
			}
			
			// A sleeping character stays hidden after the window closes.
			if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
			{
				Character.instance.gameObject.SetActive(true);

				if (isAnythingBought)
				{
					if (SceneManager.GetActiveScene().name != Constants.BEDROOM)
					{
						Character.instance.PlayAnimation(Constants.HAPPINES, 0.0f);
						Character.instance.PlayCharacterSound(AudioManager.instance.happines);
					}
				}
			}
		}
	}

	/// <summary>
	/// Opens only when no other panel is open, and closes only if it is open. Because it uses
	/// KitchenRoom.instance, it is meant for the kitchen scene.
	/// </summary>
	public void OnButton_PotionCabinet() {

		PlayButtonSound();

		if (!isMicrophoneEnabled &&
			!isSettingsOpen &&
			!isFurnitureUpgradeWindowOpen &&
			!isPotionCabinetOpen &&
			!isPurchaseItemPanelOpen
		) {
			potionCabinet.GetComponent<Animator>().SetTrigger("Open");
			KitchenRoom.instance.panelButtons.SetActive(false);
			isPotionCabinetOpen = true;
		} else if (isPotionCabinetOpen) {
			potionCabinet.GetComponent<Animator>().SetTrigger("Close");
			KitchenRoom.instance.panelButtons.SetActive(true);
			isPotionCabinetOpen = false;
		}
	}

	public void OnButton_PotionHungry() {

		PlayButtonSound();

		if (!isMicrophoneEnabled)
		{
			// An owned potion can be drunk only when kitchen energy is at or below 90. It refills
			// to 100, grants 10 XP and deletes its unlock key, so the lock shows again and the
			// potion must be bought again. An unowned potion opens the purchase confirmation.
			if(IsBought(Constants.POTION_HUNGRY))
			{
				if (PlayerPrefs.GetFloat(Constants.KITCHENROOM_ENERGY) <= 90.0f)
				{
					AddEnergy(Constants.KITCHENROOM_ENERGY, kitchenRoomButton, 100.0f);
					XpLevel.instance.IncreaseXpValue(10);
					PlayerPrefs.DeleteKey(Constants.POTION_HUNGRY + "unlocked");
					RemoveLocks();
				}
				else
				{
					ShowItemPurchasePanel(string.Empty, false, "Please use your potion when your Ghost is really hungry.");
				}
			}
			else
			{
				ShowItemPurchasePanel(Constants.POTION_HUNGRY, true);
			}
		}
	}

	public void OnButton_PotionEnergy() {

		PlayButtonSound();

		if(IsBought(Constants.POTION_ENERGY))
		{
			// Same single-use rule as the hunger potion, but for bedroom energy. This one has no
			// microphone check.
			if (PlayerPrefs.GetFloat(Constants.BEDROOM_ENERGY) <= 90.0f)
			{
				AddEnergy(Constants.BEDROOM_ENERGY, bedRoomButton, 100.0f);
				XpLevel.instance.IncreaseXpValue(10);
				PlayerPrefs.DeleteKey(Constants.POTION_ENERGY + "unlocked");
				RemoveLocks();
			}
			else
			{
				ShowItemPurchasePanel(string.Empty, false, "Please use your potion when your Ghost is really tired.");
			}
		}
		else
		{
			ShowItemPurchasePanel(Constants.POTION_ENERGY, true);
		}
	}

	public void OnButton_PotionMax() {

		PlayButtonSound();

		if(IsBought(Constants.POTION_MAX))
		{
			// Usable if any one of the seven room energies is at or below 90. It then refills all
			// seven and grants 15 XP.
			if (
				PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY) <= 90.0f ||
				PlayerPrefs.GetFloat(Constants.KITCHENROOM_ENERGY) <= 90.0f ||
				PlayerPrefs.GetFloat(Constants.BATHROOM_ENERGY) <= 90.0f ||
				PlayerPrefs.GetFloat(Constants.BEDROOM_ENERGY) <= 90.0f ||
				PlayerPrefs.GetFloat(Constants.GYMROOM_ENERGY) <= 90.0f ||
				PlayerPrefs.GetFloat(Constants.PLAYGROUNDROOM_ENERGY) <= 90.0f ||
				PlayerPrefs.GetFloat(Constants.STAGEROOM_ENERGY) <= 90.0f
			)
			{
				AddEnergy(Constants.LIVINGROOM_ENERGY, livingRoomButton, 100.0f);
				AddEnergy(Constants.KITCHENROOM_ENERGY, kitchenRoomButton, 100.0f);
				AddEnergy(Constants.BATHROOM_ENERGY, bathRoomButton, 100.0f);
				AddEnergy(Constants.BEDROOM_ENERGY, bedRoomButton, 100.0f);
				AddEnergy(Constants.GYMROOM_ENERGY, gymRoomButton, 100.0f);
				AddEnergy(Constants.PLAYGROUNDROOM_ENERGY, playgroundRoomButton, 100.0f);
				AddEnergy(Constants.STAGEROOM_ENERGY, stageRoomButton, 100.0f);
				XpLevel.instance.IncreaseXpValue(15);
				PlayerPrefs.DeleteKey(Constants.POTION_MAX + "unlocked");
				RemoveLocks();
			}
			else
			{
				ShowItemPurchasePanel(string.Empty, false, "All your energies are full, use potion when you really need it");
			}
		}
		else
		{
			ShowItemPurchasePanel(Constants.POTION_MAX, true);
		}
	}

	/// <summary>
	/// Uses the AudioSource cached in Start, and plays only when sound is set to on.
	/// </summary>
	public void PlayButtonSound()
	{
		if (PlayerPrefs.GetInt(Constants.SOUND) == 1)
		{
			audioSource.PlayOneShot(AudioManager.instance.buttonClick);
		}
	}

	/// <summary>
	/// Outside Android, the permission always counts as granted.
	/// </summary>
	private bool CheckPermision(string permission) {
        if (Application.platform == RuntimePlatform.Android) {
            return AndroidPermissionsManager.IsPermissionGranted(permission);
        } else {
            return true;
        }
    }

	/// <summary>
	/// Chooses which store's links OnButton_Rate and OnButton_MoreApps open.
	/// </summary>
	public enum SelectStore
	{
		Google_Play,
		Amazon_Store
	}
}
