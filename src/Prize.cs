/*
 * Represents one wheel-of-fortune segment. Its Reward value decides what GiveReward grants and
 * which label GetText returns, and its SpriteRenderer supplies the icon. Potion rewards unlock
 * once through a PlayerPrefs flag and pay coins on later wins.
 */
using UnityEngine;

public class Prize : MonoBehaviour
{
    public enum Reward
    {
        lunchbox,
        coin1,
        coin50,
        coin100,
        coin250,
        coin500,
        coin1000,
        potionMax,
        potionSleep,
        potionHungry,
    }
    public Reward reward;

    public InventoryFoodList foodList;

    public void GiveReward()
    {
        switch (reward)
        {
            case Reward.lunchbox:
                // Draws five food items independently, so the same food can come up more than
                // once. Each draw adds 1 to a PlayerPrefs counter named after the food, with a
                // missing key read as 0, so two draws of one food raise its count by 2.
                for (int i = 0; i < 5; i++)                                     // 5 is the number of items that will be added to the list.
                {
                    // Get a random food item.
                    string item = foodList.itemList[Random.Range(0, foodList.itemList.Count)].foodName;
                    PlayerPrefs.SetInt(item, PlayerPrefs.GetInt(item) + 1);
                }
            break;
            case Reward.coin1: 
                Wallet.instance.IncreaseCoins(1); 
            break;
            case Reward.coin50:
                Wallet.instance.IncreaseCoins(50);
                break;
            case Reward.coin100: 
                Wallet.instance.IncreaseCoins(100); 
            break;
            case Reward.coin250: 
                Wallet.instance.IncreaseCoins(250); 
            break;
            case Reward.coin500: 
                Wallet.instance.IncreaseCoins(500); 
            break;
            case Reward.coin1000: 
                Wallet.instance.IncreaseCoins(1000); 
            break;
            case Reward.potionHungry:
                // The first win sets the unlocked flag and any later win pays 250 coins. The key
                // matches the one LivingRoom checks before calling GiveReward.
                if (!PlayerPrefs.HasKey(Constants.POTION_HUNGRY + "unlocked"))
                    PlayerPrefs.SetInt(Constants.POTION_HUNGRY + "unlocked", 1);
                else                    
                    Wallet.instance.IncreaseCoins(250); 
                break;
            case Reward.potionSleep: 
                // potionSleep uses the POTION_ENERGY key and label, the same pair LivingRoom
                // compares against.
                if (!PlayerPrefs.HasKey(Constants.POTION_ENERGY + "unlocked"))
                    PlayerPrefs.SetInt(Constants.POTION_ENERGY + "unlocked", 1);
                else
                    Wallet.instance.IncreaseCoins(250);
                break;
            case Reward.potionMax: 
                // Repeat wins of the max potion pay 500 coins instead of 250.
                if (!PlayerPrefs.HasKey(Constants.POTION_MAX + "unlocked"))
                    PlayerPrefs.SetInt(Constants.POTION_MAX + "unlocked", 1);
                else
                    Wallet.instance.IncreaseCoins(500);
                break;
            default: break;
        }
    }

    /// <summary>
    /// Needs a SpriteRenderer on the same GameObject.
    /// </summary>
    public Sprite GetSprite()
    {
        return GetComponent<SpriteRenderer>().sprite;
    }

    /// <summary>
    /// Potion labels are the Constants values rather than display words, which lets LivingRoom
    /// recognise a potion prize by comparing the label with those constants.
    /// </summary>
    public string GetText()
    {
        switch (reward)
        {
            case Reward.lunchbox: return "Lunchbox";
            case Reward.coin1: return "1 Coin";
            case Reward.coin50: return "50 Coins";
            case Reward.coin100: return "100 Coins";
            case Reward.coin250: return "250 Coins";
            case Reward.coin500: return "500 Coins";
            case Reward.coin1000: return "1000 Coins";
            case Reward.potionHungry: return Constants.POTION_HUNGRY;
            case Reward.potionSleep: return Constants.POTION_ENERGY;
            case Reward.potionMax: return Constants.POTION_MAX;
            default: return string.Empty;
        }
    }
}
