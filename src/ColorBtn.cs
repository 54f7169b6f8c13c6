/*
 * Holds one palette colour and its icon, and on press forwards the colour to the Painter it found
 * by tag at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorBtn : MonoBehaviour {

	public Image image;
	public Color color;

	private Painter painter;

	// Use this for initialization
	void Start () {
		painter = GameObject.FindGameObjectWithTag("Painter").GetComponent<Painter>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ChangeColor() {
		// notification -> painter
		painter.ChangeColor(color);
	}
}
