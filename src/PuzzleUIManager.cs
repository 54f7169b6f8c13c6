/*
 * Runs the puzzle picker and in-game screens. Start calls SetOriginalPosition on every piece,
 * hides every puzzle, shuffles pieces and updates the picker buttons from PlayerPrefs unlock and
 * solved flags. Picking an image shows only that puzzle, swaps panels, has puzzleGameManager build
 * a grid sized by index and reshuffles; going back calls ResetPosition on every piece. Closing
 * starts an async living-room load whose progress OnGUI draws.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PuzzleUIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is null to anything that reads it before this object's Start has
    /// run.
    /// </summary>
    public static PuzzleUIManager instance;
    //==================================================================
    public GameObject LoadingRaycaster;
    //==================================================================
    public GameObject panelPickImage;
    public GameObject panelInGameUI;
    //==================================================================
    public GameObject[] Puzzle;
    //==================================================================
    public PuzzleGameManager puzzleGameManager;
    //===================================================================
    public Image[] imagePuzzles;
    public Sprite[] spriteColorPuzzle;
    //===================================================================
    AsyncOperation async;
    /// <summary>
    /// Rebuilt on each ScramblePosition call and emptied once per puzzle as its pieces draw from
    /// it.
    /// </summary>
    List<Vector3> positions;
    //===========================================================================================
    void Start()
    {
        instance = this;
        foreach (GameObject g in Puzzle)
        {
            PuzzlePiece[] pieces = g.GetComponentsInChildren<PuzzlePiece>();
            foreach (PuzzlePiece pi in pieces)
            {
                pi.SetOriginalPosition();
            }
            g.SetActive(false);
        }
        ScramblePosition();
        UnlockPuzzles();
    }
    //============================================================================================
    public void UnlockPuzzles()
    {
        // Puzzle 0 is unlocked on every call; keys are the prefix followed by the index, e.g.
        // PUZZLE_UNLOCKED + "3" for image 3.
        PlayerPrefs.SetInt(Constants.PUZZLE_UNLOCKED + "" + 0, 1);

        for (int i = 0; i < imagePuzzles.Length; i++)
        {
            if (PlayerPrefs.GetInt(Constants.PUZZLE_UNLOCKED + "" + i, 0) == 1)
            {
                // Each image sits under its Button; child 0 of the image is shown only while
                // locked, child 1 only once solved.
                imagePuzzles[i].transform.parent.GetComponent<Button>().interactable = true;
                imagePuzzles[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                imagePuzzles[i].transform.parent.GetComponent<Button>().interactable = false;
                imagePuzzles[i].transform.GetChild(0).gameObject.SetActive(true);
            }
            if (PlayerPrefs.GetInt(Constants.PUZZLE_SOLVED + "" + i, 0) == 1)
            {
                imagePuzzles[i].transform.GetChild(1).gameObject.SetActive(true);
                // Solved puzzles swap to the colour sprite at the same index, so spriteColorPuzzle
                // needs at least as many entries as imagePuzzles.
                imagePuzzles[i].sprite = spriteColorPuzzle[i];
            }
            else
            {
                imagePuzzles[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }
    //============================================================================================
    public void OnButton_PickImage(int numberOfImage)
    {
        foreach (GameObject g in Puzzle)
        {
            g.SetActive(false);
        }
        Puzzle[numberOfImage].SetActive(true);

        panelPickImage.SetActive(false);
        panelInGameUI.SetActive(true);

        int rows = 1;
        int columns = 1;
        // Sizes run from 2x2 for images 0 and 1 up to 6x6 for 14 and 15, each pair sharing one
        // size; any other index keeps a 1x1 grid.
        switch (numberOfImage)
        {
            case 0:
                rows = 2;
                columns = 2;
                break;
            case 1:
                rows = 2;
                columns = 2;
                break;
            case 2:
                rows = 2;
                columns = 3;
                break;
            case 3:
                rows = 2;
                columns = 3;
                break;
            case 4:
                rows = 2;
                columns = 4;
                break;
            case 5:
                rows = 2;
                columns = 4;
                break;
            case 6:
                rows = 4;
                columns = 4;
                break;
            case 7:
                rows = 4;
                columns = 4;
                break;
            case 8:
                rows = 4;
                columns = 5;
                break;
            case 9:
                rows = 4;
                columns = 5;
                break;
            case 10:
                rows = 5;
                columns = 5;
                break;
            case 11:
                rows = 5;
                columns = 5;
                break;
            case 12:
                rows = 5;
                columns = 6;
                break;
            case 13:
                rows = 5;
                columns = 6;
                break;
            case 14:
                rows = 6;
                columns = 6;
                break;
            case 15:
                rows = 6;
                columns = 6;
                break;
            default:
                break;
        }
        puzzleGameManager.GenerateColliders(rows, columns, numberOfImage);
        // Reshuffles every puzzle, including the hidden ones, not only the one just picked.
        ScramblePosition();
    }
    //===========================================================================================
    public void OnButton_ClosePuzzle()
    {
        // Setting async is what makes OnGUI show the loading canvas.
        async = SceneManager.LoadSceneAsync(Constants.LIVINGROOM);
        Loading();
    }

    //===========================================================================================
    IEnumerator Loading()
    {
        yield return async;
    }
    //===========================================================================================
    private void OnGUI()
    {
        // OnGUI runs on every GUI event, so the bar and percentage track async.progress from 0 to
        // 1; e.g. 0.456 shows "46%" since N0 rounds.
        if (async != null)
        {
            LoadingRaycaster.GetComponent<Canvas>().enabled = true;
            // Expects the fill Image at child 0 of child 0 of the loading object.
            LoadingRaycaster.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = async.progress;
            LoadingRaycaster.GetComponentInChildren<Text>().text = string.Format("{0:N0}%", async.progress * 100);
        }
    }
    //===========================================================================================
    public void OnButton_BackFromGame()
    {
        foreach (GameObject g in Puzzle)
        {
            PuzzlePiece[] pieces = g.GetComponentsInChildren<PuzzlePiece>();
            foreach (PuzzlePiece pi in pieces)
            {
                // Resets pieces of every puzzle, then hides them all before the picker returns.
                pi.ResetPosition();
            }
            g.SetActive(false);
        }
        panelInGameUI.SetActive(false);
        panelPickImage.SetActive(true);
    }
    //======================================================================================
    void ScramblePosition()
    {
        positions = new List<Vector3>();
        foreach (GameObject g in Puzzle)
        {
            PuzzlePiece[] pieces = g.GetComponentsInChildren<PuzzlePiece>();
            foreach (PuzzlePiece pi in pieces)
            {
                positions.Add(pi.transform.position);
            }
            foreach (PuzzlePiece pi in pieces)
            {
                // Random.Range with ints excludes the max, so i is a valid index; removing it uses
                // each position exactly once, e.g. 4 pieces get a random permutation of their 4
                // spots.
                int i = Random.Range(0, positions.Count);
                pi.transform.position = positions[i];
                positions.RemoveAt(i);
            }
        }
    }
}
