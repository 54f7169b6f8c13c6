/*
 * Sets up the painting scene and owns the current tool mode. Start loads the outline from
 * Resources and picks the canvas texture by the previous scene. It uses a blank white image after
 * the picture chooser, or a picture file read from disk after the done-picture or gallery scenes.
 * ChangeMode plays a hint sound and raises static enter and exit events so listeners can swap
 * icons or reset state; only then does it store the new mode. The input manager also sets
 * currentMode directly for temporary zooming, and that raises no events.
 */
using UnityEngine;
using System.Collections;

public class ColoringBookGameController : MonoBehaviour
{
    /// <summary>
    /// These values match the ints passed to ChangeMode: 0 Brush, 1 Fill, 2 Zoom, 3 Eyedropper.
    /// </summary>
    public enum Mode { Brush, Fill, Zoom, Eyedropper};
    public delegate void StateChange();
    /// <summary>
    /// Static events: subscribers add handlers in OnEnable and remove them in OnDisable. Fill has
    /// an enter event only.
    /// </summary>
    public static event StateChange EyedropperEnter;
    public static event StateChange EyedropperExit;
    public static event StateChange BrushEnter;
    public static event StateChange BrushExit;
    public static event StateChange FillEnter;
    public Renderer outlineQuadRenderer;
    public Renderer canvasQuadRenderer;
    public Mode currentMode
    {
        get;
        set;
    }
    private Persistent persistent;
    public int selectedImage;



    // Use this for initialization
	void Start () 
	{
        // Frees assets from the previous scene that are no longer referenced, before the new
        // textures load.
        Resources.UnloadUnusedAssets();
        persistent = GameObject.Find("Persistent").GetComponent<Persistent>();
        selectedImage = persistent.selectedImage;
        SetPaintingImage();
       
        // get outline. locally since only 1 outline needs loading
        string outlinePath = Persistent.IMAGEPREFIX + selectedImage + Persistent.OUTLINESUFFIX;
        outlineQuadRenderer.material.mainTexture = Resources.Load(outlinePath, typeof(Texture2D)) as Texture2D;
	}

    /// <summary>
    /// Changes the mode to the int given.
    /// </summary>
    /// <param name="newMode">New mode.</param>
    public void ChangeMode(int newMode)
    {
        // Play audio for changin modes
        ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);

        // Fill bucket
        if (newMode == 1) { FillEnter(); }

        // Eyedropper mode
        if (newMode == 3) { EyedropperEnter(); }
        else if (currentMode == Mode.Eyedropper && newMode != 3) { EyedropperExit(); } 

        // Brush mode
        if (newMode == 0) { BrushEnter(); }
        else if (currentMode == Mode.Brush && newMode != 0) { BrushExit(); }

        // Set new mode
        currentMode = (Mode)newMode;
    }

    /// <summary>
    /// loads an image to the current canvas from texture path
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    IEnumerator LoadImageFromPath(string path)
    {
        // load to WWW for loading texture
        Texture2D tex = new Texture2D(720, 1200, Persistent.TEXTURE_FORMAT, false);
        tex.filterMode = FilterMode.Point;

        // Android Fix adds 'file://' prefix; deal with it!
        WWW www = new WWW(MyUtils.MakePath(path));
        yield return www;

        // A picture that can't be read is reported, and the canvas keeps its texture.
        if (www.error != null)
        {
            Debug.LogError(www.error);
            www.Dispose();
            yield break;
        }

        // assign texture
        www.LoadImageIntoTexture(tex);
        www.Dispose();
        canvasQuadRenderer.material.mainTexture = tex;
    }

    /// <summary>
    /// Finds the last scene name and loads the corresponding picture.
    /// </summary>
    void SetPaintingImage()
    {
        // If the previous scene matches none of the three, the canvas keeps its material's
        // existing texture.
        if (Persistent.lastScene == Persistent.CHOOSE_PIC_SCENE_NAME)
        {
            string whitePath = Persistent.IMAGEPREFIX + selectedImage + Persistent.WHITESUFFIX;
            canvasQuadRenderer.material.mainTexture = Resources.Load(whitePath, typeof(Texture2D)) as Texture2D;
        }

        else if (Persistent.lastScene == Persistent.DONE_PIC_SCENE_NAME)
        {
            // Load last selected pic
            StartCoroutine(LoadImageFromPath(persistent.donePicPath));
        }

        else if (Persistent.lastScene == Persistent.GALLERY_SCENE_NAME)
        {
            // Load last selected gallery pic
            StartCoroutine(LoadImageFromPath(persistent.savedPicPath));
        }
    }

    public void GoToMainMenu()
    {
        ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
        MyUtils.ChangeScene(Persistent.MAIN_MENU_SCENE_NAME);
    }
}
