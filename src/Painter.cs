/*
 * Lets the player paint on a canvas mesh with stamped brush sprites, flood fill, an eyedropper and
 * an eraser, and saves the result as a PNG. Brush stamps are sprites taken from an
 * ObjectPoolScript and placed on the canvas. On release, or when the pool runs out, MergeTexture
 * renders them through the texture camera into canvasTexture. It then copies that into tex, which
 * becomes the canvas material's texture, and the sprites are switched off. Each merge, fill and
 * clear first pushes a copy of the current canvas onto undoList, which keeps at most maxUndoSteps
 * copies. Input and tool events arrive through static events hooked in OnEnable.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Painter : MonoBehaviour
{
    private bool isEraser;
    private int texWidth;
    private int texHeight;
    private float brushSize;
    private Vector3 mousePos;
    private RaycastHit hit;
    private ObjectPoolScript brushPool;
    private GameObject brushInstance;
    private Vector3 prevBrushPos;
    private Texture2D tex;
    private int selectedImage;
    public Texture2D startTexture;
    public Camera mainCamera;
    public GameObject textureCamera;
    public Color startColor;
    public Color selectedColor;
    public Image eyeDropperImage;
    public GameObject undoText;
    [Range(0.1f, 1.2f)]
    public float startBrushSize = 0.4f;
    /// <summary>
    /// The oldest snapshot is at the front and the newest at the end, and Undo takes from the end.
    /// </summary>
    LinkedList<Texture2D> undoList = new LinkedList<Texture2D>();
    public Renderer canvasRenderer;
    public RenderTexture canvasTexture;
    public float brushOffset;
    public float smoothDist;
    public float smoothScale;
    public float minDrawDist;
    public int maxUndoSteps;
    /// <summary>
    /// Holds the colour to restore after ChangeColorToWhite; white means nothing is stored.
    /// </summary>
    public Color tempColor = Color.white;

    void OnEnable()
    {
        // These are unhooked in OnDisable, so the static events never call a disabled painter.
        ColoringBookInputManager.OnClickedFill += RunFloodFill;
        ColoringBookInputManager.OnPressedBrush += RunBrushPressed;
        ColoringBookInputManager.OnClickUpBrush += RunMergeAndCleanBrushes;
        ColoringBookInputManager.OnEyedropper += Eyedropper;

        ColoringBookGameController.BrushEnter += HandleBrushEnter;
        ColoringBookGameController.BrushExit += RunMergeAndCleanBrushes;
        ColoringBookGameController.FillEnter += HandleFillEnter;
        ColoringBookGameController.EyedropperEnter += HandleEyedropperEnter;
        ColoringBookGameController.EyedropperExit += HandleEyedropperExit;
    }

    void OnDisable()
    {
        ColoringBookInputManager.OnClickedFill -= RunFloodFill;
        ColoringBookInputManager.OnPressedBrush -= RunBrushPressed;
        ColoringBookInputManager.OnClickUpBrush -= RunMergeAndCleanBrushes;
        ColoringBookInputManager.OnEyedropper -= Eyedropper; 

        ColoringBookGameController.BrushEnter -= HandleBrushEnter;
        ColoringBookGameController.BrushExit -= RunMergeAndCleanBrushes; 
        ColoringBookGameController.FillEnter -= HandleFillEnter;
        ColoringBookGameController.EyedropperEnter -= HandleEyedropperEnter;
        ColoringBookGameController.EyedropperExit -= HandleEyedropperExit;
    }

    void Start()
    {
        selectedImage = GameObject.Find("Persistent").GetComponent<Persistent>().selectedImage;
        // For example, selectedImage 3 loads the resource "image3_1".
        string str = Persistent.IMAGEPREFIX + selectedImage + Persistent.WHITESUFFIX;
        startTexture = Resources.Load<Texture2D>(str);
        canvasRenderer.material.mainTexture = startTexture;
        canvasTexture.filterMode = FilterMode.Point;
        texWidth = startTexture.width;
        texHeight = startTexture.height;
        tex = new Texture2D(texWidth, texHeight, Persistent.TEXTURE_FORMAT, false);
        tex.filterMode = FilterMode.Point;
        tex.Apply();
        brushSize = startBrushSize;
        brushPool = GetComponent<ObjectPoolScript>();
        ChangeBrushSize(startBrushSize);
        selectedColor = startColor;
        // Copies made before this point take the start colour, so the first stroke matches
        // selectedColor.
        for (int i = 0; i < brushPool.pooledObjects.Count; i++)
        {
            brushPool.pooledObjects[i].GetComponent<SpriteRenderer>().color = startColor;
        }
        // The first merge adds no undo step and fills tex with the rendered canvas before any
        // painting.
        MergeTexture(false);
    }

    public void HandleBrushEnter()
    {
        // A stored colour is restored when the player returns to the brush, and the store is then
        // emptied by setting it to white.
        if(tempColor != Color.white)
        {
            ChangeColor(tempColor);
        }
        tempColor = Color.white;
    }

    public void HandleFillEnter()
    {
        if (tempColor != Color.white)
        {
            ChangeColor(tempColor);
        }
        tempColor = Color.white;
    }

    // The eyedropper's image shows the picked colour while the eyedropper is the tool.
    public void HandleEyedropperEnter()
    {
        eyeDropperImage.gameObject.SetActive(true);
    }

    public void HandleEyedropperExit()
    {
        eyeDropperImage.gameObject.SetActive(false);
    }

    public void ChangeColor(Color color)
    {
        ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
        // Clear comes from the eyedropper; the click still plays, but the current colour stays.
        if(color == Color.clear)//ako je to greškom null iz eyedroppera
        {
            return;
        }
        // FloodFill refuses an exact black fill and treats black template pixels as outline, so
        // black is swapped for a near-black that can still fill.
        if (color == Color.black)//zbog false negative susjednih piksela graničnih linija
        {
            color = new Color(0.01f, 0.01f, 0.01f);
        }
        // White acts as the eraser, which makes PaintWithBrush play the eraser sound instead of
        // the pencil.
        isEraser = color == Color.white;
        selectedColor = color;
        for (int i = 0; i < brushPool.pooledObjects.Count; i++)
        {
            brushPool.pooledObjects[i].GetComponent<SpriteRenderer>().color = color;
        }
    }

    public void ChangeColorToWhite()
    {
        // The current colour is kept so that HandleBrushEnter or HandleFillEnter can bring it
        // back.
        tempColor = selectedColor;
        selectedColor = Color.white;
        isEraser = true;
        for (int i = 0; i < brushPool.pooledObjects.Count; i++)
        {
            brushPool.pooledObjects[i].GetComponent<SpriteRenderer>().color = Color.white;
        }
    }

    public void ChangeBrushSize(float size)
    {
        brushSize = size;
        for (int i = 0; i < brushPool.pooledObjects.Count; i++)
        {
            // Inactive copies are scaled too, so later stamps use the new size.
            brushPool.pooledObjects[i].transform.localScale = Vector3.one * size;
        }
    }

    //nakon puštanja brush-a, spremi brusheve u jednu teksturu i obriši ih
    public void RunMergeAndCleanBrushes()
    {
        ColoringBookAudioManager.instance.StopSound(ColoringBookAudioManager.instance.pencil);
        ColoringBookAudioManager.instance.StopSound(ColoringBookAudioManager.instance.eraser);
        // Zero marks "no previous stamp", so the next stroke does not interpolate from where this
        // one ended.
        prevBrushPos = Vector3.zero;
        // GetPooledObject hands out the first inactive entry, so entry 0 is always the first stamp
        // of a stroke.
        if (brushPool.pooledObjects[0].activeInHierarchy)//optimizacija tako da se samo kad je stvarno nešto lijepilo spaja tekstura u hijerarhiji
        {
            MergeTexture(true);
            brushPool.DeactivateAll();
        }
    }

    public void RunFloodFill()
    {
        hit = MyUtils.MouseToWorldHit();
        if (hit.collider != null && hit.collider.name == canvasRenderer.gameObject.name)
        {
            ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.bucket);
            // Texture coordinates run from 0 to 1. On a 720 by 1200 canvas, (0.5, 0.25) becomes
            // pixel (360, 300).
            FloodFill((int)(hit.textureCoord.x * canvasTexture.width), (int)(hit.textureCoord.y * canvasTexture.height), selectedColor);
        }
    }

    public void RunBrushPressed()
    {
        PaintWithBrush();
    }

    //preko GPU mergea
    private bool PaintWithBrush()
    {
        mousePos = Input.mousePosition;
        Vector3 pos = new Vector3(mousePos.x, mousePos.y, 0f);
        Ray ray = mainCamera.ScreenPointToRay(pos);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            Debug.DrawRay(ray.origin, ray.direction, Color.green, 0.1f);
            MeshCollider meshCollider = hit.collider as MeshCollider;

            if (meshCollider == null || meshCollider.sharedMesh == null)
            { return false; }

            if (!isEraser && !ColoringBookAudioManager.instance.pencil.isPlaying)
            {
                ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.pencil);
            }
            else if(isEraser && !ColoringBookAudioManager.instance.eraser.isPlaying)
            {
                ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.eraser);
            }

            //prvo čekiraj euklidsku udaljenost da li je prevelika, ako je prevelika, popuni međuprostor susjednim
            Vector3 currBrushPos = new Vector3((int)hit.point.x, (int)hit.point.y, hit.point.z - brushOffset);

            brushInstance = brushPool.GetPooledObject();
            if (brushInstance != null)
            {
                // A stamp is placed only after the pointer moves more than minDrawDist times
                // brushSize from the last stamp. With values 0.5 and 0.4 that is 0.2, so a pointer
                // held still adds nothing.
                if ((currBrushPos - prevBrushPos).magnitude > minDrawDist * brushSize)
                {
                    brushInstance.transform.position = new Vector3((int)hit.point.x, (int)hit.point.y, hit.point.z - brushOffset);
                    brushInstance.SetActive(true);
                    float dist = (currBrushPos - prevBrushPos).magnitude;

                    int numOfDots = (int)(dist / smoothDist);
                    // For example, a distance of 10 with smoothDist 1 gives 10 dots. With
                    // brushSize 0.5 and smoothScale 4 that becomes 10 / 2 = 5 extra stamps, placed
                    // at 1/6 through 5/6 of the way from the previous point. Larger brushes get
                    // fewer fill-in stamps.
                    int biggerThanDistLerp = (int)(numOfDots / (brushSize * smoothScale));//umanjujem mu frekvenciju

                    for (int i = 1; i <= biggerThanDistLerp; i++)
                    {
                        brushInstance = brushPool.GetPooledObject();
                        // At the start of a stroke prevBrushPos is zero, so the first stamp is not
                        // joined to the origin.
                        if (prevBrushPos != Vector3.zero && brushInstance != null)
                        {
                            brushInstance.transform.position = Vector3.Lerp(prevBrushPos, new Vector3((int)hit.point.x, (int)hit.point.y, hit.point.z - brushOffset), 1.0f / (biggerThanDistLerp + 1) * i);
                            brushInstance.SetActive(true);
                        }
                    }
                    prevBrushPos = new Vector3((int)hit.point.x, (int)hit.point.y, hit.point.z - brushOffset);
                    return true;
                }
            }
            // Null here means the pool had no free copy and could not grow. Merging frees every
            // copy for the following frames.
            if (brushInstance == null)
            {
                //brushInstance was null because all brushes are in use
                MergeTexture(true);
                brushPool.DeactivateAll();
            }
            return true;
        }
        return false;
    }

    //više levels of undo, mergaj sve patchove zajedno u novu teksturu i stavi je umjesto originalne
    private void MergeTexture(bool undoAdd)
    {
        // The texture camera renders first, so canvasTexture holds the latest stamps before it is
        // read.
        textureCamera.GetComponent<Camera>().Render();

        // The snapshot is taken before tex is replaced, so undo restores the canvas as it was
        // before this merge.
        if (undoAdd)
        {
            AddUndoStep();
        }
        Destroy(tex);
        // ReadPixels reads from the active RenderTexture, so canvasTexture is made active for the
        // read and the previous one is restored afterwards.
        RenderTexture prevRT = RenderTexture.active;
        RenderTexture.active = canvasTexture;
        tex = new Texture2D(720, 1200, Persistent.TEXTURE_FORMAT, false);
        tex.filterMode = FilterMode.Point;
        tex.ReadPixels(new Rect(0, 0, 720, 1200), 0, 0);
        tex.Apply();
        RenderTexture.active = null;
        canvasRenderer.material.mainTexture = tex;
        RenderTexture.active = prevRT;
    }

    private void FloodFill(int x, int y, Color color)
    {
        // The template startTexture marks outlines in black. A tap on an outline, or an exact
        // black fill colour, does nothing.
        if (startTexture.GetPixel(x, y).linear != Color.black && color != Color.black)
        {
            textureCamera.GetComponent<Camera>().Render();
            AddUndoStep();
            Destroy(tex);
            RenderTexture prevRT = RenderTexture.active;
            RenderTexture.active = canvasTexture;
            tex = new Texture2D(texWidth, texHeight, Persistent.TEXTURE_FORMAT, false);
            tex.filterMode = FilterMode.Point;
            tex.ReadPixels(new Rect(0, 0, texWidth, texHeight), 0, 0);
            // The fill runs on the CPU copy just read from the render, and Apply then uploads the
            // result.
            tex.FloodFillArea(x, y, color);
            tex.Apply();
            RenderTexture.active = null;
            canvasRenderer.material.mainTexture = tex;
            RenderTexture.active = prevRT;
        }
    }

    public void ClearTexture()
    {
        ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
        AddUndoStep();
        // The undo step comes first so that a clear can be undone; the canvas then shows the blank
        // template again.
        canvasRenderer.material.mainTexture = startTexture;
    }

    public void Eyedropper()
    {
        hit = MyUtils.MouseToWorldHit();
        Texture2D text = (Texture2D)canvasRenderer.material.mainTexture;
        // The colour is read from the tapped texel of the current canvas texture. ChangeColor
        // ignores Color.clear, but the preview image still takes it.
        Color color = text.GetPixel((int)(hit.textureCoord.x * canvasTexture.width), (int)(hit.textureCoord.y * canvasTexture.height));
        ChangeColor(color);
        eyeDropperImage.color = color;
    }

    public void WriteImageToFile()
    {
        ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);
        MergeTexture(false);//čisto da se uhvati zadnji puč brusha
        byte[] bytes = tex.EncodeToPNG();
        int saveNumber = 1;
        string fileName = Persistent.SAVE_FILE_NAME + selectedImage + "_" + saveNumber + Persistent.SAVE_FILE_EXT;
        // The counter starts at 1 and stops at the first unused name. If imagebojanka_3_1.png and
        // imagebojanka_3_2.png exist, the picture is saved as imagebojanka_3_3.png, and the
        // gallery reads the image number back from this name.
        while (File.Exists(Application.persistentDataPath + "/" + fileName))
        {
            saveNumber++;
            fileName = Persistent.SAVE_FILE_NAME + selectedImage + "_" + saveNumber + Persistent.SAVE_FILE_EXT;
        }
        File.WriteAllBytes(Application.persistentDataPath + "/" + fileName, bytes);
        GameObject.Find("Persistent").GetComponent<Persistent>().donePicPath = Application.persistentDataPath + "/" + fileName;
        MyUtils.ChangeScene(Persistent.DONE_PIC_SCENE_NAME);
    }

    private void AddUndoStep()
    {
        Texture2D savedText = new Texture2D(texWidth, texHeight, Persistent.TEXTURE_FORMAT, false);
        savedText.filterMode = FilterMode.Point;
        // Apply comes first: it uploads the new texture's own blank pixels, which would overwrite
        // the copy. Then the current canvas texture is copied on the GPU into it, with the canvas
        // size and format.
        savedText.Apply();
        Graphics.CopyTexture(canvasRenderer.material.mainTexture, savedText);
        // When the list is full the oldest snapshot is dropped. With maxUndoSteps 5 and 5 stored,
        // the first is removed and the new one appended, so the count stays at 5.
        if (undoList.Count < maxUndoSteps)
        {
            undoList.AddLast(savedText);
        }
        else
        {
            undoList.RemoveFirst();
            undoList.AddLast(savedText);
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        Destroy(tex);
    }

    public void Undo()
    {
        ColoringBookAudioManager.instance.PlaySound(ColoringBookAudioManager.instance.hint);

        if (undoList.Count > 0)
        {
            // The newest snapshot is shown and removed, so each undo shrinks the list by one.
            Texture2D texture = undoList.Last.Value;
            undoList.RemoveLast();
            canvasRenderer.material.mainTexture = texture;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        // The message reports how many steps remain after this undo.
        if (undoList.Count > 0)
        {
            undoText.transform.GetChild(0).GetComponent<Text>().text = undoList.Count + " undo steps left";
            undoText.GetComponent<Animator>().SetTrigger("startPlayin");
        }
        else
        {
            undoText.transform.GetChild(0).GetComponent<Text>().text = "no more undo steps left";
            undoText.GetComponent<Animator>().SetTrigger("startPlayin");
        }
    }
}
