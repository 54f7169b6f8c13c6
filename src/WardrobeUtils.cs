using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System; //For Exception
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Handles all the Clothes Stuff in Wardrobe Room and Many other rooms as well
/// </summary>

public class WardrobeUtils : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so other scripts may only read it from Start onward; a later instance in the
	/// same scene replaces it.
	/// </summary>
	public static WardrobeUtils instance = null;
	/// Body of Character
    public SkinnedMeshRenderer bodyTexture;
	/// Head of Character
    ///In case some hair styles require to glue with body or head
    public GameObject head;
	/// Button to Buy
    ///Once Bought, Buy button is transformed into Select Button
    public GameObject buyButton;
	
	/// <summary>
	/// Text child of this object shows the cloth title in green, or "Reach Level N" in red while
	/// the item is locked.
	/// </summary>
	public GameObject title;
	/// Current Balance In Wallet
    public Text coinText;
	/// Current Sprite of Buy Button
    public Sprite selectedSprite;
	/// Select Sprite of Buy Button if CLoth already bought but not selected yet
    public Sprite selectSprite;
	/// Buy Sprite of Buy Button if Cloth not owned from player
    public Sprite buySprite;
	/// List of Clothes
    public InventoryWardrobeList wardrobeList;
	
	///Clothes Resides In Here
    private ClothesGroup clothesGroup;
	///First Section That we entered into in Wardrobe / Inventory
    private string currentObject = "Outfit";
	///Index of the cloth shown in the current section
    public int clothCounter = -1;
	/// Clothes Section Name currently we in
    public string currentSelectedObject = "Skins";
	/// prefab of Lock sprite
    public GameObject imageLock;
	
	/// In case shoes will appear, Only in case of costumes
    [SerializeField]
    private SkinnedMeshRenderer leftFoot, rightFoot;
	/// <summary>
	/// Price and level of the cloth last shown by clothChange; buy() acts on these, so it must
	/// follow a browse in the same section.
	/// </summary>
	private int currentPrice = 0;
	private int currentRequiredLevel = 0;





	/// <summary>
	/// Builds the catalogue in list order, so an item's index within its section is its position
	/// among items of that type in wardrobeList.
	/// </summary>
	void Awake()
	{

	instance = this;	
	
	


		clothesGroup = new ClothesGroup ();

		//Adding Clothes in CLothesGroup
        foreach (InventoryWardrobe clothItem in wardrobeList.itemList)
        {

           // Saved selections and purchases are stored by section index, so reordering
           // wardrobeList remaps what players own and wear.
           this.clothesGroup.AddToWardrobe(clothItem.requiredLevelToUnlock, clothItem.price, clothItem.itemName, clothItem.wardrobeType);

        }

		// Both start equal, so the first browse into Outfit does not reset anything.
		currentSelectedObject = "Outfit";
		currentObject = "Outfit";


		if (SceneManager.GetActiveScene().name == Constants.WARDROBE) 
		{
			// The buy button stays disabled until the player browses or picks a section.
			buyButton.GetComponent<Button> ().interactable = false;
		}

	}




	void Start()
	{
	
		string currentScene = SceneManager.GetActiveScene ().name;

		// While sleeping, only the bedroom dresses the character, and it uses the room outfit.
		if (PlayerPrefs.GetInt (Constants.IS_SLEEPING) != 1) 
		{
			
			// These rooms show the plain body outfit rather than the saved one.
			if (currentScene == Constants.GYMROOM || currentScene == Constants.BEDROOM || currentScene == Constants.BATHROOM) 
			{
				
				OutfitForRoom();

			}

			else
			{
				
				DressCharacter ();

			}

		}

		else if(currentScene == Constants.BEDROOM)
		{
			
			OutfitForRoom();

		}

	}





	/// It is called on the click of Right arrow on the right side of Character
    public void OnButton_NextCloth()
    {

		// Browsing enables the buy button that Awake disabled in the wardrobe scene.
		buyButton.GetComponent<Button> ().interactable = true;

		nextCloth (currentSelectedObject);

    }

	/// It is called on the click of Left arrow on the left side of Character
    public void OnButton_PreviousCloth()
    {

		buyButton.GetComponent<Button> ().interactable = true;


		previousCloth (currentSelectedObject);
    }


	///It is called on select inventory sections at the start of Screen
    public void OnButton_SelectCloth(string clothType)
    {

		buyButton.GetComponent<Button> ().interactable = true;


		currentSelectedObject = clothType;

		// Picking a section shows one step past the saved cloth, because clothCounter is -1 after
		// a section change and is then loaded and incremented.
		OnButton_NextCloth ();

    }

	/// Actual Function that takes next cloth in right direction
    public void nextCloth(string objectName)
    {

        clothChange(objectName, true);

    }

	/// Actual Function that takes next cloth in left direction
    public void previousCloth(string objectName)
    {

        clothChange(objectName, false);

    }

	/// It is handled here what to wear actually
    public void clothChange(string objectName, bool isNext)
    {


		// While sleeping, browsing changes nothing.
		if(PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
		{

		title.SetActive (true);

			buyButton.SetActive (true);

           //In case user press right arrow or left arrow key but last section was earlier..
           //...cloth counters are resetted to zero
            if (objectName != currentObject)
            {

                // Leaving Costumes clears the worn costume so Skins and Outfit textures apply
                // again.
                if (currentObject == Constants.COSTUMES)
                {

                    PlayerPrefs.SetInt("Wardrobe_Costumes_main", 0);

                }

                // Re-wears the saved cloth of the section being left, undoing the preview.
                this.resetClothes(currentObject);

                this.currentObject = objectName;

                this.clothCounter = -1;

            }

            GameObject equipmentTarget = null;


            //In case of hat, glasses or hair, we gotta set their parent because we use equipmentizer for this..
            //...we need root transform so that equipement is successful
            if (objectName == Constants.GLASSES || objectName == Constants.HATS || objectName == Constants.HAIR)
            {

                equipmentTarget = GameObject.Find(objectName);
                // Clears the previewed accessory before the next one is spawned under the same
                // root.
                RemoveChildObjects(equipmentTarget);

            }

            else
            {

                equipmentTarget = null;

            }


            ArrayList availableClothes = clothesGroup.getClothes(objectName);


            // After a section change the counter starts from the saved index, or 0 if none is
            // saved.
            if (clothCounter == -1)
            {

               
                {

                //Get Which cloth was worn from this section earlier
                    this.clothCounter = PlayerPrefs.GetInt("Wardrobe_" + objectName + "_main", 0); // Here if PlayerPrefs does not contain this key it will return zero as default


                }

            }

            //This is changing cloth for both next or previous cases, but in previous cases it is with minus instead
            if (isNext)
            {

                this.clothCounter++;

            }

            else
            {

                this.clothCounter--;

            }

            //If we press previous button rather than next button at initial stage...
            //...cloth counters sets last cloth rather than zero

            if (this.clothCounter < 0)
            {

                // Wraps backwards: with 4 clothes, stepping back from 0 gives 3.
                this.clothCounter = availableClothes.Count - 1;

            }

            //If we press next button rather than previous button at last stage...
            //...cloth counters sets to zero index rather than last index which is number of cloth present

            if (this.clothCounter >= availableClothes.Count)
            {

                // Wraps forwards: with 4 clothes, stepping past 3 gives 0. An empty section still
                // ends at index 0 and the cast below then fails.
                this.clothCounter = 0;

            }


            Cloth equipment = (Cloth)availableClothes[clothCounter];

		currentPrice = equipment.price;
		currentRequiredLevel = equipment.requiredLevelToUnlock;

		// A cloth counts as unlocked when its required level is at most the current level, e.g.
		// level 3 unlocks items needing 0 to 3.
		if (currentRequiredLevel <= XpLevel.instance.GetXpLevel ()) {
			
			imageLock.SetActive (false);
			
			title.GetComponentInChildren<Text> ().color = Constants.colorGreen;

			title.GetComponentInChildren<Text> ().text = equipment.title;

		} else {

			imageLock.SetActive (true);
			
			title.GetComponentInChildren<Text> ().color = Color.red;

			title.GetComponentInChildren<Text> ().text = "Reach Level " + currentRequiredLevel.ToString (); 

		}


			//If some cloth is already Selected, Then Buy Button must have Current Sprite..
			//...and text must be current
            if (PlayerPrefs.GetInt("Wardrobe_" + currentObject + "_main", 0) == clothCounter)
            {

                this.buyButton.GetComponent<Image>().sprite = selectedSprite;

                buyButton.GetComponentInChildren<Text>().text = "CURRENT";

                buyButton.transform.GetChild(1).GetComponent<Image>().enabled = false;

            }

            //In case cloth is bought but no selected yet, There must Buy Button have Select Sprite and Text IN it
            else if (equipment.price == 0 || PlayerPrefs.GetInt("Wardrobe_" + currentObject + "_" + clothCounter + "_main", 0) == 1)
            {

                this.buyButton.GetComponent<Image>().sprite = this.selectSprite;

                buyButton.GetComponentInChildren<Text>().text = "SELECT";

                buyButton.transform.GetChild(1).GetComponent<Image>().enabled = false;

            }

            else
            {

                this.buyButton.GetComponent<Image>().sprite = this.buySprite;

                buyButton.GetComponentInChildren<Text>().text = string.Empty + equipment.price;

                buyButton.transform.GetChild(1).GetComponent<Image>().enabled = true;

            }

			if (objectName == Constants.GLASSES)
			{



				// Prefab path is Clothes/<section>/<item name>, so the asset name must match the
				// item name exactly.
				GameObject glasses = Instantiate (Resources.Load ("Clothes/" + equipment.objectName + "/" + equipment.prefabName)) as GameObject;

				glasses.transform.SetParent (equipmentTarget.transform, false);

			}

			else if (objectName == Constants.HATS)
			{



				GameObject hat = Instantiate (Resources.Load ("Clothes/" + equipment.objectName + "/" + equipment.prefabName)) as GameObject;

				hat.transform.SetParent (equipmentTarget.transform, false);

			}

			else if(objectName == Constants.SKINS)
			{


				// Skin textures depend on what is worn: a costume index of 0 means none, so the
				// skin's outfit variant is used.
				int wornCostume = PlayerPrefs.GetInt ("Wardrobe_Costumes_main", 0);

				// In case Costume is not worn at this time
                if (wornCostume == 0)
                {

                    int wornOutfit = PlayerPrefs.GetInt("Wardrobe_Outfit_main", 0);

                    ArrayList OutfitClothes = clothesGroup.getClothes("Outfit");

                    Cloth OutfitEquipment = (Cloth)OutfitClothes[wornOutfit];

                    // Texture path pairs skin and outfit, e.g. Clothes/Skins/<skin>/<outfit>, so
                    // each skin needs one texture per outfit.
                    this.bodyTexture.materials[0].mainTexture = Resources.Load("Clothes/Skins/" + equipment.prefabName + "/" + OutfitEquipment.prefabName) as Texture;

                }
				
				else 
				{

					int wornCostumeFind = PlayerPrefs.GetInt ("Wardrobe_Costumes_main", 0);

                    ArrayList costumesClothes = clothesGroup.getClothes(Constants.COSTUMES);

                    Cloth CostumesEquipment = (Cloth)costumesClothes[wornCostumeFind];

                    this.bodyTexture.materials[0].mainTexture = Resources.Load("Clothes/Costumes/Skins/" + equipment.prefabName + "/" + CostumesEquipment.prefabName) as Texture;

				}

			}

			else if (objectName== Constants.OUTFIT)
			{

                this.bodyTexture.materials[0].mainTexture = Resources.Load("Clothes/" + objectName + "/" + equipment.prefabName) as Texture;

			}

			else if (objectName == Constants.FOOTWEAR)
			{

				// Choosing NONE hides both foot meshes instead of loading a texture.
				if (equipment.prefabName != Constants.NONE)
				{

					leftFoot.gameObject.SetActive (true);
					rightFoot.gameObject.SetActive (true);

					this.leftFoot.materials[0].mainTexture = Resources.Load ("Clothes/" + objectName + "/" + equipment.prefabName) as Texture;
					this.rightFoot.materials[0].mainTexture = Resources.Load ("Clothes/" + objectName + "/" + equipment.prefabName) as Texture;

				}

				else
				{


					leftFoot.gameObject.SetActive (false);
					rightFoot.gameObject.SetActive (false);

				}

			}

			else if (objectName == Constants.HAIR)
			{


				
				// These three branches match the last one apart from calling DefaultHat, which
				// replaces any hat with the empty one.
				if (equipment.prefabName == "Brown Pigtails Hair")
				{

					GameObject hair = Instantiate (Resources.Load ("Clothes/" + equipment.objectName + "/" + equipment.prefabName)) as GameObject;

					hair.transform.SetParent (equipmentTarget.transform, false);

					hair.GetComponentInChildren<Equipmentizer> ().target = this.bodyTexture.gameObject;
					hair.GetComponentInChildren<Equipmentizer> ().target2 = head;
					hair.GetComponentInChildren<Equipmentizer> ().FixMe();

					DefaultHat ();

				}

				else if (equipment.prefabName == "Blue Pigtails")
				{
	    		
					GameObject hair = Instantiate (Resources.Load ("Clothes/" + equipment.objectName + "/" + equipment.prefabName)) as GameObject;


					hair.transform.SetParent (equipmentTarget.transform, false);


					hair.GetComponentInChildren<Equipmentizer> ().target = this.bodyTexture.gameObject;
					hair.GetComponentInChildren<Equipmentizer> ().target2 = head;
					hair.GetComponentInChildren<Equipmentizer> ().FixMe();

					DefaultHat ();
				}

				else if (equipment.prefabName == "Bubble Ponytail")
				{
	    		
					GameObject hair = Instantiate (Resources.Load ("Clothes/" + equipment.objectName + "/" + equipment.prefabName)) as GameObject;


					hair.transform.SetParent (equipmentTarget.transform, false);


					hair.GetComponentInChildren<Equipmentizer> ().target = this.bodyTexture.gameObject;
					hair.GetComponentInChildren<Equipmentizer> ().target2 = head;
					hair.GetComponentInChildren<Equipmentizer> ().FixMe();

					DefaultHat ();
				}

				else
				{



					GameObject hair = Instantiate (Resources.Load ("Clothes/" + equipment.objectName + "/" + equipment.prefabName)) as GameObject;

					hair.transform.SetParent (equipmentTarget.transform, false);

					// The NONE hair prefab has no Equipmentizer binding.
					if (equipment.prefabName != Constants.NONE)
					{
					hair.GetComponentInChildren<Equipmentizer> ().target = this.bodyTexture.gameObject;
					hair.GetComponentInChildren<Equipmentizer> ().target2 = head;
					hair.GetComponentInChildren<Equipmentizer> ().FixMe();
					}
				}
			}

			else if (objectName == Constants.COSTUMES)
			{



				// NONE restores the default hat, no footwear and the skin's Basic Outfit texture.
				if (equipment.prefabName == Constants.NONE)
				{

					DefaultHat ();

					DefaultFootwear ();

					int wornSkin = PlayerPrefs.GetInt ("Wardrobe_Skins_main", 0);

					ArrayList SkinClothes = clothesGroup.getClothes(Constants.SKINS);

					Cloth SkinEquipment = (Cloth)SkinClothes[wornSkin];

					this.bodyTexture.materials[0].mainTexture = Resources.Load("Clothes/Skins/" + SkinEquipment.prefabName + "/Basic Outfit") as Texture;
					

				}

				else
				{

					int wornSkin = PlayerPrefs.GetInt ("Wardrobe_Skins_main", 0);

					ArrayList SkinClothes = clothesGroup.getClothes("Skins");

					Cloth SkinEquipment = (Cloth)SkinClothes[wornSkin];

					// A costume sets body, hat and both feet together, each loaded by the costume
					// name.
					this.bodyTexture.materials[0].mainTexture = Resources.Load("Clothes/Costumes/Skins/" + SkinEquipment.prefabName + "/" + equipment.prefabName) as Texture;

					RemoveChildObjects (GameObject.Find ("Hats").gameObject);

					GameObject HatOfCostume = Instantiate (Resources.Load ("Clothes/Costumes/Hats/" + equipment.prefabName)) as GameObject;

					HatOfCostume.transform.SetParent (GameObject.Find ("Hats").transform, false);

					this.leftFoot.gameObject.SetActive(true);
					this.rightFoot.gameObject.SetActive(true);

					this.leftFoot.materials[0].mainTexture = Resources.Load ("Clothes/Costumes/Footwear/" + equipment.prefabName) as Texture;
					this.rightFoot.materials[0].mainTexture = Resources.Load ("Clothes/Costumes/Footwear/" + equipment.prefabName) as Texture;

				}
			}

		}

    }

	/// <summary>
	/// Re-applies the saved cloth for one section without browsing; an empty name only refreshes
	/// the coin text.
	/// </summary>
	public void resetClothes(string objectName)
	{
		

		if (objectName != string.Empty)
		{

			GameObject equipmentTarget = null;

			if (objectName == Constants.GLASSES || objectName == Constants.HATS || objectName == Constants.HAIR)
			{

				equipmentTarget = GameObject.Find(objectName);
				RemoveChildObjects(equipmentTarget);

			}


            int selectedIndex = PlayerPrefs.GetInt("Wardrobe_" + objectName + "_main", 0);

            ArrayList clothes = clothesGroup.getClothes(objectName);

            // Saved indices are assumed to fit the current list; a stored index past the end
            // throws here.
            Cloth equipment = (Cloth)clothes[selectedIndex];


			//Getting Descendants to root objects...cause !@#$%^ equipmentizer not working without existance

			if (objectName == Constants.GLASSES || objectName == Constants.HATS)
			{




				GameObject glasses = Instantiate (Resources.Load ("Clothes/" + equipment.objectName + "/" + equipment.prefabName)) as GameObject;

				glasses.transform.SetParent (equipmentTarget.transform, false);

			}




			else if (objectName == Constants.HAIR)
			{

				

					GameObject hair = Instantiate (Resources.Load ("Clothes/" + equipment.objectName + "/" + equipment.prefabName)) as GameObject;

				hair.transform.SetParent (equipmentTarget.transform, false);


				// The NONE hair prefab is spawned but has no Equipmentizer binding.
				if(equipment.prefabName != Constants.NONE)
				{
					
				hair.GetComponentInChildren<Equipmentizer> ().target = this.bodyTexture.gameObject;
				hair.GetComponentInChildren<Equipmentizer> ().target2 = head;
				hair.GetComponentInChildren<Equipmentizer> ().FixMe();

				}
				
				
			}

			else if (objectName == Constants.FOOTWEAR)
			{

				if (equipment.prefabName != Constants.NONE)
				{


                    leftFoot.gameObject.SetActive(true);
                    rightFoot.gameObject.SetActive(true);

                    this.leftFoot.materials[0].mainTexture = Resources.Load("Clothes/" + objectName + "/" + equipment.prefabName) as Texture;
                    this.rightFoot.materials[0].mainTexture = Resources.Load("Clothes/" + objectName + "/" + equipment.prefabName) as Texture;


				}

				else
				{

					leftFoot.gameObject.SetActive (false);
					rightFoot.gameObject.SetActive (false);

				}

			}



			else if(objectName == Constants.SKINS)
			{

				int wornCostume = PlayerPrefs.GetInt ("Wardrobe_Costumes_main", 0);

				if (wornCostume == 0)
                {

                    int wornOutfit = PlayerPrefs.GetInt("Wardrobe_Outfit_main", 0);

                    ArrayList OutfitClothes = clothesGroup.getClothes("Outfit");

                    Cloth OutfitEquipment = (Cloth)OutfitClothes[wornOutfit];

                    this.bodyTexture.materials[0].mainTexture = Resources.Load("Clothes/Skins/" + equipment.prefabName + "/" + OutfitEquipment.prefabName) as Texture;

                }
				
				else 
				{

					int wornCostumeFind = PlayerPrefs.GetInt ("Wardrobe_Costumes_main", 0);

                    ArrayList costumesClothes = clothesGroup.getClothes(Constants.COSTUMES);

                    Cloth CostumesEquipment = (Cloth)costumesClothes[wornCostumeFind];

                    this.bodyTexture.materials[0].mainTexture = Resources.Load("Clothes/Costumes/Skins/" + equipment.prefabName + "/" + CostumesEquipment.prefabName) as Texture;


				}

			}

			else if (objectName== Constants.OUTFIT)
			{

                this.bodyTexture.materials[0].mainTexture = Resources.Load("Clothes/" + objectName + "/" + equipment.prefabName) as Texture;

			}
				
			else if (objectName == Constants.COSTUMES)
			{
				
				if (equipment.prefabName == Constants.NONE)
				{

					DefaultHat ();
					DefaultFootwear ();

					// Recursing into Skins restores the body texture that the costume had
					// replaced.
					resetClothes(Constants.SKINS);

				}

				else
				{

					int wornSkin = PlayerPrefs.GetInt ("Wardrobe_Skins_main", 0);

					ArrayList SkinClothes = clothesGroup.getClothes(Constants.SKINS);

					Cloth SkinEquipment = (Cloth)SkinClothes[wornSkin];
					
					this.bodyTexture.materials[0].mainTexture = Resources.Load("Clothes/Costumes/Skins/" + SkinEquipment.prefabName + "/" + equipment.prefabName) as Texture;
					
					RemoveChildObjects (GameObject.Find (Constants.HATS).gameObject);

					GameObject HatOfCostume = Instantiate (Resources.Load ("Clothes/Costumes/Hats/" + equipment.prefabName)) as GameObject;

					HatOfCostume.transform.SetParent (GameObject.Find (Constants.HATS).transform, false);

					this.leftFoot.gameObject.SetActive(true);
					this.rightFoot.gameObject.SetActive(true);

					this.leftFoot.materials[0].mainTexture = Resources.Load ("Clothes/Costumes/Footwear/" + equipment.prefabName) as Texture;
					this.rightFoot.materials[0].mainTexture = Resources.Load ("Clothes/Costumes/Footwear/" + equipment.prefabName) as Texture;

				}
			}

	
	
		}
		
		this.UpdateCoinText();
	}

	private void RemoveChildObjects(GameObject parentObject)
	{
		
		// Iterates from the last child so indices stay valid while children are removed.
		for (int counter = parentObject.transform.childCount - 1 ; counter >= 0 ; counter --)
		{
			Destroy (parentObject.transform.GetChild (counter).gameObject);
		}

	}

	/// <summary>
	/// Buys the cloth last shown if it is not owned and affordable, then selects it if owned; a
	/// locked level does nothing.
	/// </summary>
	public void buy()
	{

		if (currentRequiredLevel <= XpLevel.instance.GetXpLevel ()) {

			if (PlayerPrefs.GetInt ("Wardrobe_" + currentObject + "_" + clothCounter + "_main", 0) == 0) {

				// No purchase flag is written when DecreaseCoins refuses, so the selection step
				// below is skipped.
				if (Wallet.instance.DecreaseCoins (currentPrice)) {
				

					PlayerPrefs.SetInt ("Wardrobe_" + currentObject + "_" + clothCounter + "_main", 1);

					Character.instance.PlayAnimation (Constants.EXCITEMENT,0);

					Character.instance.PlayCharacterSound (AudioManager.instance.excitement, 0);

				} 
			
			}

			bool owned = PlayerPrefs.GetInt ("Wardrobe_" + currentObject + "_" + clothCounter + "_main", 0) == 1;

			// Costume and Outfit exclude each other: selecting an owned one deletes the other's
			// saved index, so it reads back as 0.
			if(currentObject == Constants.COSTUMES && owned)
			{

				if (PlayerPrefs.HasKey ("Wardrobe_Outfit_main")) 
				{

					PlayerPrefs.DeleteKey ("Wardrobe_Outfit_main");

				}

			}

			if(currentObject == Constants.OUTFIT && owned)
			{


				if (PlayerPrefs.HasKey ("Wardrobe_Costumes_main")) 
				{

					PlayerPrefs.DeleteKey ("Wardrobe_Costumes_main");

				}

			}

			// Free items are never flagged here, so selecting a price-0 cloth needs its purchase
			// flag set by the step above.
			if (owned) {

				PlayerPrefs.SetInt ("Wardrobe_" + currentObject + "_main", clothCounter);


				this.buyButton.GetComponent<Image> ().sprite = selectedSprite;

				buyButton.GetComponentInChildren<Text> ().text = "CURRENT";

				buyButton.transform.GetChild (1).GetComponent<Image> ().enabled = false;

				Character.instance.PlayAnimation (Constants.EXCITEMENT,0);

				Character.instance.PlayCharacterSound (AudioManager.instance.excitement, 0);


			
			}

			this.UpdateCoinText ();

		}

	}

	public void OnButton_Back()
	{

		if(PlayerPrefs.HasKey(Constants.PREVIOUS_LOADED_SCENE))
		{

		SceneManager.LoadScene(PlayerPrefs.GetString(Constants.PREVIOUS_LOADED_SCENE));

		}

		else
		{

		SceneManager.LoadScene(Constants.BEDROOM);

		}

	}




	/// <summary>
	/// Strips glasses and hats only, and only while awake.
	/// </summary>
	public void NakedCharacter()
	{
		
        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
        {

			//Nothing Should be worn

			RemoveClothes ("Glasses");

			RemoveClothes ("Hats");

        }

	}



	/// <summary>
	/// Costumes are not re-applied here; the re-worn skin shows a saved costume's body, but its hat
	/// and footwear show only once Costumes are browsed.
	/// </summary>
	public void DressCharacter()
	{

		//Everything mentioned in Wardrobe List must be worn exept Costumes cause already worm clothes in costumes list..
		//...would be utilized

		//Hats can be worn

		resetClothes("Hats");


		//Glasses can be worn

		resetClothes("Glasses");

		//Outfit can be worn

		resetClothes("Outfit");

		//Skin, hair and footwear can be worn

		resetClothes("Skins");

		resetClothes("Hair");

		resetClothes("Footwear");

	}

	private void RemoveClothes(string objectName)
	{


		if (objectName != string.Empty)
		{

			GameObject equipmentTarget = null;

			if (objectName == Constants.GLASSES || objectName == Constants.HATS)
			{

				equipmentTarget = GameObject.Find(objectName);
				RemoveChildObjects(equipmentTarget);

			}

			 // Only Glasses, Hats and Footwear are handled; other names do nothing.
			 if (objectName == Constants.FOOTWEAR)
			{
				
					leftFoot.gameObject.SetActive (false);
				rightFoot.gameObject.SetActive (false);

			}

		}



	}

	/// <summary>
	/// Bathroom replaces glasses and hats with empty prefabs; other rooms re-wear the saved ones.
	/// The body always gets Basic Outfit.
	/// </summary>
	public void OutfitForRoom()
	{

		string currentScene = SceneManager.GetActiveScene ().name;

			if (currentScene == Constants.BATHROOM)
		{

			DefaultGlasses ();

			 DefaultHat ();
		 }

		else
		{
			resetClothes(Constants.GLASSES);
			
			resetClothes(Constants.HATS);

		}
		 
		bodyTexture.materials[0].mainTexture = Resources.Load("Clothes/Outfit/Basic Outfit") as Texture;

	}






	public void UpdateCoinText()
	{

        // Only the wardrobe scene has a coin label.
        if (SceneManager.GetActiveScene().name == Constants.WARDROBE)
        {

            try
            {

            coinText.text = string.Empty + PlayerPrefs.GetInt(Constants.COINS);

            }

            catch (NullReferenceException)
            {
                //Coins display is only for Wardrobe, Exception is not a concern
            }



        }

	}










    private void UndressCostume()
	{

		DefaultHat ();

		DefaultOutfit ();

		DefaultFootwear ();

		PlayerPrefs.SetInt ("Wardrobe_Costumes_main", 0);

	}


	private void DefaultHair()
	{

		GameObject equipmentTarget = GameObject.Find(Constants.HAIR);

		RemoveChildObjects (equipmentTarget);

		GameObject hairObject = Instantiate (Resources.Load ("Clothes/Hair/Brown Bob Hairstyle")) as GameObject;

		hairObject.transform.SetParent (equipmentTarget.transform, false);

		hairObject.GetComponentInChildren<Equipmentizer> ().target = this.bodyTexture.gameObject;
		hairObject.GetComponentInChildren<Equipmentizer> ().FixMe();

        // Resets the saved hair to index 0 so later loads agree with the Brown Bob just spawned.
        PlayerPrefs.SetInt("Wardrobe_" + Constants.HAIR + "_main", 0);

	}

	private void DefaultHat()
	{

		GameObject equipmentTarget = GameObject.Find(Constants.HATS);

		RemoveChildObjects (equipmentTarget);

		GameObject hatObject = Instantiate (Resources.Load ("Clothes/Hats/None")) as GameObject;

		hatObject.transform.SetParent (equipmentTarget.transform, false);

	}

	private void DefaultOutfit()
	{


		this.bodyTexture.materials[0].mainTexture = Resources.Load ("Clothes/Outfit/Basic Outfit") as Texture;

	}

	private void DefaultFootwear()
	{




		leftFoot.gameObject.SetActive (false);
		rightFoot.gameObject.SetActive (false);


		// Saved footwear becomes index 0 to match the hidden feet.
		PlayerPrefs.SetInt ("Wardrobe_Footwear_main", 0);

	}
	private void DefaultGlasses()
	{


		GameObject equipmentTarget = GameObject.Find(Constants.GLASSES);

		RemoveChildObjects (equipmentTarget);


		GameObject glassesObject = Instantiate (Resources.Load ("Clothes/Glasses/None")) as GameObject;

		glassesObject.transform.SetParent (equipmentTarget.transform, false);

	}

	private void DefaultAllClothes()

	{
		DefaultHat ();
		DefaultOutfit ();
		DefaultFootwear ();
		DefaultGlasses ();

	}

	private void ResetAllClothes()

	{

	}




    /// Inventory Wardrobe item i.e Clothes
    private class Cloth
    {







        public int price;

        public string title;

        public string prefabName;

        public string objectName;


		public int requiredLevelToUnlock;


        /// <summary>
        /// Title doubles as the resource name, so renaming an item needs its asset renamed too.
        /// </summary>
        public Cloth(int levelToUnlock, int price, string title, string objectName)
        {

            this.title = title;
            this.price = price;
            this.prefabName = title;
            this.objectName = objectName;
			this.requiredLevelToUnlock = levelToUnlock;
        }

    }

    /// Class for instantiating Cloth Item object
    private class ClothesGroup
    {



        private ArrayList clothes;

        public ClothesGroup()
        {

            clothes = new ArrayList();

        }

        /// Adds Clothes in Array List
        public void AddToWardrobe(int levelToUnlock, int price, string title, string wardrobeType)
        {

            clothes.Add(new Cloth(levelToUnlock, price, title, wardrobeType));

        }

        /// Depends Which is the section
        public ArrayList getClothes(string objectName)
        {

            // Returns a new list on each call, keeping catalogue order; an unknown section gives
            // an empty list.
            ArrayList reqClothes = new ArrayList();

            foreach (Cloth eq in clothes)
            {

                if (eq.objectName == objectName)
                {

                    reqClothes.Add(eq);

                }

            }

            return reqClothes;

        }

    }

}
