using UnityEngine;
using System.Collections;

public class DonePictureController : MonoBehaviour
{
    private Persistent persistent;
    public GameObject doneQuad;
    private Texture2D tex;



    // Use this for initialization
	void Start () 
    {
        persistent = GameObject.Find("Persistent").GetComponent<Persistent>();
        StartCoroutine(LoadImageFromPath());
    }

    void Update()
    {
        // android phone back button
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
            GoBack();
        }
    }
	
    /// <summary>
    /// go to the main menu screen
    /// </summary>
    public void MainMenu()
    {
        ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
        MyUtils.ChangeScene(Persistent.MAIN_MENU_SCENE_NAME);
    }

    /// <summary>
    /// go to the gallery scene
    /// </summary>
    public void Gallery()
    {
        ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
        MyUtils.ChangeScene(Persistent.GALLERY_SCENE_NAME);
    }

    /// <summary>
    /// go to the last scene
    /// </summary>
    public void GoBack()
    {
        ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
        MyUtils.ChangeScene(Persistent.lastScene);
    }
        
    /// <summary>
    /// loads the created picture
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadImageFromPath()
    {
        // load to WWW for loading texture
        tex = new Texture2D(720, 1200, Persistent.TEXTURE_FORMAT, false);
        tex.filterMode = FilterMode.Point;

        WWW www = new WWW("file://" + persistent.donePicPath);
        yield return www;

        // assign texture
        www.LoadImageIntoTexture(tex);
        doneQuad.GetComponent<Renderer>().material.mainTexture = tex;
    }
}
