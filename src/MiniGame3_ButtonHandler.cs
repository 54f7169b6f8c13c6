/*
 * Runs the mini-game menu: shows the stored best score, restores and toggles the saved mute flag
 * with its button sprite, and loads the play, how-to, leaderboard or exit scene, with Escape
 * acting as exit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class MiniGame3_ButtonHandler : MonoBehaviour
{
	public GameObject MenuPanel;
	private bool isSoundMuted = false;

    public Image soundButton;
    public Sprite soundSpriteOn;
    public Sprite soundSpriteOff;
    public Text BestScore;

    void Start(){
		BestScore.text = PlayerPrefs.GetInt("Score").ToString ();

        // Only a stored 1 counts as muted; a missing key reads as 0, so sound starts on.
        if(PlayerPrefs.GetInt("IsSoundMuted") == 1){
            isSoundMuted = true;
            soundButton.overrideSprite = soundSpriteOff;
        }else{
            isSoundMuted = false;
            soundButton.overrideSprite = soundSpriteOn;
        }
    }

	void Update(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnButtonExit ();
		}

	}

	public void OnButtonPlay(){
		SceneManager.LoadScene (MiniGame3Scenes.MINI_GAME_3_LOADING_SCENE);
	}
		
	public void OnButtonInfo(){
		SceneManager.LoadScene (MiniGame3Scenes.MINI_GAME_3_HOWTO_SCENE);
	}

	public void OnButtonSound(){
		isSoundMuted = !isSoundMuted;

		if(isSoundMuted){
			soundButton.overrideSprite = soundSpriteOff;
			PlayerPrefs.SetInt ("IsSoundMuted", 1);
		}else{
			soundButton.overrideSprite = soundSpriteOn;
			PlayerPrefs.SetInt ("IsSoundMuted", 0);
		}

		// Writes the flag at once so scripts that read it on Start see the new value.
		PlayerPrefs.Save ();
	}

	public void OnButtonExit(){
        // Time scale is global and survives scene loads, so it is reset to 1 before leaving.
        Time.timeScale = 1;
        SceneManager.LoadScene(Constants.MINIGAMES);

	}

	public void OnButtonLeaderboard(){
		SceneManager.LoadScene (MiniGame3Scenes.MINI_GAME_3_LEADERBOARD_SCENE);
	}
}
