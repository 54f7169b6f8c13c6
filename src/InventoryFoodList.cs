/*
 * Asset that holds the list of food entries as one editable ScriptableObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryFoodList : ScriptableObject
{
    public List<InventoryFood> itemList;
}
