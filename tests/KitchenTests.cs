/*
 * Drives the kitchen and the food shop. Foods owned in PlayerPrefs, keyed by name, appear on a
 * table with three places. Dragging a food onto the pet raises the kitchen need and uses up one
 * count, and the arrows turn the table round all the owned foods. The shop sells from unlocked
 * categories at their prices, and potions are bought and then spent on a need.
 * LaunchIntoKitchenOwning sets the counts before the kitchen loads, so the table is built from
 * them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class KitchenTests : Game
{
    /// <summary>
    /// Each need is stored as a float under its own key.
    /// </summary>
    static float Need(string need) => PlayerPrefs.GetFloat(need);

    // The foods on the table, from left to right, with their counts.
    static string Table() => string.Join(", ", Object.FindObjectsOfType<Food>().Where(f => f.transform.parent.name == "Foods")
        .OrderBy(f => f.transform.position.x).Select(f => f.foodName + " " + f.GetComponentInChildren<Text>().text));

    /// <summary>
    /// The counts are written after the living room is reached and before the kitchen scene loads,
    /// so the kitchen builds its table from them.
    /// </summary>
    void LaunchIntoKitchenOwning(params (string food, int count)[] foods)
    {
        LaunchIntoLivingRoom();
        foreach (var (food, count) in foods) PlayerPrefs.SetInt(food, count);
        Do("click KitchenRoom", "wait 3");
    }

    /// <summary>
    /// Drags the food's first child onto the pet's collider. The path is built from the hierarchy
    /// because the drag command addresses objects by path.
    /// </summary>
    static void Feed(Food food) => Program.Command("drag " + PathOf(food.transform.GetChild(0)) + " Character/Collider");

    /// <summary>
    /// Joins names from the root down, for example Foods/Milk/Touch.
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    [Fact]
    public void ADraggedFoodFeedsThePetUntilTheKitchenNeedIsFull()
    {
        LaunchIntoLivingRoom();
        Do("click KitchenRoom", "wait 3");
        // With no food owned, the NoMoreFood message shows.
        Assert.True(GameObject.Find("NoMoreFood") != null);

        LaunchIntoKitchenOwning(("Milk", 2), ("Soup", 1));
        Assert.True(GameObject.Find("NoMoreFood") == null);
        // Only owned foods appear, ordered by x position: here Soup, then Milk.
        Assert.Equal("Soup 1, Milk 2", Table());

        Food milk = Object.FindObjectsOfType<Food>().First(f => f.foodName == "Milk");
        // Renaming the milk gives the drag command a fixed path to it.
        milk.gameObject.name = "Milk";
        Do("drag Foods/Milk/Touch Character/Collider", "wait 1");
        // One milk takes the kitchen need to 60 and a second takes it to 70, ten per milk. The
        // bathroom need also moves, to between 45 and 47.
        Assert.Equal(60f, Need(Constants.KITCHENROOM_ENERGY));
        Assert.InRange(Need(Constants.BATHROOM_ENERGY), 45, 47);
        Assert.Equal(1, PlayerPrefs.GetInt("Milk"));
        Assert.Equal("Soup 1, Milk 1", Table());
        Assert.Contains("eat", AudioLog.Played);

        Do("drag Foods/Milk/Touch Character/Collider", "wait 1");
        Assert.Equal(70f, Need(Constants.KITCHENROOM_ENERGY));
        // A food whose count reaches zero leaves the table.
        Assert.Equal("Soup 1", Table());

        PlayerPrefs.SetFloat(Constants.KITCHENROOM_ENERGY, 100);
        Feed(Object.FindObjectOfType<Food>());
        // At a full need of 100 the pet refuses to eat, and the soup count stays at 1.
        Assert.Equal(Constants.REFUSES_TO_EAT, Character.instance.anim.State);
        Assert.Equal(1, PlayerPrefs.GetInt("Soup"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheArrowsTurnTheCarouselRoundAllTheOwnedFoods()
    {
        LaunchIntoKitchenOwning(("Milk", 1), ("Porridge", 1), ("Apple", 1), ("Banana", 1));
        Assert.Equal("Apple 1, Porridge 1, Milk 1", Table());
        Do("click RightArrow", "wait 3");
        // Each arrow click shifts the three shown places by one over the four owned foods and
        // wraps round. Three left clicks from Milk, Banana, Apple end on Banana, Apple, Porridge.
        Assert.Equal("Porridge 1, Milk 1, Banana 1", Table());
        Do("click RightArrow", "wait 3");
        Assert.Equal("Milk 1, Banana 1, Apple 1", Table());
        Do("click LeftArrow", "wait 3", "click LeftArrow", "wait 3", "click LeftArrow", "wait 3");
        Assert.Equal("Banana 1, Apple 1, Porridge 1", Table());
    }

    [Fact]
    public void TheShopSellsUnlockedCategoriesAndTheBoughtFoodStandsOnTheTable()
    {
        LaunchIntoLivingRoom();
        Do("click KitchenRoom", "wait 1", "click FoodShop", "wait 1");
        Assert.Equal(Constants.FOOD_SHOP, Scene);
        Assert.Contains("Text FoodShop/textCoins: 100", Program.Show());
        // No category is open at first, so no Buy button shows.
        Assert.DoesNotContain("Buy", Program.Show());
        Do("click BabyFood", "click BabyFood1/Buy", "wait 1.5");
        // The porridge costs 15 here, so 100 coins become 85.
        Assert.Equal(85, PlayerPrefs.GetInt(Constants.COINS));
        Assert.Equal(1, PlayerPrefs.GetInt("Porridge"));
        Assert.Contains("Text FoodShop/textCoins: 85", Program.Show());

        Do("click Back");
        // Each locked category shows its level message and no Buy buttons, and Ok closes the
        // message.
        foreach (var (category, message) in new[] { ("MainMeal", "Reach Level 15"), ("CandyFood", "Reach Level 30"), ("Drinks", "Reach Level 50") })
        {
            Do("click " + category);
            Assert.Contains("Text panelMessage/Text: " + message, Program.Show());
            Assert.DoesNotContain("Buy", Program.Show());
            Do("click Ok");
        }
        Do("click Back", "wait 1");
        Assert.Equal(Constants.KITCHENROOM, Scene);
        Do("wait 1");
        // The bought porridge stands on the table once the kitchen has loaded again.
        Assert.Equal("Porridge 1", Table());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ABabyFoodWithNoSlotLeavesTheLaterCategoriesForSale()
    {
        LaunchIntoLivingRoom();
        Do("click KitchenRoom", "wait 1");
        // The shop's slots are laid out; one more baby food comes before the shop fills them.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
            Resources.Load<InventoryFoodList>("InventoryFoodList").itemList.Add(new InventoryFood { foodName = "Rusk", price = 5, foodCategory = "BabyFood" });
        Do("click FoodShop", "wait 1", "click Fruits", "click FruitsAndVegetables0/Buy", "wait 1.5");
        // Fruits are still sold. The first fruit, an apple, costs 10 here, so 100 coins become 90.
        Assert.Equal(90, PlayerPrefs.GetInt(Constants.COINS));
        Assert.Equal(1, PlayerPrefs.GetInt("Apple"));
    }

    [Fact]
    public void AFoodCostingMoreThanTheCoinsIsNotSold()
    {
        LaunchIntoLivingRoom();
        PlayerPrefs.SetInt(Constants.COINS, 25);
        // The level is raised so the main meal category is open and only the coins block the sale.
        PlayerPrefs.SetInt(Constants.XP_LEVEL, 1500);
        Do("click KitchenRoom", "wait 1", "click FoodShop", "wait 1", "click MainMeal", "click MainMeal1/Buy");
        Assert.Contains("Text panelMessage/Text: You don't have enough coins to buy Pizza", Program.Show());
        Assert.Equal(25, PlayerPrefs.GetInt(Constants.COINS));
        // Neither the 25 coins nor the pizza count change.
        Assert.Equal(0, PlayerPrefs.GetInt("Pizza"));
    }

    [Fact]
    public void APotionIsBoughtThenSpentOnANeedAt90OrBelow()
    {
        LaunchIntoLivingRoom();
        PlayerPrefs.SetInt(Constants.COINS, 1000);
        Do("click KitchenRoom", "wait 1", "click PotionShop");
        Assert.Equal("Open", AnimatorOf("HUD/potionCabinet").State);
        // Opening the cabinet hides the kitchen's button panel until the cabinet closes.
        Assert.False(KitchenRoom.instance.panelButtons.activeSelf);

        Do("click PotionHungry");
        Assert.Contains("Do you want to buy Hungry Potion for 250", Program.Show());
        Do("click purchaseItemPanelYesButton", "click purchaseItemPanelOkButton");
        // 1000 less the 250 price leaves 750, and the Ok click closes the confirmation.
        Assert.Equal(750, PlayerPrefs.GetInt(Constants.COINS));
        Do("click PotionMax");
        Assert.Contains("Do you want to buy Max Potion for 500", Program.Show());
        // Declining the max potion spends nothing.
        Do("click purchaseItemPanelNoButton");

        Do("click PotionHungry", "wait 1");
        Assert.Equal(100f, Need(Constants.KITCHENROOM_ENERGY));
        // Using the hungry potion fills the kitchen need to 100, leaves the XP level at 10 and
        // removes the potion's unlocked key.
        Assert.Equal(10, PlayerPrefs.GetInt(Constants.XP_LEVEL));
        Assert.False(PlayerPrefs.HasKey(Constants.POTION_HUNGRY + "unlocked"));

        PlayerPrefs.SetInt(Constants.POTION_ENERGY + "unlocked", 1);
        PlayerPrefs.SetFloat(Constants.BEDROOM_ENERGY, 91);
        Do("click PotionEnergy");
        // The energy need at 91 is above the 90 limit, so the potion is refused and stays owned.
        Assert.Contains("Please use your potion when your Ghost is really tired.", Program.Show());
        Assert.True(PlayerPrefs.HasKey(Constants.POTION_ENERGY + "unlocked"));

        PlayerPrefs.SetInt(Constants.POTION_MAX + "unlocked", 1);
        Do("click PotionMax", "wait 2");
        Assert.Equal(100f, Need(Constants.STAGEROOM_ENERGY));
        // The max potion fills the stage need to 100, and the XP level reaches 25.
        Assert.Equal(25, PlayerPrefs.GetInt(Constants.XP_LEVEL));

        Do("click PotionCabinet");
        Assert.Equal("Close", AnimatorOf("HUD/potionCabinet").State);
        Assert.True(KitchenRoom.instance.panelButtons.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
