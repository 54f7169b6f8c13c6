/*
 * Serializable record for one food entry: its id, price, how much energy it fills, sprite, display
 * name and category, settable in the Inspector or through the constructor.
 */
using UnityEngine;

[System.Serializable]
public class InventoryFood
{
    public int foodId;

    public int price;
    /// <summary>
    /// The amount of energy this food gives when eaten.
    /// </summary>
    public int energyFillAmount;
    public Sprite spriteFood;
    public string foodName;
    public string foodCategory;

    public InventoryFood()
    {
    }

    public InventoryFood(int _foodId, int _price, int _energyToFillAmount, Sprite _spriteFood, string _foodName, string _foodCategory)
    {
        this.foodId = _foodId;
        this.price = _price;
        this.energyFillAmount = _energyToFillAmount;
        this.spriteFood = _spriteFood;
        this.foodName = _foodName;
        this.foodCategory = _foodCategory;
    }
}
