/*
 * Stores the colour sent by an OnColorChange message at full opacity and passes it to the painter
 * on ApplyColor.
 */
using UnityEngine;

public class ColorReceiver : MonoBehaviour {
	
	public Color color;
	public Painter painter;
	
	void OnColorChange (HSBColor color)
	{
		this.color = color.ToColor ();
        this.color.a = 1f;
	}

    public void ApplyColor()
    {
        painter.ChangeColor(color);
    }
}
