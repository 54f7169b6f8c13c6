/*
 * Lets the player drag a food image onto the character to feed it. Dragging moves the object to
 * the pointer's world position only while the character is awake and idle or eating and no
 * blocking panel is open. Trigger contacts with objects named "Collider" and "Range" mark the eat
 * range and switch the character's layer state. On release the food is eaten if in range and then
 * snaps back to its local origin; eating reads energyFillAmount from the parent's Food component
 * and passes the parent object to FoodUtils.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodTouchFollower : MonoBehaviour {

	private bool didEat;
	private bool isMouseClicked;
	private bool isInEatRange;
	private int randNo;
	bool canMoveFood = true;

	void OnMouseDrag() {
		if (PlayerPrefs.GetInt (Constants.IS_SLEEPING) != 1 && canMoveFood && !UIButtonHandler.instance.isPotionCabinetOpen) {
			if (Character.instance.anim.GetCurrentAnimatorStateInfo (0).IsName (Constants.IDLE) ||
			    Character.instance.anim.GetCurrentAnimatorStateInfo (0).IsName (Constants.EAT)) {
				if (!UIButtonHandler.instance.isPotionCabinetOpen && 
				    !UIButtonHandler.instance.levelCompletedPanel.activeSelf &&
				    !UIButtonHandler.instance.xpLevelPanel.activeSelf
				    ) {
					Vector3 mousePosition = Input.mousePosition;
					// ScreenToWorldPoint needs a depth, so the near clip plane is used, and z is
					// then restored so the food keeps its own depth.
					mousePosition.z = Camera.main.nearClipPlane;
					Vector3 p = Camera.main.ScreenToWorldPoint (mousePosition);
					p.z = gameObject.transform.position.z;
					gameObject.transform.position = p;
				}
			}
		}
	}

	void OnMouseUp() {
		if(PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
			Character.instance.ChangeLayerState (false);
		if(isInEatRange)
			EatFood();
		if (didEat) {
			didEat = false;
		}
		//Reinit food position after drag and eat
		canMoveFood = true;
		// Snapping to local zero puts the food back on its parent slot whether or not it was
		// eaten.
		transform.localPosition = Vector3.zero;
	}

	private void createNewFood() {
		didEat = false;
		//Enable Food Slider Indicator at littfood btn
		GetComponent<Image> ().enabled = true;
		//Loading atleast 2nd row of food, if character has reached its growth factor
		if (PlayerPrefs.GetInt (Constants.XP_LEVEL) >= Constants.GROWNUP_LEVEL_THRESHOLD) {
			// Integer Range excludes the upper bound, so grown characters get sprites 7 to 62 and
			// younger ones 1 to 6, loaded by number from Resources.
			randNo = UnityEngine.Random.Range (7, 63);
		} else {
			randNo = Random.Range (1, 7);
		}

		gameObject.GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Textures/Foods/" + randNo);
		gameObject.GetComponent<Animator> ().SetTrigger ("ShowFood");

		//disable food sound on panel open
		if (isMouseClicked && PlayerPrefs.GetInt (Constants.SOUND) == 1)
			GetComponent<AudioSource> ().PlayOneShot (AudioManager.instance.foodPopUp);
		// isMouseClicked starts false, so the pop-up sound is skipped on the first call and can
		// play on later ones.
		isMouseClicked = true;

	}

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.name == "Collider" && !didEat) {
			isInEatRange = true;
		}
		if (coll.name == "Range") {
			Character.instance.ChangeLayerState (true);
		}
	}

	void OnTriggerExit2D(Collider2D coll) {
		if (coll.name == "Collider") {
			isInEatRange = false;
		}
		if (coll.name == "Range") {
			Character.instance.ChangeLayerState (false);
		}
	}

	void OnTriggerStay2D (Collider2D coll) {
		if (coll.name == "Range") {
			// Closer food plays the layer-1 eat animation further in: normalized time is 0.05
			// minus distance/20 clamped to 0..0.05, so distance 0.5 gives 0.025 and any distance
			// of 1 or more gives 0.
			Character.instance.anim.Play("Eat", 1, 0.05f - Mathf.Clamp(Vector3.Distance(this.transform.position,coll.transform.position) / 20,0,0.05f));
		}
	}

	void EatFood()
	{
		canMoveFood = false;
		//If Energy Level is still below full charge
		if (PlayerPrefs.GetFloat (Constants.KITCHENROOM_ENERGY) < 100f) {
			didEat = true;
			Character.instance.ChangeLayerState (false);
			UIButtonHandler.instance.AddEnergy(Constants.KITCHENROOM_ENERGY,UIButtonHandler.instance.kitchenRoomButton,gameObject.transform.parent.GetComponent<Food>().energyFillAmount);
			//Random XP gain on eat, rand =3 increases XP randomly btw 1/2
			if (Random.Range (0, 5) == 3) {
				XpLevel.instance.IncreaseXpValue (Random.Range (1, 3));
			}

			UIButtonHandler.instance.AddEnergy (Constants.BATHROOM_ENERGY,UIButtonHandler.instance.bathRoomButton,Random.Range(-3,-6));
			Character.instance.anim.Play (Constants.EAT, 0);
			Character.instance.PlayCharacterSound (AudioManager.instance.eat);
			// FoodUtils receives the parent slot object rather than this dragged child.
			FoodUtils.instance.CharacterAteFood(gameObject.transform.parent.gameObject);
			//Refuse to eat food, if Energy Level is charged
		} else {
			Character.instance.ChangeLayerState (false);
			Character.instance.PlayAnimation (Constants.REFUSES_TO_EAT);
			Character.instance.PlayCharacterSound (AudioManager.instance.refusesToEat);
		}
	}
}
