/*
 * Runs the furniture upgrade window for the active scene. Awake copies the inventory entries that
 * belong to this scene into a FurnitureGroup, and Start puts the saved piece back on each spot.
 * The two arrow handlers then cycle a preview through the pieces for one spot at a time. Progress
 * is stored in PlayerPrefs under keys built from the scene name and the spot name: a "_main" key
 * holds the index of the piece in use, and a per-index key is set to 1 once that piece is bought.
 * furnitureCounter and currentObject carry the browsing position between calls to the arrows, buy
 * and toggleFurnituresWindow.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/*
 * This is script is used to display the functioning of buttons located in the furniture upgrade window.
 */

public class FurnitureUtils : MonoBehaviour
{
    /// <summary>
    /// The Image on this button's second child (GetChild(1)) is shown only while the button offers
    /// a purchase.
    /// </summary>
    public GameObject buyButton;
    /// <summary>
    /// The Text under this object shows the piece's name in green when it is unlocked, or the level
    /// still needed in red.
    /// </summary>
    public GameObject title;
    public Text coinText;
    /// <summary>
    /// selectedSprite marks the piece in use, selectSprite marks one that is owned or free but not
    /// in use, and buySprite marks one that still costs coins.
    /// </summary>
    public Sprite selectedSprite, selectSprite, buySprite;
    /// <summary>
    /// Shown while the previewed piece needs a higher XP level than the player has.
    /// </summary>
    public GameObject imageLock;

    // For storing the variavble of a furniture. Like which object in which room it is.
    public class Furniture
    {
        public int price;
        public string sceneName;
        public string title;
        public string textureName;
        public string objectName;
        public int requiredLevelToUnlock;

        public Furniture(string sceneName, int levelToUnlock, int price, string title, string objectName)
        {
            this.sceneName = sceneName;
            this.title = title;
            this.price = price;
            // textureName is copied from title, so each piece's prefab must carry its item name.
            this.textureName = title;
            this.objectName = objectName;
            this.requiredLevelToUnlock = levelToUnlock;
        }
    }

    // For storing the list of furniture of a particular type of object.
    // Like if ObjectName = Object01, Furniture : {table1, table2, table3.....}
    private class FurnitureGroup
    {
        /// <summary>
        /// Holds the pieces for every spot. getFurnitures does the split by spot.
        /// </summary>
        private ArrayList furnitures; //list of Furnitures

        public FurnitureGroup()
        {
            this.furnitures = new ArrayList();
        }

        public void AddToFurnitures(string sceneName, int levelToUnlock, int price, string title, string objectName)
        {
            this.furnitures.Add(new Furniture(sceneName, levelToUnlock, price, title, objectName));
        }

        /// <summary>
        /// Builds a new list, in insertion order, of the pieces whose scene is the active scene and
        /// whose objectName matches. Indices into this list are the counters saved in PlayerPrefs,
        /// so the order of the inventory list decides which saved index means which piece. A spot
        /// name that matches nothing gives an empty list.
        /// </summary>
        public ArrayList getFurnitures(string objectName)
        { 
            ArrayList temp = new ArrayList();
            foreach (Furniture furniture in furnitures)
            {
                if (furniture.sceneName == SceneManager.GetActiveScene().name && furniture.objectName == objectName)
                {
                    temp.Add(furniture);
                }
            }
            return temp;
        }
    }

    private FurnitureUtils.FurnitureGroup furnitureGroup;
    /// <summary>
    /// Points at the most recently awakened instance.
    /// </summary>
    public static FurnitureUtils instance;
    public InventoryItemList inventoryList;
    private string currentObject = "Object01";
    /// <summary>
    /// A furnitureCounter of -1 means there is no browsing position yet, so the next arrow press
    /// starts from the saved index. currentPrice and currentRequiredLevel describe the previewed
    /// piece and are read by buy.
    /// </summary>
    private int furnitureCounter = -1, currentPrice, currentRequiredLevel;

