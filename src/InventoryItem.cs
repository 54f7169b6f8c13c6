/*
 * Serializable record for one furniture item: its unlock level, price, scene and parent object.
 * LevelsRoom builds the prefab path "Textures/Furnitures/scene/parent/Prefabs/itemName" from these
 * fields, so itemName must match a prefab.
 */
using UnityEngine;

[System.Serializable]
public class InventoryItem {

    //Name of the item should not be changed.
    public string itemName = "New item";
    public int requiredLevelToUnlock;

    public int price;
    public string sceneName;
    public string objectParentName;

    public InventoryItem()
    {
    }

    public InventoryItem(string _sceneName, int _requiredLevelToUnlock, int _price, string _itemName, string _objectParentName)
    {
        this.itemName = _itemName;
        this.requiredLevelToUnlock = _requiredLevelToUnlock;
        this.price = _price;

        this.sceneName = _sceneName;
        this.objectParentName = _objectParentName;
    }
}
