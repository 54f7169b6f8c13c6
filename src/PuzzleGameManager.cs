using System.Collections;
using UnityEngine;

/// <summary>
/// The picture puzzle being played: gives its pieces colliders for the grid, and when every piece
/// is back in its cell marks the picture solved and unlocks the next one.
/// </summary>
public class PuzzleGameManager : MonoBehaviour
{
    public static PuzzleGameManager instance;

    /// <summary>
    /// Size of the whole picture in world units; a piece's collider is one cell of the grid.
    /// </summary>
    public Vector2 pictureSize = new Vector2(6f, 6f);

    private int currentPuzzle;
    private PuzzlePiece[] pieces = new PuzzlePiece[0];

    void Awake()
    {
        instance = this;
    }

    public void GenerateColliders(int rows, int columns, int numberOfImage)
    {
        currentPuzzle = numberOfImage;
        pieces = PuzzleUIManager.instance.Puzzle[numberOfImage].GetComponentsInChildren<PuzzlePiece>();
        Vector2 cell = new Vector2(pictureSize.x / columns, pictureSize.y / rows);
        foreach (PuzzlePiece piece in pieces)
        {
            BoxCollider2D box = piece.GetComponent<BoxCollider2D>();
            if (box == null)
            {
                box = piece.gameObject.AddComponent<BoxCollider2D>();
            }
            Vector3 scale = piece.transform.lossyScale;
            box.size = new Vector2(cell.x / scale.x, cell.y / scale.y);
        }
    }

    /// <summary>
    /// Called by a piece when it is dropped.
    /// </summary>
    public void CheckSolved()
    {
        foreach (PuzzlePiece piece in pieces)
        {
            if (!piece.IsHome())
            {
                return;
            }
        }
        PlayerPrefs.SetInt(Constants.PUZZLE_SOLVED + "" + currentPuzzle, 1);
        PlayerPrefs.SetInt(Constants.PUZZLE_UNLOCKED + "" + (currentPuzzle + 1), 1);
        PuzzleUIManager.instance.UnlockPuzzles();
        StartCoroutine(BackToPicturesCoroutine());
    }

    IEnumerator BackToPicturesCoroutine()
    {
        yield return new WaitForSeconds(1.5f);
        PuzzleUIManager.instance.OnButton_BackFromGame();
    }
}
