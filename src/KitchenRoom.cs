/*
 * Kitchen button handlers: one toggles the furniture window, one loads the food shop scene, and
 * one passes the potion request on to UIButtonHandler.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class KitchenRoom : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is only set once this component has started.
    /// </summary>
    public static KitchenRoom instance;
    public GameObject colliderRange;
    public GameObject panelButtons;


    void Start ()
    {
        instance = this;
    }

    public void OnButton_FurnitureButton()
    {
        FurnitureUtils.instance.toggleFurnituresWindow();
    }

    public void OnButton_FoodShop()
    {
        SceneManager.LoadScene(Constants.FOOD_SHOP);
    }

    public void OnButton_PotionShop()
    {
        UIButtonHandler.instance.OnButton_PotionCabinet();
    }
}
