/*
 * Exercises the coloring-book scenes reached from the living room: the menu, the painting tools on
 * a 720 by 1200 canvas, undo and clear, zoom and pan, the hue slider, and saving to the gallery.
 * Assertions read pixels straight from the Painter's canvas texture, sampling under a scene object
 * with PixelAt, so each tool is judged by what it writes. One test registers a generated outline
 * page with Resources before opening it, to pin down where a flood fill stops.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ColoringTests : Game
{
    /// <summary>
    /// The lookup runs on each access, so it finds the Painter of whatever scene is current after a
    /// scene change.
    /// </summary>
    static Painter Painter => Object.FindObjectOfType<Painter>();
    static Texture2D Canvas => (Texture2D)Painter.canvasRenderer.material.mainTexture;

    // The canvas pixel under an object: the canvas is 720 by 1200 pixels from the origin.
    static Color PixelAt(string name)
    {
        // The int casts truncate, so an object at (360.7, 600.2) samples pixel (360, 600).
        Vector3 p = GameObject.Find(name).transform.position;
        return Canvas.GetPixel((int)p.x, (int)p.y);
    }

    void OpenPicture(int picture)
    {
        LaunchIntoLivingRoom();
        // Opens the picture through the book's main menu and fails fast if the paint scene did not
        // load.
        Do("scene ColoringBookMainMenu", "click ChoosePicture", "click Picture" + picture);
        Assert.Equal(Persistent.PAINT_PIC_SCENE_NAME, Scene);
    }

    [Fact]
    public void TheMenuOpensItsScenesForLivingRoomEnergyTogglesTheSoundAndExits()
    {
        LaunchIntoLivingRoom();
        Do("click Object05/Easel(Clone)", "wait 1");
        Assert.Equal(Persistent.MAIN_MENU_SCENE_NAME, Scene);
        Do("click ChoosePicture");
        Assert.Equal(Persistent.CHOOSE_PIC_SCENE_NAME, Scene);
        // Living-room energy reads 65 after choosing a picture and 80 after the gallery.
        Assert.Equal(65f, PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY));
        Do("click Back", "click Gallery");
        Assert.Equal(Persistent.GALLERY_SCENE_NAME, Scene);
        Assert.Equal(80f, PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY));
        Do("click Back", "click CreateOwn");
        Assert.Equal(Persistent.PAINT_PIC_SCENE_NAME, Scene);
        Assert.Equal(Color.white, Canvas.GetPixel(360, 600));

        Do("click Back");
        MainMenuController menu = Object.FindObjectOfType<MainMenuController>();
        Sprite musicOn = menu.musicBtn.sprite;
        Do("click ToggleMusic", "click ToggleSfx");
        // Muting writes -80 to each saved volume; the sfx setting is kept across leaving the book
        // and is turned back to 0 later.
        Assert.Equal(-80f, PlayerPrefs.GetFloat("backgroundVol"));
        Assert.Equal(-80f, PlayerPrefs.GetFloat("sfxVol"));
        Assert.NotEqual(musicOn, menu.musicBtn.sprite);
        Do("click ToggleMusic");
        Assert.Equal(musicOn, menu.musicBtn.sprite);

        Do("click Exit", "wait 1");
        Assert.Equal(Constants.LIVINGROOM, Scene);
        // Back in the book, the muted effects can be turned on again.
        Do("click Object05/Easel(Clone)", "wait 1", "click ToggleSfx");
        Assert.Equal(0f, PlayerPrefs.GetFloat("sfxVol"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheToolsPaintFillEraseAndPickColoursOnTheCanvas()
    {
        OpenPicture(1);
        // A default brush stroke paints red under the object and leaves (100, 100) white, so the
        // later fill there can be told apart.
        Do("drag CanvasQuad Brush", "wait 0.1");
        Assert.Equal(Color.red, PixelAt("CanvasQuad"));
        Assert.Equal(Color.white, Canvas.GetPixel(100, 100));

        // The painter sits at the canvas's corner.
        Painter.ChangeColor(Color.blue);
        // The fill at the painter's corner turns the white area blue while the red stroke keeps
        // its colour.
        Do("click Fill", "tap Painter");
        Assert.Equal(Color.red, PixelAt("CanvasQuad"));
        Assert.Equal(Color.blue, Canvas.GetPixel(100, 100));

        Do("click Brush", "click White", "drag CanvasQuad Brush");
        Assert.Equal(Color.white, PixelAt("CanvasQuad"));

        Do("click Eyedropper");
        Assert.True(Painter.eyeDropperImage.gameObject.activeSelf);
        // Setting a pixel directly between the two taps shows the eyedropper samples the current
        // canvas each time; choosing the brush hides it.
        Do("tap CanvasQuad");
        Assert.Equal(Color.white, Painter.selectedColor);
        Canvas.SetPixel(360, 600, Color.green);
        Do("tap CanvasQuad");
        Assert.Equal(Color.green, Painter.selectedColor);
        Assert.Equal(Color.green, Painter.eyeDropperImage.color);
        Do("click Brush");
        Assert.False(Painter.eyeDropperImage.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheBrushSizeAndThePaletteChangeTheStroke()
    {
        OpenPicture(2);
        // Size 3 reaches 20 pixels right of the stroke centre while size 1 does not, after Clear
        // resets the canvas.
        Do("click Size3", "drag CanvasQuad Brush");
        Assert.Equal(Color.red, Canvas.GetPixel(360 + 20, 600));
        Do("click Clear", "click Size1", "drag CanvasQuad Brush");
        Assert.Equal(Color.white, Canvas.GetPixel(360 + 20, 600));
        Assert.Equal(Color.red, Canvas.GetPixel(360, 600));

        // That palette button paints yellow.
        Do("click ColorBtn(Clone)#3", "drag CanvasQuad Brush");
        Assert.Equal(Color.yellow, Canvas.GetPixel(360, 600));
    }

    [Fact]
    public void AFillStopsAtTheOutlineOfThePicture()
    {
        // A picture whose outline is a black line down the page at x = 500.
        Resources.AddAsset("image3_1", path =>
        {
            var page = new Texture2D(720, 1200);
            for (int y = 0; y < 1200; y++)
                for (int x = 0; x < 720; x++)
                    page.SetPixel(x, y, x == 500 ? Color.black : Color.white);
            return page;
        });
        OpenPicture(3);
        // A fill tapped left of the line reaches the left edge from top to bottom, for example
        // (499, 0). It stops at the black column x = 500 and leaves the right side white.
        Do("click Fill", "tap CanvasQuad");
        Assert.Equal(Color.red, Canvas.GetPixel(100, 600));
        Assert.Equal(Color.red, Canvas.GetPixel(499, 0));
        Assert.Equal(Color.black, Canvas.GetPixel(500, 600));
        Assert.Equal(Color.white, Canvas.GetPixel(501, 600));
        Assert.Equal(Color.white, Canvas.GetPixel(719, 1199));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UndoStepsBackUntilNoStepIsLeftAndClearReturnsTheBlankPicture()
    {
        OpenPicture(1);
        // Fill red, fill blue and clear make three steps. One undo restores blue with 2 left, two
        // more return the white start, and a fourth changes nothing.
        Do("click Fill", "tap CanvasQuad");
        Painter.ChangeColor(Color.blue);
        Do("tap CanvasQuad");
        Assert.Equal(Color.blue, PixelAt("CanvasQuad"));
        Do("click Clear");
        Assert.Equal(Color.white, PixelAt("CanvasQuad"));
        Do("click Undo");
        Assert.Equal(Color.blue, PixelAt("CanvasQuad"));
        Assert.Contains("Text UndoText/Text: 2 undo steps left", Program.Show());
        Do("click Undo", "click Undo");
        Assert.Equal(Color.white, PixelAt("CanvasQuad"));
        Assert.Contains("Text UndoText/Text: no more undo steps left", Program.Show());
        Do("click Undo");
        Assert.Equal(Color.white, PixelAt("CanvasQuad"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TwoFingersZoomOneFingerPansInZoomModeAndADoubleTapResetsTheView()
    {
        OpenPicture(1);
        Camera cam = Camera.main;
        // A pinch shrinks the orthographic size below its default of 640 and a one-finger drag
        // pans the camera. A double tap restores size 640 and position (360, 600, -10).
        Do("click Zoom", "pinch CanvasQuad 3");
        Assert.True(cam.orthographicSize < 640);
        Do("drag CanvasQuad Brush");
        Assert.True(cam.transform.position.y < 600);
        Do("tap CanvasQuad", "tap CanvasQuad");
        Assert.Equal(640, cam.orthographicSize);
        Assert.Equal(new Vector3(360, 600, -10), cam.transform.position);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AHuePickedOnTheSliderIsTheColourApplied()
    {
        OpenPicture(1);
        // Dragging the handle onto the 0.75 mark and applying selects hue 0.75 at full saturation
        // and brightness, and the handle ends exactly on the mark.
        Do("drag HueSlider/Handle HueSlider/Hue75", "click ApplyColor");
        Assert.Equal(new HSBColor(0.75f, 1, 1).ToColor(), Painter.selectedColor);
        Assert.Equal(GameObject.Find("HueSlider/Hue75").transform.position.x, GameObject.Find("HueSlider/Handle").transform.position.x, 3);
        Do("click Brush", "drag CanvasQuad Brush");
        Assert.Equal(new HSBColor(0.75f, 1, 1).ToColor(), PixelAt("CanvasQuad"));
    }

    [Fact]
    public void SaveWritesThePictureShowsItAndTheGalleryPaintsViewsAndDeletesIt()
    {
        OpenPicture(4);
        // Saved files carry the picture number and a running index: picture 4 first writes the 4_1
        // file and then the 4_2 file.
        Do("drag CanvasQuad Brush", "click Save", "wait 0.5");
        string saved = Path.Combine(Application.persistentDataPath, "imagebojanka_4_1.png");
        Assert.True(File.Exists(saved));
        Assert.Equal(Persistent.DONE_PIC_SCENE_NAME, Scene);
        var shown = (Texture2D)GameObject.Find("DoneQuad").GetComponent<Renderer>().material.mainTexture;
        Assert.Equal(Color.red, shown.GetPixel(360, 600));

        Do("click Back", "wait 0.5");
        Assert.Equal(Persistent.PAINT_PIC_SCENE_NAME, Scene);
        Assert.Equal(Color.red, PixelAt("CanvasQuad"));
        Do("click Save", "wait 0.5");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "imagebojanka_4_2.png")));
        Do("click Gallery", "wait 0.5");
        Assert.Equal(Persistent.GALLERY_SCENE_NAME, Scene);
        // The gallery holds one entry per saved file.
        Assert.Equal(2, Object.FindObjectsOfType<LongPressEventTrigger>().Length);

        // A hold opens the context menu without leaving the gallery, and Cancel closes it.
        Do("hold Picture(Clone) 1.2");
        Assert.Equal(Persistent.GALLERY_SCENE_NAME, Scene);
        Do("click Cancel");
        Assert.False(GameObject.Find("Gallery").GetComponent<GalleryController>().contextMenu.activeSelf);
        // Deleting the entry suffixed #1 removes the 4_2 file and keeps the first save.
        Do("hold Picture(Clone)#1 1.2", "click Delete", "wait 0.5");
        Assert.Single(Object.FindObjectsOfType<LongPressEventTrigger>());
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "imagebojanka_4_2.png")));
        Assert.True(File.Exists(saved));
        // View opens the saved picture in the done scene; Load and a plain click each reopen it
        // for painting with its red stroke intact.
        Do("hold Picture(Clone) 1.2", "click View", "wait 0.5");
        Assert.Equal(Persistent.DONE_PIC_SCENE_NAME, Scene);
        Do("click Gallery", "wait 0.5", "hold Picture(Clone) 1.2", "click Load", "wait 0.5");
        Assert.Equal(Persistent.PAINT_PIC_SCENE_NAME, Scene);
        Assert.Equal(Color.red, PixelAt("CanvasQuad"));
        Do("click Back", "click Gallery", "wait 0.5", "click Picture(Clone)", "wait 0.5");
        Assert.Equal(Persistent.PAINT_PIC_SCENE_NAME, Scene);
        Do("click Back", "click Gallery", "wait 0.5", "click Back");
        Assert.Equal(Persistent.MAIN_MENU_SCENE_NAME, Scene);
        Assert.Empty(Engine.Exceptions);
    }
}
