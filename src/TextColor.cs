/*
 * Colours a percentage label each frame, lerping in HSB from red at 0% to green at 100%; for
 * example "75%" becomes 0.75, mostly green.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextColor : MonoBehaviour {

	Text textObject;
	string _text;
	float value;

	void Start() {
		textObject = GetComponent<Text>();
	}

	void Update() {
		_text = textObject.text;
		_text = _text.Replace("%", string.Empty);
		value = float.Parse(_text);
		value /= 100.0f;
		GetComponent<Text>().color = HSBColor.ToColor(HSBColor.Lerp(HSBColor.FromColor(Color.red), HSBColor.FromColor(Color.green), value));
	}
}
