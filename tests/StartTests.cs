/*
 * Checks the first start and how the needs change while the player is away. Each test calls
 * Launch, drives input with Do and reads the scene, PlayerPrefs and rendered text. PlayerPrefs
 * carry over between Launch calls, as a saved game would.
 */
using UnityEngine;
using Xunit;

public class StartTests : Game
{
    [Fact]
    public void FirstLaunchShowsTheCradleGivesCoinsAndATapWakesTheBabyIntoTheLivingRoom()
    {
        Launch();
        Assert.Equal(Constants.FIRST_START_SCENE, Scene);
        Assert.Equal(100, PlayerPrefs.GetInt(Constants.COINS));
        // Without a tap the cradle stays, even after 10 s.
        Do("wait 10");
        Assert.Equal(Constants.FIRST_START_SCENE, Scene);
        Do("tap Baby", "wait 12");
        Assert.Equal(Constants.LIVINGROOM, Scene);
        Assert.Empty(Engine.Exceptions);

        // A second launch skips the cradle and opens in the living room.
        Launch();
        Assert.Equal(Constants.LIVINGROOM, Scene);
    }
}

public class NeedsTests : Game
{
    static readonly string[] Needs =
    {
        Constants.LIVINGROOM_ENERGY, Constants.KITCHENROOM_ENERGY, Constants.BATHROOM_ENERGY, Constants.BEDROOM_ENERGY,
        Constants.GYMROOM_ENERGY, Constants.PLAYGROUNDROOM_ENERGY, Constants.STAGEROOM_ENERGY,
    };

    void HourAway()
    {
        foreach (string need in Needs)
            PlayerPrefs.SetString(need + "_Time", System.DateTime.Now.AddHours(-1).ToBinary().ToString());
    }

    [Fact]
    public void NeedsStartAtFiftyAndAPlayerBackAnHourLaterFindsThemLowerByTheirRates()
    {
        Launch();
        Do("tap Baby", "wait 12");
        Assert.Contains("Text LivingRoom/Energy: 50%", Program.Show());
        HourAway();

        Launch();
        // One hour takes the living and stage needs from 50 to 20, and the kitchen need to 0.
        Assert.Equal(20f, PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY));
        Assert.Equal(20f, PlayerPrefs.GetFloat(Constants.STAGEROOM_ENERGY));
        Assert.Equal(0f, PlayerPrefs.GetFloat(Constants.KITCHENROOM_ENERGY));
        Assert.Contains("Text LivingRoom/Energy: 20%", Program.Show());
        Assert.Contains("Text KitchenRoom/Energy: 0%", Program.Show());

        // Asleep, the bed need rises instead.
        PlayerPrefs.SetFloat(Constants.BEDROOM_ENERGY, 30);
        PlayerPrefs.SetInt(Constants.IS_SLEEPING, 1);
        HourAway();
        Launch();
        // Asleep for an hour, the bed need goes from 30 up to 90.
        Assert.Equal(90f, PlayerPrefs.GetFloat(Constants.BEDROOM_ENERGY));
    }
}
