/*
 * Turns a colour's hue into the drag point's x, and sends a dragged x back to the parent's SetHue
 * handlers.
 */
using UnityEngine;

public class ColorHuePicker : MonoBehaviour {
	public void SetColor (HSBColor color)
	{
		SendMessage ("SetDragPoint", new Vector3(color.h, 0, 0));
	}
	
	public void OnDrag (Vector3 point)
	{
		transform.parent.BroadcastMessage("SetHue", point.x);
	}
}
