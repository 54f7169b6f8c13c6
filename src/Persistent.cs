/*
 * Carries the chosen image number and the picture paths between scenes in one object that survives
 * scene loads. It also holds the shared names: resource prefixes and suffixes, save file parts,
 * scene names and the texture format. Other scripts find it by the object name "Persistent".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Persistent : MonoBehaviour
{
    public int selectedImage;
    public string donePicPath;
    public string savedPicPath;

    public static string lastScene;

    public static string IMAGEPREFIX = "image";
    public static string WHITESUFFIX = "_1";
    public static string OUTLINESUFFIX = "_2";
    public static string THUMBSUFFIX = " copy";
    public static string SAVE_FILE_NAME = "imagebojanka_";
    public static string SAVE_FILE_EXT = ".png";

    public static string MAIN_MENU_SCENE_NAME = "ColoringBookMainMenu";
    public static string CHOOSE_PIC_SCENE_NAME = "ColoringBookChoosePicture";
    public static string PAINT_PIC_SCENE_NAME = "ColoringBookColoring";
    public static string DONE_PIC_SCENE_NAME = "ColoringBookDonePicture";
    public static string GALLERY_SCENE_NAME = "ColoringBookGallery";



    public static TextureFormat TEXTURE_FORMAT = TextureFormat.ARGB32; 

    void Awake()
    {
        // The object is kept only in scenes whose name contains "ColoringBook", which every scene
        // name listed here does.
        if (!SceneManager.GetActiveScene().name.Contains("ColoringBook"))
        {
            Destroy(this.gameObject);
            return;
        }


        // When another object named Persistent already exists, this copy removes itself so that a
        // single instance holds the state.
        if (GameObject.Find("Persistent") != null && GameObject.Find("Persistent") != this.gameObject)
        {
            GameObject.Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this);
    }

    public void SetSelectedImageAndPaint(int i)
    {
        // The painting scene reads selectedImage in its Start, after this load.
        selectedImage = i;
        MyUtils.ChangeScene(PAINT_PIC_SCENE_NAME);
    }

    public void PaintSavedImage(string path, int num)
    {
        // num is the image number parsed from the saved file's name.
        selectedImage = num;
        savedPicPath = path;
        MyUtils.ChangeScene(PAINT_PIC_SCENE_NAME);
    }
}
