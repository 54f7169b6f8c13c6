/*
 * Holds the scene names the mini-game's scripts pass to scene loading; each must match a scene
 * added to the build.
 */
using UnityEngine;

public class MiniGame3Scenes : MonoBehaviour
{
	public static string MINI_GAME_3_GAMEOVER_SCENE = "MiniGame3_GameOverScene";
	public static string MINI_GAME_3_GAME_SCENE = "MiniGame3_GameScene";
	public static string MINI_GAME_3_HOWTO_SCENE = "MiniGame3_HowToScene";
	public static string MINI_GAME_3_LOADING_SCENE = "MiniGame3_LoadingScene";
	public static string MINI_GAME_3_MENU_SCENE = "MiniGame3_MenuScene";
	public static string MINI_GAME_3_LEADERBOARD_SCENE = "MiniGame3_Leaderboard";
}
