/*
 * Shows up to three of the player's owned foods on a table as a scrolling carousel, with each
 * food's count stored in PlayerPrefs under its name. Start collects the owned items from the
 * inventory list, and a coroutine slides up to three of them into place. The arrow handlers scroll
 * through that list, wrapping past either end, by sliding one item out and a new one in.
 * CharacterAteFood lowers a count and, once it reaches zero, drops that food from the list and
 * refills its slot. All of these share the slot array, the list index of one shown item, and a
 * flag saying which slot that index belongs to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FoodUtils : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so any reader before that gets null.
    /// </summary>
    public static FoodUtils instance;
    public InventoryFoodList inventoryFoodList;

    [Space]
    public GameObject foodPrefab;
    public GameObject foodsParent;
    /// <summary>
    /// Five points: new items spawn at index 0 or 4 and come to rest at 1 to 3, so slot i of
    /// foodOnPosition rests at index i + 1.
    /// </summary>
    public GameObject[] foodPositions;

    [Space]
    public GameObject buttonFoodShopNoMoreFood;

    /// <summary>
    /// Holds only items whose stored count is above zero, in inventory-list order; all the index
    /// arithmetic below works on this order.
    /// </summary>
    private List<InventoryFood> ownedFood;
    /// <summary>
    /// List index of the item in slot 0 while isLeftPressed is false, or of the item in slot 2
    /// while it is true; each slot further from slot 0 shows the index one lower, wrapping around.
    /// </summary>
    private int currentFoodPointer;
    private bool isLeftPressed;
    private GameObject[] foodOnPosition;

    void Start()
    {

        instance = this;

        ownedFood = new List<InventoryFood>();
        foodOnPosition = new GameObject[3];

        foreach (InventoryFood foodItem in inventoryFoodList.itemList)
        {
            // A food with no stored key reads as 0 and is left out.
            if (PlayerPrefs.GetInt(foodItem.foodName, 0) > 0)
            {
                ownedFood.Add(foodItem);
            }
        }

        if (ownedFood.Count > 0)
        {
            StartCoroutine(PositionFoodOnTable());
        }
        else
        {
            buttonFoodShopNoMoreFood.SetActive(true);
        }
    }

    private IEnumerator PositionFoodOnTable()
    {
        yield return null;

        buttonFoodShopNoMoreFood.SetActive(false);

        int maxPositions;

        // With fewer than three items, the loop leaves slot 0 (and slot 1 too, with one item)
        // null.
        if (ownedFood.Count > 3)
            maxPositions = 3;
        else
            maxPositions = ownedFood.Count;

        for (int poss = 0; poss < maxPositions; poss++) 
        {
            yield return new WaitForSeconds(0.275f);

            // Each item spawns at the point at index 0 and slides over one second to point 3, then
            // 2, then 1.
            GameObject newFoodObject = Instantiate(foodPrefab, foodPositions[0].transform.position, Quaternion.identity, foodsParent.transform);

            newFoodObject.AddComponent<Food>();
            newFoodObject.GetComponent<Food>().initializeFood(ownedFood[currentFoodPointer].foodName, ownedFood[currentFoodPointer].price, ownedFood[currentFoodPointer].energyFillAmount);

            newFoodObject.transform.GetChild(1).GetComponent<Image>().sprite = ownedFood[currentFoodPointer].spriteFood;
            newFoodObject.GetComponentInChildren<Text>().text = PlayerPrefs.GetInt(ownedFood[currentFoodPointer].foodName).ToString();

            currentFoodPointer++;
            iTween.MoveTo(newFoodObject, foodPositions[3-poss].transform.position, 1);

            // With five items: item 0 goes to slot 2, item 1 to slot 1, item 2 to slot 0.
            foodOnPosition[2-poss] = newFoodObject;

        }

        // The loop leaves the pointer one past the last item placed, e.g. 3; stepping back gives
        // 2, the slot 0 item, matching isLeftPressed being false.
        currentFoodPointer--;
    }

    public void OnButtonRightArrow()
    {
        // With three or fewer foods, all of them already fit, so the arrows do nothing.
        if (ownedFood.Count > 3)
        {

            for (int poss = 0; poss < 3; poss++)
            {
                // Every shown item slides one point toward index 0; slot 0 goes to the spawn point
                // and is destroyed after two seconds, once the one-second slide is over.
                iTween.MoveTo(foodOnPosition[poss], foodPositions[poss], 1);
            }

            Destroy(foodOnPosition[0], 2);

            foodOnPosition[0] = foodOnPosition[1];
            foodOnPosition[1] = foodOnPosition[2];

            GameObject newFoodObject = Instantiate(foodPrefab, foodPositions[4].transform.position, Quaternion.identity, foodsParent.transform);
            // Five items, pointer 2 on slot 0: 2 - 3 = -1 wraps to 4, so the slots show 1, 0, 4. A
            // second press while the pointer is on slot 2 gives 3.
            if (isLeftPressed)
            {
                currentFoodPointer--;
            }
            else
            {
                currentFoodPointer -= 3;
            }
            if (currentFoodPointer < 0)
            {
                // A single add is enough, because the pointer drops by at most 3 while the list
                // holds more than 3.
                currentFoodPointer += ownedFood.Count;
            }
                


            newFoodObject.AddComponent<Food>();
            newFoodObject.GetComponent<Food>().initializeFood(ownedFood[currentFoodPointer].foodName, ownedFood[currentFoodPointer].price, ownedFood[currentFoodPointer].energyFillAmount);

            newFoodObject.transform.GetChild(1).GetComponent<Image>().sprite = ownedFood[currentFoodPointer].spriteFood;
            newFoodObject.GetComponentInChildren<Text>().text = PlayerPrefs.GetInt(ownedFood[currentFoodPointer].foodName).ToString();

            iTween.MoveTo(newFoodObject, foodPositions[3].transform.position, 1);

            foodOnPosition[2] = newFoodObject;

            // From here the pointer refers to slot 2.
            isLeftPressed = true;
        }
    }

    public void OnButtonLeftArrow()
    {
        if (ownedFood.Count > 3)
        {
            for (int poss = 2; poss >= 0; poss--)
            {
                // Every item slides one point toward index 4, slot 2 going to the spawn point
                // there.
                iTween.MoveTo(foodOnPosition[poss], foodPositions[poss + 2], 1);
            }

            Destroy(foodOnPosition[2], 2);

            foodOnPosition[2] = foodOnPosition[1];
            foodOnPosition[1] = foodOnPosition[0];

            GameObject newFoodObject = Instantiate(foodPrefab, foodPositions[0].transform.position, Quaternion.identity, foodsParent.transform);
            if (isLeftPressed)
            {
                // With the pointer q on slot 2, slot 0 holds q + 2, so the item entering slot 0 is
                // q + 3, e.g. 3 + 3 = 6, which wraps to 1 in a five-item list.
                currentFoodPointer += 3;
            }
            else
            {
                currentFoodPointer++;
            }
            
            if (currentFoodPointer > (ownedFood.Count - 1))
            {
                currentFoodPointer -= ownedFood.Count;
            }     
                

            newFoodObject.transform.GetChild(1).GetComponent<Image>().sprite = ownedFood[currentFoodPointer].spriteFood;

            newFoodObject.AddComponent<Food>();
            newFoodObject.GetComponent<Food>().initializeFood(ownedFood[currentFoodPointer].foodName, ownedFood[currentFoodPointer].price, ownedFood[currentFoodPointer].energyFillAmount);
            
            newFoodObject.GetComponentInChildren<Text>().text = PlayerPrefs.GetInt(ownedFood[currentFoodPointer].foodName).ToString();

            iTween.MoveTo(newFoodObject, foodPositions[1].transform.position, 1);

            foodOnPosition[0] = newFoodObject;

            // From here the pointer refers to slot 0.
            isLeftPressed = false;
        }
    }

    /// <summary>
    /// Requires a Food component on the object, whose foodName is used as the PlayerPrefs key.
    /// </summary>
    public void CharacterAteFood(GameObject eatenFood)
    {
        PlayerPrefs.SetInt(eatenFood.GetComponent<Food>().foodName, PlayerPrefs.GetInt(eatenFood.GetComponent<Food>().foodName) - 1);

        if (PlayerPrefs.GetInt(eatenFood.GetComponent<Food>().foodName) > 0)
        {

            eatenFood.GetComponentInChildren<Text>().text = PlayerPrefs.GetInt(eatenFood.GetComponent<Food>().foodName).ToString();
        }
        else
        {
            // Tested before the removal, so with exactly four foods three remain and the new item
            // is the one that was not shown.
            if (ownedFood.Count > 3)
            {
                // The slot that was eaten from is judged by world x: above 0.5 counts as slot 2,
                // below -0.5 as slot 0, and anything between as slot 1.
                if (eatenFood.transform.position.x > 0.5f)
                {
                    int ind = ownedFood.FindIndex(obj => obj.foodName == eatenFood.GetComponent<Food>().foodName);
                    // Slot 2 showed index e, so its replacement is e - 1. Removing e only shifts
                    // the indices above it, so e - 1 still names the same food, and -1 wraps after
                    // removal using the smaller count.
                    ind -= 1;

                    ownedFood.Remove(ownedFood.Find(removedFood => removedFood.foodName == eatenFood.GetComponent<Food>().foodName));

                    if (ind < 0)
                        ind += ownedFood.Count;

                    currentFoodPointer = ind;

                    // Every branch refills slot 2, so the pointer now refers to slot 2.
                    isLeftPressed = true;

                    GameObject newFoodObject = Instantiate(foodPrefab, foodPositions[4].transform.position, Quaternion.identity, foodsParent.transform);

                    newFoodObject.AddComponent<Food>();
                    newFoodObject.GetComponent<Food>().initializeFood(ownedFood[currentFoodPointer].foodName, ownedFood[currentFoodPointer].price, ownedFood[currentFoodPointer].energyFillAmount);

                    newFoodObject.transform.GetChild(1).GetComponent<Image>().sprite = ownedFood[currentFoodPointer].spriteFood;
                    newFoodObject.GetComponentInChildren<Text>().text = PlayerPrefs.GetInt(ownedFood[currentFoodPointer].foodName).ToString();

                    iTween.MoveTo(newFoodObject, foodPositions[3].transform.position, 1);

                    foodOnPosition[2] = newFoodObject;

                } else if (eatenFood.transform.position.x < -0.5)
                {
                    // Slots 1 and 2 each slide one point toward slot 0, freeing slot 2 for the new
                    // item.
                    iTween.MoveTo(foodOnPosition[1], foodPositions[1], 1);
                    iTween.MoveTo(foodOnPosition[2], foodPositions[2], 1);

                    foodOnPosition[0] = foodOnPosition[1];
                    foodOnPosition[1] = foodOnPosition[2];

                    int ind = ownedFood.FindIndex(obj => obj.foodName == eatenFood.GetComponent<Food>().foodName);
                    // The eaten item was in slot 0 at index e, so the shifted slots now hold e - 1
                    // and e - 2, and the new item is e - 3.
                    ind -= 3;
                    ownedFood.Remove(ownedFood.Find(removedFood => removedFood.foodName == eatenFood.GetComponent<Food>().foodName));
                    
                    if (ind < 0)
                        ind += ownedFood.Count;

                    currentFoodPointer = ind;

                    isLeftPressed = true;

                    GameObject newFoodObject = Instantiate(foodPrefab, foodPositions[4].transform.position, Quaternion.identity, foodsParent.transform);

                    newFoodObject.AddComponent<Food>();
                    newFoodObject.GetComponent<Food>().initializeFood(ownedFood[currentFoodPointer].foodName, ownedFood[currentFoodPointer].price, ownedFood[currentFoodPointer].energyFillAmount);

                    newFoodObject.transform.GetChild(1).GetComponent<Image>().sprite = ownedFood[currentFoodPointer].spriteFood;
                    newFoodObject.GetComponentInChildren<Text>().text = PlayerPrefs.GetInt(ownedFood[currentFoodPointer].foodName).ToString();

                    iTween.MoveTo(newFoodObject, foodPositions[3].transform.position, 1);

                    foodOnPosition[2] = newFoodObject;

                }
                else{
                    
                    iTween.MoveTo(foodOnPosition[2], foodPositions[2], 1);

                    foodOnPosition[1] = foodOnPosition[2];
                    
                    int ind = ownedFood.FindIndex(obj => obj.foodName == eatenFood.GetComponent<Food>().foodName);
                    // Only slot 2 shifts, into slot 1, so the new slot 2 item is e - 2, one past
                    // the shifted item e - 1.
                    ind -= 2;
                    ownedFood.Remove(ownedFood.Find(removedFood => removedFood.foodName == eatenFood.GetComponent<Food>().foodName));
                    
                    if (ind < 0)
                        ind += ownedFood.Count;

                    currentFoodPointer = ind;

                    isLeftPressed = true;

                    GameObject newFoodObject = Instantiate(foodPrefab, foodPositions[4].transform.position, Quaternion.identity, foodsParent.transform);

                    newFoodObject.AddComponent<Food>();
                    newFoodObject.GetComponent<Food>().initializeFood(ownedFood[currentFoodPointer].foodName, ownedFood[currentFoodPointer].price, ownedFood[currentFoodPointer].energyFillAmount);

                    newFoodObject.transform.GetChild(1).GetComponent<Image>().sprite = ownedFood[currentFoodPointer].spriteFood;
                    newFoodObject.GetComponentInChildren<Text>().text = PlayerPrefs.GetInt(ownedFood[currentFoodPointer].foodName).ToString();

                    iTween.MoveTo(newFoodObject, foodPositions[3].transform.position, 1);

                    foodOnPosition[2] = newFoodObject;
                }
            }
            else
            {
                // With three or fewer foods, nothing is hidden to bring in, so the slot is just
                // left empty.
                ownedFood.Remove(ownedFood.Find(removedFood => removedFood.foodName == eatenFood.GetComponent<Food>().foodName));
            }
            // Runs in every zero-count branch, after the refill has used the eaten item's name.
            Destroy(eatenFood);
        }

        // Checked after every meal, so the shop button appears once the last owned food is used
        // up.
        if (ownedFood.Count == 0)
        {
            buttonFoodShopNoMoreFood.SetActive(true);
        }
    }
}
