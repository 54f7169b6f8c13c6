using UnityEngine;
using Xunit;

public class MiniGame3Tests : Game
{
    [Fact]
    public void AJumpClearsTheLowObstacleAndAHitEndsTheRunWithTheBestScoreSaved()
    {
        Launch();
        Do("scene MiniGame3_GameScene", "wait 1.8", "tap TapRight", "wait 1.5");
        Assert.False(GameScene.playerDead);
        Assert.True(GameObject.Find("obs-down").transform.position.x < GameObject.Find("Player").transform.position.x);

        Do("scene MiniGame3_GameScene", "wait 4");
        Assert.True(GameScene.playerDead);
        int score = PlayerPrefs.GetInt("Score");
        Assert.InRange(score, 20, 30);
        Do("wait 2");
        Assert.Equal(MiniGame3Scenes.MINI_GAME_3_MENU_SCENE, Scene);
        Assert.Contains("Text Menu/BestScore: " + score, Program.Show());
        Assert.Empty(Engine.Exceptions);
    }
}
