/*
 * Shows every file in the persistent data folder as a button, newest write time first, and loads
 * each picture into its button with one coroutine per file. The lists sortedFiles and
 * instancesList share indices, so button i always shows and acts on file i. A tap reopens the file
 * for painting through Persistent. A long press stores the path in selectedPath and opens the
 * context menu, whose view, load, delete and cancel handlers then act on that path. Deleting a
 * file rebuilds the whole list so the two lists stay aligned.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GalleryController : MonoBehaviour
{

    public Transform content;
    public GameObject imagePrefab;
    public GameObject contextMenu;
    public float scaleFactor;

    private string selectedPath;

    private Persistent persistent;

    private GameObject btnInstance;
    private List<System.IO.FileInfo> sortedFiles;
    private List<GameObject> instancesList = new List<GameObject>();

    void Start()
    {
        persistent = GameObject.Find("Persistent").GetComponent<Persistent>();
        PopulateGallery();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackPressed();
        }
    }

    public void BackPressed()
    {
        // The back action closes an open context menu first and only leaves for the main menu when
        // no menu is showing.
        if (contextMenu.activeInHierarchy)
        {
            CancelContextMenu();
        }
        else
        {
            ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
            MyUtils.ChangeScene(Persistent.MAIN_MENU_SCENE_NAME);
        }
    }

    public void ViewFile()
    {
        ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
        // The done-picture scene gets the path from Persistent, which survives the scene change.
        persistent.donePicPath = selectedPath;
        MyUtils.ChangeScene(Persistent.DONE_PIC_SCENE_NAME);
    }

    public void DeleteFile()
    {
        ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
        File.Delete(selectedPath);
        // The earlier listing's loads stop, so they don't index the rebuilt lists.
        StopAllCoroutines();
        // All buttons are destroyed and rebuilt from a fresh file listing, so instancesList and
        // sortedFiles keep matching indices once the file is gone.
        ClearButtons();
        PopulateGallery();
        contextMenu.SetActive(false);
    }

    public void LoadFile()
    {
        ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
        string fileName = selectedPath;
        // Save names end in the image number and a save counter, so for ".../imagebojanka_3_2.png"
        // the parts end with "3" and "2.png", and the second to last part gives image 3.
        string[] fileNameParts = fileName.Split('_');
        string fileNameNum = fileNameParts[fileNameParts.Length - 2];
        int num = int.Parse(fileNameNum);
        persistent.PaintSavedImage(fileName, num);
    }

    public void CancelContextMenu()
    {
        ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
        contextMenu.SetActive(false);
    }

    public string GetSelectedPath()
    {
        return selectedPath;
    }

    private void PopulateGallery()
    {
        // OrderBy sorts oldest first, and Reverse turns that into newest first.
        sortedFiles = (new DirectoryInfo(Application.persistentDataPath).GetFiles().OrderBy(f => f.LastWriteTime)).Reverse().ToList();
        for (int i = 0; i < sortedFiles.Count; i++)
        {
            // A for loop shares one i across all closures, so each handler and coroutine gets its
            // own copy j. Without it every button would see the final i, equal to Count, and index
            // past the end of the list.
            int j = i;
            btnInstance = Instantiate(imagePrefab, content);
            instancesList.Add(btnInstance);
            btnInstance.transform.localScale = Vector3.one;
            // Only buttons whose root has an Image get a picture and handlers.
            if (btnInstance.GetComponent<Image>() != null)
            {
                StartCoroutine(LoadImageFromPath(j));
                btnInstance.GetComponent<Button>().onClick.AddListener(delegate {
                    ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
                    string fileName = sortedFiles[j].FullName;
                    string[] fileNameParts = fileName.Split('_');
                    string fileNameNum = fileNameParts[fileNameParts.Length - 2];
                    int num = int.Parse(fileNameNum);
                    persistent.PaintSavedImage(fileName, num);
                });
                btnInstance.GetComponent<LongPressEventTrigger>().onLongPress.AddListener(delegate {
                    ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
                    selectedPath = sortedFiles[j].FullName;
                    contextMenu.SetActive(true);
                });
            }
        }
    }

    IEnumerator LoadImageFromPath(int imgNum)
    {
        string path = MyUtils.MakePath(sortedFiles[imgNum].FullName);
        WWW www = new WWW(path);
        yield return www;
        if (www.error == null)
        {
            Texture2D text = new Texture2D(720, 1200, Persistent.TEXTURE_FORMAT, false);
            text.filterMode = FilterMode.Point;
            www.LoadImageIntoTexture(text);
            text.Compress(false);
            text.Apply();
            // The sprite covers a region from the bottom-left corner scaled by scaleFactor; for
            // example, 0.5 gives a 360 by 600 region.
            Sprite sprite = Sprite.Create(text, new Rect(0, 0, 720 * scaleFactor, 1200 * scaleFactor), new Vector2(0, 0), 100.0f);
            instancesList[imgNum].transform.GetChild(0).GetComponent<Image>().sprite = sprite;
            text = null;
            www.Dispose();
            www = null;
        }
        else
        {
            www.Dispose();
        }

        // When the coroutine for the last file ends, unused assets are released and a collection
        // is forced.
        if(imgNum == sortedFiles.Count-1)
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

    private void ClearButtons()
    {
        foreach (GameObject obj in instancesList)
        {
            Destroy(obj);
        }
        instancesList.Clear();
    }
}
