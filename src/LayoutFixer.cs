/*
 * Adjusts this object's HorizontalLayoutGroup bottom padding to the screen's aspect ratio whenever
 * its RectTransform changes size.
 */
using UnityEngine;
using UnityEngine.UI;

public class LayoutFixer : MonoBehaviour{

    private float width;
    private float height;
    private float aspectRatio;

    void Start()
    {
    }

    void Awake()
    {
        GetResolution();
    }

    void FixResolution()
    {
        GetResolution();

        // Ratio is height over width, so portrait 1080×1920 gives 1.78 and gets padding 5;
        // anything up to 1.5 gets 2.
        if (aspectRatio > 1.5f)
        {
            gameObject.GetComponent<HorizontalLayoutGroup>().padding.bottom = 5;
        }
        else
        {
            gameObject.GetComponent<HorizontalLayoutGroup>().padding.bottom = 2;
        }
    }

    void GetResolution()
    {
        width = Screen.width;
        height = Screen.height;
        aspectRatio = height / width;
    }

    protected void OnRectTransformDimensionsChange()
    {
        FixResolution();
    }
}
