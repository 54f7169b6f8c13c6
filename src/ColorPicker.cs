using UnityEngine;

/// <summary>
/// Holds the custom colour of the HSB picker: its hue comes from the hue slider, and every change
/// is sent as OnColorChange to the receivers under this object.
/// </summary>
public class ColorPicker : MonoBehaviour
{
    public HSBColor color = new HSBColor(0f, 1f, 1f, 1f);

    void Start()
    {
        BroadcastMessage("SetColor", color, SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("OnColorChange", color, SendMessageOptions.DontRequireReceiver);
    }

    void SetHue(float hue)
    {
        color.h = Mathf.Clamp01(hue);
        BroadcastMessage("OnColorChange", color, SendMessageOptions.DontRequireReceiver);
    }
}
