/*
 * Mini game 3's how-to and game-over scenes: Back or Escape returns to the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MiniGame3_BackToMenu : MonoBehaviour
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			OnButtonBack();
	}

	public void OnButtonBack()
	{
		SceneManager.LoadScene(MiniGame3Scenes.MINI_GAME_3_MENU_SCENE);
	}
}
