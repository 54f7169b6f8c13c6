/*
 * Mini game 3's loading scene: opens the game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MiniGame3_Loading : MonoBehaviour
{
	void Start()
	{
		SceneManager.LoadScene(MiniGame3Scenes.MINI_GAME_3_GAME_SCENE);
	}
}
