/*
 * Serializable record for one wardrobe item: name, unlock level, price and type.
 */
using UnityEngine;

[System.Serializable]
public class InventoryWardrobe {

    //Name of the item should not be changed.
    public string itemName = "New item";
    public int requiredLevelToUnlock;

    public int price;
    /// <summary>
    /// LevelsRoom matches this string exactly (for example "Hats") to pick the reward icon.
    /// </summary>
    public string wardrobeType;

    public InventoryWardrobe()
    {
    }

    public InventoryWardrobe(int _requiredLevelToUnlock, int _price, string _itemName, string _wardrobeType)
    {
        this.itemName = _itemName;
        this.requiredLevelToUnlock = _requiredLevelToUnlock;
        this.price = _price;
        this.wardrobeType = _wardrobeType;
    }
}
