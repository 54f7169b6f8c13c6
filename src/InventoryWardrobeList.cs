/*
 * Asset holding the wardrobe items that LevelsRoom scans after furniture.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryWardrobeList : ScriptableObject
{
    public List<InventoryWardrobe> itemList;
}
