using UnityEngine;
using UnityEngine.UI;

/*
 Food class to initialize data about food, being dropped in kitchen left panel
 */
public class Food : MonoBehaviour
{

    public int price;
    public int energyFillAmount;
    public string foodName;

    /// <summary>
    /// Sets the same three fields as initializeFood; the shop uses initializeFood on an added
    /// component.
    /// </summary>
    public Food(string _foodName, int _price, int _energyFillAmount) {
        foodName = _foodName;
        price = _price;
        energyFillAmount = _energyFillAmount;
    }

    /// <summary>
    /// Called right after AddComponent, so each shop button carries the name, price and energy of
    /// its item.
    /// </summary>
    public void initializeFood(string _foodName, int _price, int _energyFillAmount) {
        foodName = _foodName;
        price = _price;
        energyFillAmount = _energyFillAmount;
    }
}
