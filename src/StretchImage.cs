/*
 * Scales the sprite so it exactly fills the main orthographic camera's view, with x and y scaled
 * separately, which can change its aspect ratio.
 */
using UnityEngine;

public class StretchImage : MonoBehaviour {

	private float width;
	private float height;

	// Use this for initialization
	void Start () {
		width = GetComponent<SpriteRenderer>().bounds.size.x;
		height = GetComponent<SpriteRenderer>().bounds.size.y;

		transform.localScale = new Vector3(1, 1, 1);

		float worldScreenHeight = Camera.main.orthographicSize * 2.0f;
		// Example: an orthographicSize of 5 gives a view 10 units high, and on a 1920×1080 screen
		// the width is 10 / 1080 × 1920 ≈ 17.78 units.
		float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

		var tempScale = transform.localScale;
		tempScale.x = worldScreenWidth / width;
		transform.localScale = tempScale;

		tempScale = transform.localScale;
		tempScale.y = worldScreenHeight / height;
		transform.localScale = tempScale;
	}
}
