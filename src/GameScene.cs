using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Mini game 3's scene script: a tap on the left half of the screen jumps, on the right half
/// slides. The score counts while the player runs; at the game over the best score is saved, the
/// score takes its place among the leaderboard's ten, and the game-over scene follows.
/// </summary>
public class GameScene : MonoBehaviour
{
    public static bool canMoveObs;
    public static int currentObstalce2Move;
    public static bool playerDead;
    public static string overTextValue;
    public static AudioSource deadSource;
    public static AudioSource jumpSource;
    public static AudioSource slideSource;
    public static Collider2D obsUpCollider;

    public AudioSource deadSound;
    public AudioSource jumpSound;
    public AudioSource slideSound;
    public Collider2D obsUp;
    public Text scoreText;
    public Text overText;

    private float score;
    private bool isGameOver;

    void Start()
    {
        deadSource = deadSound;
        jumpSource = jumpSound;
        slideSource = slideSound;
        obsUpCollider = obsUp;
        canMoveObs = true;
        playerDead = false;
        currentObstalce2Move = 1;
        overTextValue = "";
        PlayerControl.speed = -5f;
    }

    void Update()
    {
        if (playerDead)
        {
            if (!isGameOver)
            {
                StartCoroutine(GameOverCoroutine());
            }
            return;
        }

        score += Time.deltaTime * 10f;
        scoreText.text = ((int)score).ToString();

        if (Input.GetMouseButtonDown(0))
        {
            if (Input.mousePosition.x < Screen.width / 2)
            {
                PlayerControl.jump = true;
            }
            else
            {
                PlayerControl.slide = true;
            }
        }
    }

    IEnumerator GameOverCoroutine()
    {
        isGameOver = true;
        overText.text = overTextValue;
        if ((int)score > PlayerPrefs.GetInt("Score"))
        {
            PlayerPrefs.SetInt("Score", (int)score);
        }
        // The ten best scores, best first; those below this one move down a place with their names.
        for (int rank = 1; rank <= 10; rank++)
        {
            if ((int)score > PlayerPrefs.GetInt(rank + "MiniGame3_High_Score"))
            {
                for (int below = 10; below > rank; below--)
                {
                    PlayerPrefs.SetInt(below + "MiniGame3_High_Score", PlayerPrefs.GetInt((below - 1) + "MiniGame3_High_Score"));
                    PlayerPrefs.SetString(below + "MiniGame3_User_Name", PlayerPrefs.GetString((below - 1) + "MiniGame3_User_Name"));
                }
                PlayerPrefs.SetInt(rank + "MiniGame3_High_Score", (int)score);
                PlayerPrefs.SetString(rank + "MiniGame3_User_Name", string.Empty);
                break;
            }
        }
        AdvertisementManager.instance.ShowMiniGame3Interstitial();
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene(MiniGame3Scenes.MINI_GAME_3_GAMEOVER_SCENE);
    }
}
