using UnityEngine;

/*
 In Shop InGame, lowering the food-withdrawl panel based on growth factor level of the main character
 */
public class FoodColliderPosition : MonoBehaviour {

	void Start () {
		// Levels below the grown-up threshold get the lower panel position; the threshold level
		// itself counts as grown up.
		if (PlayerPrefs.GetInt (Constants.XP_LEVEL) < Constants.GROWNUP_LEVEL_THRESHOLD) {
			gameObject.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 1.761f, 0); ;

		} else {

			gameObject.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 1.877f, 0);
		}
	}
}
