/*
 * Asset that holds the list of furniture items that LevelsRoom scans for each level.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryItemList : ScriptableObject {

    public List<InventoryItem> itemList;
}
