/*
 * Fills ten score and name labels from stored entries and returns to the menu on Back or Escape.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MiniGame3_Leaderboard : MonoBehaviour 
{
	public Text[] score;
	public Text[] userName;


	void Awake()
	{
		for (int i = 1; i <= 10; i++) 
        {
			// Keys start with the 1-based rank, e.g. "3MiniGame3_High_Score" fills score[2].
			score  [i-1].text = PlayerPrefs.GetInt(i + "MiniGame3_High_Score").ToString();
			userName[i-1].text = PlayerPrefs.GetString(i + "MiniGame3_User_Name");
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			OnButtonBack();
	}


	public void OnButtonBack()
    {
        Application.LoadLevel(MiniGame3Scenes.MINI_GAME_3_MENU_SCENE);
	}
}
