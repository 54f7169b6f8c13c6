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
        Do("wait 10");
        Assert.Equal(Constants.FIRST_START_SCENE, Scene);
        Do("tap Baby", "wait 12");
        Assert.Equal(Constants.LIVINGROOM, Scene);
        Assert.Empty(Engine.Exceptions);

        Launch();
        Assert.Equal(Constants.LIVINGROOM, Scene);
    }
}
