/*
 * Drives the mini-game hub and the third mini-game. The hub loads each game and opens a store
 * address. Closing the hub shows an interstitial ad, and the banner is up only in the hub. The
 * third game's menu, run and leaderboard are played through taps. Its scores and names are kept in
 * PlayerPrefs under Score and under numbered high score and user name keys, which is how the tests
 * seed and read them.
 */
using UnityEngine;
using Xunit;

public class MiniGameTests : Game
{
    [Fact]
    public void TheHubLoadsEachGameOpensTheStoreAndClosesWithAnInterstitialAndTheBannerShowsOnlyThere()
    {
        LaunchIntoLivingRoom();
        var printed = Printed();
        Do("click Object04/Toy Chest(Clone)", "wait 1");
        Assert.Equal(Constants.MINIGAMES, Scene);
        // Printed captures the banner and scene-load lines from this point on.
        Assert.Contains("Banner shown", printed.ToString());
        foreach (var (button, scene) in new[] { ("MiniGame1", Constants.MINI_GAME_1), ("MiniGame2", Constants.MINI_GAME_2), ("MiniGame3", Constants.MINI_GAME_3), ("MiniGame4", Constants.MINI_GAME_4), ("MiniGame5", Constants.MINI_GAME_5) })
        {
            Do("click " + button, "wait 1");
            Assert.Equal(scene, Scene);
            Do("scene MiniGames");
        }
        // Once the hub's scene-load lines are removed, the last thing printed is still a banner
        // being shown, so visiting the games leaves the banner up in the hub.
        Assert.EndsWith("Banner shown" + System.Environment.NewLine, printed.ToString().Replace("Scene loaded: MiniGames" + System.Environment.NewLine, ""));

        Do("click OpenApp");
        Assert.Contains("Opened URL: https://play.google.com/store/apps/details?id=com.petgames.minigames", printed.ToString());
        Do("click Close", "wait 1");
        Assert.Contains("Ad shown: AdMob interstitial", printed.ToString());
        Assert.Equal(Constants.LIVINGROOM, Scene);
        // The last banner line printed is a hide, so the banner is down once the hub is left.
        Assert.StartsWith("Banner hidden", printed.ToString().Substring(printed.ToString().LastIndexOf("Banner")));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheMenuShowsTheBestScoreKeepsTheSoundSettingAndLeadsToEachScreenAndBack()
    {
        Launch();
        PlayerPrefs.SetInt("Score", 42);
        Do("scene MiniGame3_MenuScene");
        Assert.Contains("Text Menu/BestScore: 42", Program.Show());
        MiniGame3_ButtonHandler menu = Object.FindObjectOfType<MiniGame3_ButtonHandler>();
        Do("click Sound");
        // Muting is saved as IsSoundMuted 1 and read back after a relaunch, when the sound button
        // shows the off sprite.
        Assert.Equal(1, PlayerPrefs.GetInt("IsSoundMuted"));
        Launch();
        Do("scene MiniGame3_MenuScene");
        menu = Object.FindObjectOfType<MiniGame3_ButtonHandler>();
        Assert.Equal(menu.soundSpriteOff, menu.soundButton.overrideSprite);

        Do("click Info");
        Assert.Equal(MiniGame3Scenes.MINI_GAME_3_HOWTO_SCENE, Scene);
        Do("click Back", "click Leaderboard");
        Assert.Equal(MiniGame3Scenes.MINI_GAME_3_LEADERBOARD_SCENE, Scene);
        Do("click Back", "click Exit");
        Assert.Equal(Constants.MINIGAMES, Scene);
        // Escape in the menu also returns to the hub.
        Do("scene MiniGame3_MenuScene", "key Escape", "wait 0.1");
        Assert.Equal(Constants.MINIGAMES, Scene);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALeftTapJumpsTheLowObstacleARightTapSlidesUnderTheHighOneAndAHitEndsTheRun()
    {
        Launch();
        Do("scene MiniGame3_MenuScene", "click Play");
        Assert.Equal(MiniGame3Scenes.MINI_GAME_3_GAME_SCENE, Scene);
        Do("wait 1.8", "tap TapLeft", "wait 1.5");
        Assert.False(GameScene.playerDead);
        // A left tap at the right moment jumps the low obstacle, which ends up to the left of the
        // player.
        Assert.True(GameObject.Find("obs-down").transform.position.x < GameObject.Find("Player").transform.position.x);

        // The high obstacle comes next.
        GameScene.currentObstalce2Move = 2;
        // The low obstacle is moved back to x 11 so that it does not reach the player during the
        // slide.
        GameObject.Find("obs-down").transform.position = new Vector3(11, -2.1f, 0);
        Do("wait 1.4", "tap TapRight", "wait 1.5");
        Assert.False(GameScene.playerDead);
        Assert.True(GameObject.Find("obs-up").transform.position.x < GameObject.Find("Player").transform.position.x);

        // Reloading the game scene and not tapping lets an obstacle hit, which ends the run with a
        // score of 20 to 30. That score is also saved as the first high score.
        Do("scene MiniGame3_GameScene", "wait 4");
        Assert.True(GameScene.playerDead);
        Assert.Contains("Text GameScene/overText: Game Over!", Program.Show());
        Assert.Contains("deadSound", AudioLog.Played);
        int score = PlayerPrefs.GetInt("Score");
        Assert.InRange(score, 20, 30);
        Assert.Equal(score, PlayerPrefs.GetInt("1MiniGame3_High_Score"));
        Do("wait 2");
        // Two seconds after the hit the game-over scene loads, and Back shows the new best score
        // in the menu.
        Assert.Equal(MiniGame3Scenes.MINI_GAME_3_GAMEOVER_SCENE, Scene);
        Do("click Back");
        Assert.Contains("Text Menu/BestScore: " + score, Program.Show());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheLeaderboardShowsTheSavedRowsAndALowerScoreTakesItsPlaceBelowTheBest()
    {
        Launch();
        PlayerPrefs.SetInt("1MiniGame3_High_Score", 100);
        PlayerPrefs.SetString("1MiniGame3_User_Name", "Ann");
        PlayerPrefs.SetInt("2MiniGame3_High_Score", 10);
        PlayerPrefs.SetString("2MiniGame3_User_Name", "Bob");
        // Rows 1 and 2 are seeded, and a lost run then puts the new score between them, pushing
        // Bob down to row 3.
        Do("scene MiniGame3_GameScene", "wait 4", "wait 2", "scene MiniGame3_Leaderboard");
        string rows = Program.Show();
        Assert.Contains("Text Row1/Name: Ann", rows);
        Assert.Contains("Text Row1/Score: 100", rows);
        Assert.Contains("Text Row2/Score: " + PlayerPrefs.GetInt("Score"), rows);
        Assert.Contains("Text Row3/Name: Bob", rows);
        Assert.Contains("Text Row3/Score: 10", rows);
        Do("click Back");
        Assert.Equal(MiniGame3Scenes.MINI_GAME_3_MENU_SCENE, Scene);
    }
}
