/*
 * Highlights the chosen brush-size button and passes its size to the painter. The sprite, button
 * and size arrays are matched by index, so entry i in each must describe the same button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class BrushSizePanel : MonoBehaviour {

	public Painter painter;

	public Sprite[] normalSprites;

	public Sprite[] pressedSprites;

	public Image[] sizeBtns;

	public float[] brushSizes;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	[ContextMenu("Sort images by Name")]
	private void DoSortFrames() {
		Array.Sort(normalSprites, (a, b) => a.name.CompareTo(b.name));
		Array.Sort(pressedSprites, (a, b) => a.name.CompareTo(b.name));
		Debug.Log(this.gameObject.name + ".images have been sorted alphabetically.");
	}

	/// <summary>
	/// num is 1-based: num 2 resets every button to its normal sprite, sends brushSizes[1] to the
	/// painter and shows pressedSprites[1].
	/// </summary>
	public void SizeBtnPressed(int num) {
		for (int i = 0; i < sizeBtns.Length; i++) {
			sizeBtns[i].sprite = normalSprites[i];
		}
		painter.ChangeBrushSize(brushSizes[num - 1]);
		sizeBtns[num - 1].sprite = pressedSprites[num - 1];
	}




}
