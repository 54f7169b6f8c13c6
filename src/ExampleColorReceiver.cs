/*
 * Keeps the colour from OnColorChange and shows it as a hex label beside the camera's centre.
 */
using UnityEngine;

public class ExampleColorReceiver : MonoBehaviour {
	
	Color color;
	
	void OnColorChange (HSBColor color)
	{
		this.color = color.ToColor ();
	}

	void OnGUI() {
		Rect r = Camera.main.pixelRect;
		Rect pos = new Rect (r.center.x + r.height / 6 + 50, r.center.y, 100, 100);
		GUI.Label (pos, "#" + ToHex(color.r) + ToHex (color.g) + ToHex (color.b));
	}
	
	string ToHex (float n)
	{
		// Each channel maps to 0–255: 0.5 gives 127, shown as "7F", and 0.02 gives 5, padded to
		// "05".
		return ((int)(n * 255)).ToString("X").PadLeft (2, '0');
	}
}
