/*
 * Shows the reward panel for a chosen level, listing up to three unlocks: furniture first, then
 * wardrobe items. It marks levels beyond the player's XP level with an overlay, and returns to the
 * previously loaded scene on close.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelsRoom : MonoBehaviour
{
    public static LevelsRoom instance;

    public InventoryItemList inventoryList;
    public InventoryWardrobeList inventoryWardrobeList;

    [Space]
    public GameObject panelLevelRewards;

    public Text textLevel;
    /// <summary>
    /// Parallel arrays with at least three slots each; each text's parent object is the slot that
    /// gets shown or hidden.
    /// </summary>
    public Text[] textUnlockedItem;
    public Image[] imageUnlockedItem;

    [Space]
    public Sprite spriteWardrobeCostumes;
    /// <summary>
    /// One icon per wardrobe type, chosen by the switch in OnButton_OpenLevelRewards.
    /// </summary>
    public Sprite spriteWardrobeFootwear, spriteWardrobeGlasses, spriteWardrobeHair, spriteWardrobeHats,
        spriteWardrobeOutfit, spriteWardrobeSkins;

    public GameObject imageFade;

    public void OnButton_CloseLevelsRoom()
    {
        // Falls back to the living room if no previous scene was ever stored.
        if (PlayerPrefs.HasKey(Constants.PREVIOUS_LOADED_SCENE))
        {
            SceneManager.LoadScene(PlayerPrefs.GetString(Constants.PREVIOUS_LOADED_SCENE));
        }
        else
        {
            SceneManager.LoadScene(Constants.LIVINGROOM);
        }
    }

    public void OnButton_CloseRewardsPanel()
    {
        panelLevelRewards.SetActive(false);
    }

    public void OnButton_OpenLevelRewards(int _level)
    {
        Debug.Log("Enter OpenLevel");
        // All three slots are hidden first, so slots from the last level shown do not stay
        // visible; only slots filled below are shown again.
        textUnlockedItem[0].transform.parent.gameObject.SetActive(false);
        textUnlockedItem[1].transform.parent.gameObject.SetActive(false);
        textUnlockedItem[2].transform.parent.gameObject.SetActive(false);

        // Above level 60 the slots stay hidden and the panel is not opened.
        if (_level > 60)
            return;

        textLevel.text = _level.ToString();

        // One slot counter spans both loops, so with two furniture and two wardrobe unlocks the
        // panel shows both furniture items and one wardrobe item.
        int i = 0;
        foreach (InventoryItem _inventory in inventoryList.itemList)
        {
            if (_inventory.requiredLevelToUnlock == _level)
            {
                if (i < 3)
                {
                    textUnlockedItem[i].text = _inventory.itemName;

                    //Changing Image for Toilet Room items
                    if (_inventory.sceneName == Constants.TOILETROOM)
                    {
                        // Toilet-room items under Object03 take the sprite from an Image in the
                        // prefab's children; all others use the Image on the prefab root.
                        if(_inventory.objectParentName == "Object03")
                        {
                            imageUnlockedItem[i].sprite = (Resources.Load("Textures/Furnitures/" + _inventory.sceneName + "/" + _inventory.objectParentName + "/Prefabs/" + _inventory.itemName) as GameObject).GetComponentInChildren<Image>().sprite;
                        }
                        else
                        {
                            imageUnlockedItem[i].sprite = (Resources.Load("Textures/Furnitures/" + _inventory.sceneName + "/" + _inventory.objectParentName + "/Prefabs/" + _inventory.itemName) as GameObject).GetComponent<Image>().sprite;
                        }
                    }
                    else
                    {
                        imageUnlockedItem[i].sprite = (Resources.Load("Textures/Furnitures/" + _inventory.sceneName + "/" + _inventory.objectParentName + "/Prefabs/" + _inventory.itemName) as GameObject).GetComponent<Image>().sprite;
                    }
                    textUnlockedItem[i].transform.parent.gameObject.SetActive(true);
                    i++;
                }
                else
                {
                    Debug.Log("Break");
                    // Stops scanning once a fourth match is found, since only three slots exist.
                    break;
                }
            }
        }

        // Wardrobe items are scanned only when furniture left a slot free.
        if (i < 3)
        {
            foreach (InventoryWardrobe _inventory in inventoryWardrobeList.itemList)
            {
                if (_inventory.requiredLevelToUnlock == _level)
                {
                    if (i < 3)
                    {
                        textUnlockedItem[i].text = _inventory.itemName;
                        switch (_inventory.wardrobeType)
                        {
                            case "Outfit":
                                imageUnlockedItem[i].sprite = spriteWardrobeOutfit;
                                break;
                            case "Skins":
                                imageUnlockedItem[i].sprite = spriteWardrobeSkins;
                                break;
                            case "Hats":
                                imageUnlockedItem[i].sprite = spriteWardrobeHats;
                                break;
                            case "Glasses":
                                imageUnlockedItem[i].sprite = spriteWardrobeGlasses;
                                break;
                            case "Hair":
                                imageUnlockedItem[i].sprite = spriteWardrobeHair;
                                break;
                            case "Footwear":
                                imageUnlockedItem[i].sprite = spriteWardrobeFootwear;
                                break;
                            case "Costumes":
                                imageUnlockedItem[i].sprite = spriteWardrobeCostumes;
                                break;
                            // Unknown types use the outfit icon.
                            default:
                                imageUnlockedItem[i].sprite = spriteWardrobeOutfit;
                                break;
                        }
                        textUnlockedItem[i].transform.parent.gameObject.SetActive(true);
                        i++;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        // The XP value divided by 100 and floored is the reached level; with 1250 XP that is 12,
        // so level 13 shows the overlay and level 12 hides it.
        if(Mathf.FloorToInt(PlayerPrefs.GetInt(Constants.XP_LEVEL) / 100f) < _level)
        {
            imageFade.SetActive(true);
        }
        else
        {
            imageFade.SetActive(false);
        }

        panelLevelRewards.SetActive(true);
    }
}
