/*
 * Checks XP levels and their rewards. LaunchWithXp writes the XP and relaunches, so the game
 * starts with it. XP then comes from chest pats or XpLevel.IncreaseXpValue, and the tests wait
 * through the level-up panel and the level-completed panel. Closing those leads to the coin reward
 * and, at three hundred, to the growing-up room.
 */
using UnityEngine;
using Xunit;

public class XpTests : Game
{
    // A launch into the living room with this much XP.
    void LaunchWithXp(int xp)
    {
        LaunchIntoLivingRoom();
        PlayerPrefs.SetInt(Constants.XP_LEVEL, xp);
        Launch();
    }

    static UIButtonHandler Hud => UIButtonHandler.instance;

    [Fact]
    public void CrossingAHundredPlaysTheLevelUpThenTheRewardWhichAVideoDoubles()
    {
        LaunchWithXp(98);
        Do("tap Character/Colliders/Chest", "wait 2");
        // 98 plus one pat gives 99, so the bar is 0.99 (checked to 3 decimals).
        Assert.Equal(0.99f, Hud.imageXpBarFill.fillAmount, 3);
        Assert.False(Hud.levelCompletedPanel.activeSelf);

        // The second pat reaches 100, which opens the level-up panel with "1".
        Do("wait 1", "tap Character/Colliders/Chest", "wait 3");
        Assert.True(Hud.xpLevelPanel.activeSelf);
        Assert.Equal("1", Hud.textXpLevel.text);
        // After five seconds the level-up panel gives way to the level-completed panel.
        Do("wait 5");
        Assert.False(Hud.xpLevelPanel.activeSelf);
        Assert.True(Hud.levelCompletedPanel.activeSelf);
        Assert.Equal("0", Hud.textLevelCompletedLevel.text);
        // The first three pieces of the furniture list that level 1 unlocks.
        Assert.Equal(new[] { "Arcade Machine", "Double Sink", "Heated Rack" }, System.Array.ConvertAll(Hud.textUnlockedItem, t => t.text));
        Assert.True(Hud.textUnlockedItem[2].transform.parent.gameObject.activeSelf);
        Assert.Contains("levelUpTransition", AudioLog.Played);

        Do("click CloseCompleteXpLevel");
        Assert.False(Hud.levelCompletedPanel.activeSelf);
        // The reward for level 1 is 20 coins.
        Assert.Contains("Text panelSingleCoins/textSingleCoinsValue: 20", Program.Show());
        // Watching the video pays double, 40, and the coins reach 140 at once.
        Do("click RewardDoubleCoins", "wait 2");
        Assert.Equal(140, PlayerPrefs.GetInt(Constants.COINS));
        Assert.True(Hud.panelDoubleCoins.activeSelf);
        Assert.Equal("40", Hud.textDoubleCoinsValue.text);
        Do("click CloseCoinsReward");
        // Closing afterwards pays nothing more, so the coins stay 140.
        Assert.Equal(140, PlayerPrefs.GetInt(Constants.COINS));
        Assert.False(Hud.panelCoinsReward.activeSelf);
        Assert.Equal(Constants.LIVINGROOM, Scene);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClosingTheRewardWithoutTheVideoPaysTheCoinsShown()
    {
        LaunchWithXp(99);
        XpLevel.instance.IncreaseXpValue(1);
        // Ten seconds covers both panels before the closes.
        Do("wait 10", "click CloseCompleteXpLevel", "click CloseCoinsReward");
        // Without the video only 20 is paid: 120 here against 140 with the video.
        Assert.Equal(120, PlayerPrefs.GetInt(Constants.COINS));
    }

    [Fact]
    public void TheLevelsRoomShowsEachLevelsRewardsGreyedUntilReachedAndGoesBack()
    {
        // 250 XP has reached level 2 but not level 3.
        LaunchWithXp(250);
        Do("click KitchenRoom", "wait 1", "click Levels", "wait 1");
        Assert.Equal(Constants.LEVELS_ROOM, Scene);
        Do("click Level3");
        Assert.Equal("3", GameObject.Find("panelLevelRewards/textLevel").GetComponent<UnityEngine.UI.Text>().text);
        // imageFade greys the rewards of a level not yet reached. It is absent for level 2 at 478.
        Assert.True(GameObject.Find("panelLevelRewards/imageFade") != null);
        Do("click CloseRewardsPanel", "click Level2");
        Assert.Equal("2", GameObject.Find("panelLevelRewards/textLevel").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Contains("Text UnlockedItem0/Name: Royal Sofa", Program.Show());
        Assert.True(GameObject.Find("panelLevelRewards/imageFade") == null);
        // Closing returns to the kitchen, where the levels room was opened.
        Do("click CloseLevelsRoom", "wait 1");
        Assert.Equal(Constants.KITCHENROOM, Scene);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ReachingThreeHundredGrowsThePetUpOnceAndTheRoomOpensAgainWithoutTheBaby()
    {
        // 299 XP is one short of the growing-up level, and the baby is still there.
        LaunchWithXp(299);
        Do("click KitchenRoom", "wait 1");
        Assert.True(CharacterBaby.instance.gameObject.activeSelf);
        XpLevel.instance.IncreaseXpValue(1);
        Do("wait 10", "click CloseCompleteXpLevel");
        // The reward of the level reached: 20 + 5 × (3 - 1).
        Assert.Equal("30", Hud.textSingleCoinsValue.text);
        Do("click CloseCoinsReward", "wait 1");
        Assert.Equal(Constants.GROWING_UP_ROOM, Scene);
        var room = Object.FindObjectOfType<GrownUpTransformation>();
        Assert.True(room.baby.activeSelf);
        // After six seconds the baby is swapped for the grown pet, with an emission rate of 7000.
        Do("wait 6");
        Assert.False(room.baby.activeSelf);
        Assert.True(room.grownUp.activeSelf);
        Assert.Equal(7000, room.GetComponent<ParticleSystem>().emission.rate.constantMax);
        Do("wait 7");
        Assert.Equal(Constants.KITCHENROOM, Scene);
        Assert.False(CharacterBaby.instance.gameObject.activeSelf);

        // A later level-up from 300 to 400 does not grow the pet again, so the scene stays the
        // kitchen.
        XpLevel.instance.IncreaseXpValue(100);
        Do("wait 10", "click CloseCompleteXpLevel", "click CloseCoinsReward", "wait 1");
        Assert.Equal(Constants.KITCHENROOM, Scene);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void XpStopsAtSixThousand()
    {
        LaunchWithXp(5990);
        // 5990 + 15 = 6005 is capped at MAX_XP_LEVEL, which reads as level 60.
        XpLevel.instance.IncreaseXpValue(15);
        Assert.Equal(Constants.MAX_XP_LEVEL, PlayerPrefs.GetInt(Constants.XP_LEVEL));
        Assert.Equal(60, XpLevel.instance.GetXpLevel());
    }
}