    /// <summary>
    /// Set to true by every arrow press.
    /// </summary>
    public bool tutorial;

    private void Awake()
    {
        instance = this;
        this.furnitureGroup = new FurnitureUtils.FurnitureGroup();
        // Only items whose sceneName matches the active scene are added.
        foreach (InventoryItem inventoryItem in inventoryList.itemList)
        {
            if (inventoryItem.sceneName == SceneManager.GetActiveScene().name)
            {
                furnitureGroup.AddToFurnitures(inventoryItem.sceneName, inventoryItem.requiredLevelToUnlock, inventoryItem.price, inventoryItem.itemName, inventoryItem.objectParentName);
            }
        }
        UpdateCoinText();
    }

    void Start()
    {
        // Restores the saved piece on the spots named "Object0" followed by 1 to 10. A
        // NullReferenceException from a missing spot is swallowed here, so the loop goes on to the
        // next spot.
        for (int i = 1; i <= 10; i++) 
        {
            try
            {
                resetFurnitures("Object0" + i);
            }
            catch (System.NullReferenceException) { }
        }
    }

    #region Furniture Functioning
    // It is main logic of the furniture upgrade window. Changes the display of the furniture on pressing right button.
    public void furnitureChange(string objectName) 
    {
        // Shows the title and buy button in case they were hidden.
        tutorial = true;
        UIButtonHandler.instance.PlayButtonSound();
        title.SetActive(true);
        buyButton.SetActive(true);
        // Moving to a different spot first puts the saved piece back on the old spot, so an
        // unbought preview does not stay there. It also drops the counter to -1, so browsing
        // starts from the new spot's saved index.
        if (objectName != currentObject)
        {
            resetFurnitures(currentObject);
            currentObject = objectName;
            furnitureCounter = -1;
        }
        GameObject parentObject = GameObject.Find(objectName);
        removeChildObjects(parentObject);
        ArrayList furnitures = furnitureGroup.getFurnitures(objectName);
        // The counter starts from the saved index and then steps forward. With a saved index of 2
        // and 4 pieces, the first press shows index 3 and the second wraps to 0.
        if (furnitureCounter == -1)
        {
            furnitureCounter = PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "_" + objectName + "_main", 0);
        }
        furnitureCounter++;
        if (furnitureCounter >= furnitures.Count)
        {
            furnitureCounter = 0;
        }
        Furniture furniture = (Furniture)furnitures[furnitureCounter];
        currentPrice = furniture.price;
        currentRequiredLevel = furniture.requiredLevelToUnlock;
        // A piece is unlocked when its required level is at most the player's current XP level.
        if (currentRequiredLevel <= XpLevel.instance.GetXpLevel())
        {
            imageLock.SetActive(false);
            title.GetComponentInChildren<Text>().color = Constants.colorGreen;
            title.GetComponentInChildren<Text>().text = furniture.title;
        }
        else
        {
            imageLock.SetActive(true);
            title.GetComponentInChildren<Text>().color = Color.red;
            title.GetComponentInChildren<Text>().text = "Reach Level " + currentRequiredLevel.ToString();
        }
        // Picks one of three button states. If the index equals the saved "_main" index, the
        // button reads CURRENT. If the piece is free or its bought flag is 1, it reads SELECT.
        // Otherwise it shows the price with the coin image.
        if (PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "_" + currentObject + "_main", 0) == furnitureCounter)
        {
            buyButton.GetComponent<Image>().sprite = selectedSprite;
            buyButton.GetComponentInChildren<Text>().text = "CURRENT";
            buyButton.transform.GetChild(1).GetComponent<Image>().enabled = false;
        }
        else if (furniture.price == 0 || PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "_" + currentObject + "_" + furnitureCounter + "_main", 0) == 1)
        {
            buyButton.GetComponent<Image>().sprite = selectSprite;
            buyButton.GetComponentInChildren<Text>().text = "SELECT";
            buyButton.transform.GetChild(1).GetComponent<Image>().enabled = false;
        }
        else
        {
            buyButton.GetComponent<Image>().sprite = buySprite;
            buyButton.GetComponentInChildren<Text>().text = "" + furniture.price;
            buyButton.transform.GetChild(1).GetComponent<Image>().enabled = true;
        }
        // Loads the prefab from Textures/Furnitures/<scene>/<objectName>/Prefabs/<textureName>.
        // SetParent with worldPositionStays false keeps the prefab's local placement relative to
        // the spot.
        GameObject clone = (GameObject)GameObject.Instantiate(Resources.Load("Textures/Furnitures/" + furniture.sceneName + "/" + furniture.objectName + "/Prefabs/" + furniture.textureName));
        clone.transform.SetParent(parentObject.transform, false);
    }

    //That's the left arrow button
    public void furnitureChangePrevious(string objectName) //That's when we change furniture
    {
        tutorial = true;
        UIButtonHandler.instance.PlayButtonSound();
        title.SetActive(true);
        buyButton.SetActive(true);
        // Mirrors furnitureChange: switching spots restores the old spot and resets the counter.
        if (objectName != currentObject)
        {
            resetFurnitures(currentObject);
            currentObject = objectName;
            furnitureCounter = -1;
        }
        GameObject parentObject = GameObject.Find(objectName);
        removeChildObjects(parentObject);
        ArrayList furnitures = furnitureGroup.getFurnitures(objectName);
        if (furnitureCounter == -1)
        {
            furnitureCounter = PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "_" + objectName + "_main", 0);
        }
        // Steps back from the saved index. With a saved index of 0 and 4 pieces, the counter goes
        // to -1 and wraps to index 3, the last piece.
        furnitureCounter--;
        if (furnitureCounter < 0)
        {
            furnitureCounter = furnitures.Count - 1;
        }
        Furniture furniture = (Furniture)furnitures[furnitureCounter];
        currentPrice = furniture.price;
        currentRequiredLevel = furniture.requiredLevelToUnlock;
        if (currentRequiredLevel <= XpLevel.instance.GetXpLevel())
        {
            imageLock.SetActive(false);
            title.GetComponentInChildren<Text>().color = Constants.colorGreen;
            title.GetComponentInChildren<Text>().text = furniture.title;
        }
        else
        {
            imageLock.SetActive(true);
            title.GetComponentInChildren<Text>().color = Color.red;
            title.GetComponentInChildren<Text>().text = "Reach Level " + currentRequiredLevel.ToString();
        }
        if (PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "_" + currentObject + "_main", 0) == furnitureCounter)
        {
            buyButton.GetComponent<Image>().sprite = selectedSprite;
            buyButton.GetComponentInChildren<Text>().text = "CURRENT";
            buyButton.transform.GetChild(1).GetComponent<Image>().enabled = false;
        }
        else if (furniture.price == 0 || PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "_" + currentObject + "_" + furnitureCounter + "_main", 0) == 1)
        {
            buyButton.GetComponent<Image>().sprite = selectSprite;
            buyButton.GetComponentInChildren<Text>().text = "SELECT";
            buyButton.transform.GetChild(1).GetComponent<Image>().enabled = false;
        }
        else
        {
            buyButton.GetComponent<Image>().sprite = buySprite;
            buyButton.GetComponentInChildren<Text>().text = "" + furniture.price;
            buyButton.transform.GetChild(1).GetComponent<Image>().enabled = true;
        }
        GameObject clone = (GameObject)GameObject.Instantiate(Resources.Load("Textures/Furnitures/" + furniture.sceneName + "/" + furniture.objectName + "/Prefabs/" + furniture.textureName));
        clone.transform.SetParent(parentObject.transform, false);
    }

    //Function to clear the old objects from the spot
    private void removeChildObjects(GameObject parent)
    {
        // Walks the children from last to first and destroys each one, so the spot is empty before
        // a new clone is parented under it.
        for (int i = parent.transform.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(parent.transform.GetChild(i).transform.gameObject);
        }
    }

    //Function to set the old usable furnitures when enetring a room.
    private void resetFurnitures(string objectName)
    {
        try
        {
            // An empty spot name is skipped.
            if (objectName != "")
            {
                GameObject parentObject = GameObject.Find(objectName);
                removeChildObjects(parentObject);
                // Falls back to index 0 when nothing has been saved for this spot.
                int foundCounter = PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "_" + objectName + "_main", 0);
                ArrayList furnitures = furnitureGroup.getFurnitures(objectName);
                // A spot with no pieces in this scene is left cleared and empty.
                if (furnitures.Count == 0)
                    return;
                Furniture furniture = (Furniture)furnitures[foundCounter];
                GameObject clone = (GameObject)GameObject.Instantiate(Resources.Load("Textures/Furnitures/" + furniture.sceneName + "/" + furniture.objectName + "/Prefabs/" + furniture.textureName));
                clone.transform.SetParent(parentObject.transform, false);

                //Adding click button here for activity location in different rooms.
                if (Constants.IS_DEBUGING_ENABLED)
                {
                    Debug.Log("Please change name of the objects where you add button component");
                }
                
                // Only this restore path gives pieces a click action: arrow previews get none. A
                // spot's activity becomes clickable again only once this method rebuilds the
                // piece, for example when the window is toggled or another spot is chosen. Every
                // clone is new, so each one gets its own Button and listener. Setting
                // Transition.None stops the button from tinting the piece.
                if (SceneManager.GetActiveScene().name == Constants.BATHROOM)
                {
                    if (clone.transform.parent.name == "Object02")
                    {
                        //Adding functioning of furniture to play brushing activity by clicking over it.
                        clone.AddComponent<Button>().onClick.AddListener(() =>
                        {
                            BathRoom.instance.OnButton_Brushing();
                        });
                        clone.GetComponent<Button>().transition = Selectable.Transition.None;
                    }
                    if(clone.transform.parent.name == "Object03")
                    {
                        //Getting the child Object which is to be enabled when pointer enter
                        var child = clone.transform.GetChild(0).gameObject;
                        // Adds a Canvas with sorting order 9 to the clone's first child.
                        child.AddComponent<Canvas>();
                        child.GetComponent<Canvas>().sortingOrder = 9;

                        //Adding functioning of furniture to play shower activity by clicking over it.
                        clone.AddComponent<Button>().onClick.AddListener(() =>
                        {
                            BathRoom.instance.OnButton_Shower();
                        });
                        clone.GetComponent<Button>().transition = Selectable.Transition.None;
                    }
                }
                if (SceneManager.GetActiveScene().name == Constants.BEDROOM)
                {
                    if (clone.transform.parent.name == "Object03")
                    {
                        //Adding functioning of furniture to play sleep activity by clicking over it.
                        clone.AddComponent<Button>().onClick.AddListener(() =>
                        {
                            BedRoom.instance.OnButton_Sleep();
                        });
                        clone.GetComponent<Button>().transition = Selectable.Transition.None;                  
                    }
                }
                if (SceneManager.GetActiveScene().name == Constants.LIVINGROOM)
                {
                    if (clone.transform.parent.name == "Object04")
                    {
                        //Adding functioning of furniture to play minigames by clicking over it.
                        clone.AddComponent<Button>().onClick.AddListener(() =>
                        {
                            // The check runs at click time, so taps do nothing while the upgrade
                            // window or the wheel of fortune panel is open.
                            if (!UIButtonHandler.instance.isFurnitureUpgradeWindowOpen && !LivingRoom.instance.isWheelOfFortunePanelActive)
                            {
                                UIButtonHandler.instance.OnButton_LoadLevel(Constants.MINIGAMES);
                            }
                        });
                        clone.GetComponent<Button>().transition = Selectable.Transition.None;
                    }
                    else if (clone.transform.parent.name== "Object05")
                    {
                        //Adding functioning of furniture to play coloring activity by clicking over it.
                        clone.AddComponent<Button>().onClick.AddListener(() =>
                        {
                            if (!UIButtonHandler.instance.isFurnitureUpgradeWindowOpen && !LivingRoom.instance.isWheelOfFortunePanelActive)
                            {
                                UIButtonHandler.instance.OnButton_LoadLevel(Constants.COLORING_BOOK_MAIN_MENU);
                            }
                        });
                        clone.GetComponent<Button>().transition = Selectable.Transition.None;
                    }
                }
                if(SceneManager.GetActiveScene().name == Constants.TOILETROOM)
                {
                     if(clone.transform.parent.name == "Object02")
                     {
                        clone.AddComponent<Button>().onClick.AddListener(() =>
                        {
                            // Taps on the toilet seat are ignored while the upgrade window is
                            // open.
                            if (!UIButtonHandler.instance.isFurnitureUpgradeWindowOpen)
                            {
                                ToiletDoor.instance.OnButton_ToiletSeat();
                            }
                        });
                        clone.GetComponent<Button>().transition = Selectable.Transition.None;
                     }
                }
            }
        }
        catch (System.NullReferenceException) { }  
    }
    #endregion

    /// <summary>
    /// Buys the previewed piece if needed, then makes it the current one. Nothing happens if the
    /// player's level is too low.
    /// </summary>
    public void buy()
    {
        if (currentRequiredLevel <= XpLevel.instance.GetXpLevel())
        {
            UIButtonHandler.instance.PlayButtonSound();
            // A counter of -1 means no arrow has been pressed since the last reset, so there is no
            // preview to buy.
            if (furnitureCounter >= 0)
            {
                if (PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "_" + currentObject + "_" + furnitureCounter + "_main", 0) == 0)
                {
                    // DecreaseCoins reports whether the coins were taken. Only on success is the
                    // bought flag written.
                    if (Wallet.instance.DecreaseCoins(currentPrice))
                    {
                        PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "_" + currentObject + "_" + furnitureCounter + "_main", 1);
                        UIButtonHandler.instance.isAnythingBought = true;
                    }
                    else
                    {
                        UIButtonHandler.instance.ShowItemPurchasePanel(currentObject, false, "You dont have enough coins to buy this item.");
                    }
                }
                // This check runs after the purchase attempt. A piece that was just bought or was
                // already owned becomes current, and its index is saved as "_main". A failed
                // purchase leaves the current piece unchanged.
                if (PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "_" + currentObject + "_" + furnitureCounter + "_main", 0) == 1)
                {
                    PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "_" + currentObject + "_main", furnitureCounter);
                    buyButton.GetComponent<Image>().sprite = selectedSprite;
                    buyButton.GetComponentInChildren<Text>().text = "CURRENT";
                    buyButton.transform.GetChild(1).GetComponent<Image>().enabled = false;
                    UIButtonHandler.instance.isAnythingBought = true;
                }
                // Refreshes the coin label after any spend.
                UpdateCoinText();
            }
        }
    }

    //Toggle  furniture Window
    public void toggleFurnituresWindow()
    {
        // Restores the saved piece before closing so an unbought preview is not left showing, and
        // browsing starts again from it.
        resetFurnitures(currentObject);
        furnitureCounter = -1;
        // UIButtonHandler opens or closes the window once the saved piece is back in place.
        UIButtonHandler.instance.OnButton_FurnitureUpgrade();
    }

    public void UpdateCoinText()
    {
        try
        {
            // Shows the coin count saved under Constants.COINS. If coinText is unassigned, the
            // resulting NullReferenceException is swallowed.
            coinText.text = "" + PlayerPrefs.GetInt(Constants.COINS);
        }
        catch (System.NullReferenceException)
        {

        }
    }
}
