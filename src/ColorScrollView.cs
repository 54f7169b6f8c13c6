/*
 * Builds the palette buttons and swaps their icons when the tool changes. Start creates numColors
 * buttons from a prefab under content, giving button i colorValues[i] and spritesBrush[i].
 * BrushEnter and FillEnter then switch every icon to the brush set or the bucket set. All three
 * arrays need at least numColors entries, matched by index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class ColorScrollView : MonoBehaviour {

    public int numColors;
    public GameObject colorBtn;
    public GameObject content;
    List<GameObject> colorBtns = new List<GameObject>();
    public Color[] colorValues;
    public Sprite[] spritesBrush;
    public Sprite[] spritesBucket;


    void OnEnable()
    {
        ColoringBookGameController.BrushEnter += ChangeIconsToBrush;
        ColoringBookGameController.FillEnter += ChangeIconsToBucket;
    }

    void OnDisable()
    {
        ColoringBookGameController.BrushEnter -= ChangeIconsToBrush;
        ColoringBookGameController.FillEnter -= ChangeIconsToBucket;
    }

    // Use this for initialization
    void Start () {

        for (int i = 0; i < numColors; i++)
        {
            GameObject go = Instantiate(colorBtn, content.transform);
            colorBtns.Add(go);
            // Forces unit scale whatever the parent's scale; each icon swap below does the same.
            go.transform.localScale = Vector3.one;
            go.GetComponent<ColorBtn>().image.sprite = spritesBrush[i];
            go.GetComponent<ColorBtn>().color = colorValues[i];
        }
	}

    /// <summary>
    /// Relies on Start having filled colorBtns, whose list index matches the sprite index.
    /// </summary>
    private void ChangeIconsToBrush()
    {
        for (int i = 0; i < numColors; i++)
        {
            colorBtns[i].transform.localScale = Vector3.one;
            colorBtns[i].GetComponent<ColorBtn>().image.sprite = spritesBrush[i];
        }
    }

    private void ChangeIconsToBucket()
    {
        for (int i = 0; i < numColors; i++)
        {
            colorBtns[i].transform.localScale = Vector3.one;
            colorBtns[i].GetComponent<ColorBtn>().image.sprite = spritesBucket[i];
        }
    }

    /// <summary>
    /// Only the brush sprites are sorted, so the colour and bucket arrays must already follow the
    /// same name order.
    /// </summary>
    [ContextMenu("Sort images by Name")]
    private void DoSortFrames()
    {
        Array.Sort(spritesBrush, (a, b) => a.name.CompareTo(b.name));
    }
}
