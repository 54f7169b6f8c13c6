using UnityEngine;
using Xunit;

public class ColoringTests : Game
{
    [Fact]
    public void TheBucketFillsOnlyTheConnectedAreaOfTheTappedColour()
    {
        Launch();
        Do("tap Baby", "wait 12", "scene ColoringBookMainMenu", "click ChoosePicture", "click Picture1");
        Assert.Equal(Persistent.PAINT_PIC_SCENE_NAME, Scene);

        // What the texture camera shows: a white page split by a black line at x = 500.
        var page = new Texture2D(720, 1200);
        for (int y = 0; y < 1200; y++)
            for (int x = 0; x < 720; x++)
                page.SetPixel(x, y, x == 500 ? Color.black : Color.white);
        Painter painter = Object.FindObjectOfType<Painter>();
        Graphics.CopyTexture(page, painter.canvasTexture);

        Do("click Fill", "tap CanvasQuad");

        var canvas = (Texture2D)painter.canvasRenderer.material.mainTexture;
        Assert.Equal(Color.red, canvas.GetPixel(100, 600));
        Assert.Equal(Color.red, canvas.GetPixel(499, 0));
        Assert.Equal(Color.black, canvas.GetPixel(500, 600));
        Assert.Equal(Color.white, canvas.GetPixel(501, 600));
        Assert.Equal(Color.white, canvas.GetPixel(719, 1199));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AHuePickedOnTheSliderIsTheColourApplied()
    {
        Launch();
        Do("tap Baby", "wait 12", "scene ColoringBookMainMenu", "click ChoosePicture", "click Picture1");
        Do("drag HueSlider/Handle HueSlider/Hue75", "click ApplyColor");

        Painter painter = Object.FindObjectOfType<Painter>();
        Assert.Equal(new HSBColor(0.75f, 1, 1).ToColor(), painter.selectedColor);
        Assert.Equal(GameObject.Find("HueSlider/Hue75").transform.position.x, GameObject.Find("HueSlider/Handle").transform.position.x, 3);
    }
}
