using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleTests : Game
{
    PuzzlePiece At(Vector3 p) => Object.FindObjectsOfType<PuzzlePiece>().FirstOrDefault(x => Vector2.Distance(x.transform.position, p) < 0.01f);
    static Vector3 Cell(int k) => GameObject.Find("Puzzle0/Board/Cell" + k).transform.position;

    [Fact]
    public void SolvingAPictureMarksItSolvedAndUnlocksTheNext()
    {
        Launch();
        Do("tap Baby", "wait 12", "click Puzzle", "wait 2");
        Assert.Equal(Constants.PUZZLE, Scene);
        Do("click Picture0");
        Assert.True(GameObject.Find("Puzzle0") != null);

        // Lay one piece on the tray, fill the cell it left with the piece that belongs there, and
        // so on round each cycle of the shuffle. The first piece always goes round, so a shuffle
        // that left every piece home still ends with a drop.
        for (int k = 0; k < 4; k++)
        {
            PuzzlePiece parked = At(Cell(k));
            if (parked.name == "Piece" + k && k > 0) continue;
            Do("drag Puzzle0/" + parked.name + " Puzzle0/Tray");
            for (int free = k; ; free = Enumerable.Range(0, 4).First(c => At(Cell(c)) == null))
            {
                Do("drag Puzzle0/Piece" + free + " Puzzle0/Board/Cell" + free);
                if (parked.name == "Piece" + free) break;
            }
        }

        Assert.Equal(1, PlayerPrefs.GetInt(Constants.PUZZLE_SOLVED + "0"));
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.PUZZLE_UNLOCKED + "1"));
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.PUZZLE_UNLOCKED + "2"));
        Do("wait 2");
        Assert.True(GameObject.Find("Picture1").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Empty(Engine.Exceptions);
    }
}
