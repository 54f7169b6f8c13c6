/*
 * Drives the living room's play. The gift pays a first bonus and then, after a video, opens a
 * prize wheel whose prizes follow a set order by spin count. The balloon and the spider scare the
 * pet for coins, XP and need. The instruments play with their props shown, the ball adds need, and
 * the wardrobe and puzzle buttons change scene.
 */
using UnityEngine;
using Xunit;

public class LivingRoomTests : Game
{
    static LivingRoom Room => LivingRoom.instance;
    static int Coins => PlayerPrefs.GetInt(Constants.COINS);

    [Fact]
    public void TheFirstGiftPaysTwoThousandThenAVideoOpensTheWheelWhichPaysItsPrize()
    {
        LaunchIntoLivingRoom();
        Do("tap Gift");
        // The first tap pays 2000 on top of the starting 100 and does not open the wheel.
        Assert.Equal(2100, Coins);
        Assert.False(Room.wheelOfFortune.activeSelf);

        // A second tap, six seconds later, opens the wheel two seconds after that.
        Do("wait 6", "tap Gift", "wait 2");
        Assert.True(Room.wheelOfFortune.activeSelf);
        Do("click Spin", "wait 10");
        // Ten seconds after the spin the prize is not yet paid. One more second pays 50 to reach
        // 2150 and shows the prize panel at full scale.
        Assert.Equal(2100, Coins);
        Do("wait 1");
        Assert.False(Room.wheelOfFortune.activeSelf);
        Assert.Equal(Vector3.one, Room.panelPrizeReceived.transform.localScale);
        Assert.Equal("50 Coins", Room.textPrize.text);
        Assert.Equal(2150, Coins);

        // SpinAgain reopens the wheel, and the second spin pays another 50 to reach 2200.
        Do("click SpinAgain", "wait 2");
        Assert.True(Room.wheelOfFortune.activeSelf);
        Do("click Spin", "wait 11");
        Assert.Equal(2200, Coins);
        Do("click CloseWheelOfFortune", "wait 1");
        // Closing the wheel shrinks the prize panel to zero scale and clears the active flag.
        Assert.Equal(Vector3.zero, Room.panelPrizeReceived.transform.localScale);
        Assert.False(Room.isWheelOfFortunePanelActive);
        Assert.Empty(Engine.Exceptions);
    }

    void Spin()
    {
        // Calling the completion callback directly opens the wheel without playing a video.
        Room.OnRewardVideoCompleted();
        Do("click Spin", "wait 11");
    }

    [Fact]
    public void ThePrizeOrderWrapsAfterThirteenSpinsAndAPotionOwnedIsPaidAsCoins()
    {
        LaunchIntoLivingRoom();
        // With 12 spins counted, the next prize is 1000 coins, taking 100 to 1100. The prize after
        // that wraps back to 50 coins.
        PlayerPrefs.SetInt(Constants.NUMBER_OF_SPINS, 12);
        Spin();
        Assert.Equal("1000 Coins", Room.textPrize.text);
        Assert.Equal(1100, Coins);
        Spin();
        Assert.Equal("50 Coins", Room.textPrize.text);

        // The third prize is the energy potion: the first one is given, the next paid as 250 coins.
        PlayerPrefs.SetInt(Constants.NUMBER_OF_SPINS, 2);
        Spin();
        Assert.Equal(Constants.POTION_ENERGY, Room.textPrize.text);
        Assert.True(PlayerPrefs.HasKey(Constants.POTION_ENERGY + "unlocked"));
        // The coins are read before the spin so that the 250 can be checked as a difference.
        int coins = Coins;
        PlayerPrefs.SetInt(Constants.NUMBER_OF_SPINS, 2);
        Spin();
        Assert.Equal("250 Coins", Room.textPrize.text);
        Assert.Equal(coins + 250, Coins);

        // The lunchbox: five foods.
        PlayerPrefs.SetInt(Constants.NUMBER_OF_SPINS, 4);
        Spin();
        Assert.Equal("Lunchbox", Room.textPrize.text);
        int foods = 0;
        // Adds up the counts of every food in the list, and the lunchbox accounts for the total of
        // five.
        foreach (InventoryFood food in Resources.Load<InventoryFoodList>("InventoryFoodList").itemList) foods += PlayerPrefs.GetInt(food.foodName);
        Assert.Equal(5, foods);
    }

    [Fact]
    public void TheBalloonAndTheSpiderScareThePetForCoinsXpAndEnergyUntil95()
    {
        LaunchIntoLivingRoom();
        Do("click Ballon", "wait 2.2");
        // The scare takes just over two seconds to show. Three seconds later it has paid 5 coins,
        // taking 100 to 105, and raised both the XP and the living room need.
        Assert.Equal(Constants.SCARED, Character.instance.anim.State);
        Do("wait 3");
        Assert.Equal(105, Coins);
        Assert.InRange(PlayerPrefs.GetInt(Constants.XP_LEVEL), 8, 9);
        Assert.InRange(PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY), 65, 69);

        Do("click SpiderScare", "wait 2.7");
        Assert.Equal(Constants.SCARED, Character.instance.anim.State);
        Assert.True(Room.spiderWeb.activeSelf);
        Do("wait 3");
        Assert.False(Room.spider.activeSelf);
        Assert.Equal(110, Coins);
        // The spider adds another 5 coins, reaching 110, and the XP rises to between 16 and 18.
        Assert.InRange(PlayerPrefs.GetInt(Constants.XP_LEVEL), 16, 18);

        PlayerPrefs.SetFloat(Constants.LIVINGROOM_ENERGY, 95);
        Do("click Ballon");
        // At a need of 95 the balloon is refused. While asleep, the spider asks to be woken, and
        // no coins are paid.
        Assert.Contains("Can't play anymore", Program.Show());
        PlayerPrefs.SetInt(Constants.IS_SLEEPING, 1);
        Do("click SpiderScare");
        Assert.Contains("Wake me up", Program.Show());
        Assert.Equal(110, Coins);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnInstrumentPlaysWithItsInstrumentShownStopsOnASecondPressAndEndsInApplause()
    {
        LaunchIntoLivingRoom();
        Do("click OpenAnimations", "click Drum1", "wait 0.1");
        Assert.Equal(Constants.DRUM + "1", Character.instance.anim.State);
        // The drum state name is the drum constant with the number added. The drum and one stick
        // are shown while it plays.
        Assert.True(Character.instance.drum.activeSelf && Character.instance.drumStick1.activeSelf);
        Do("click Drum1");
        // A second press on the same instrument stops it and returns the pet to idle.
        Assert.Equal(Constants.IDLE, Character.instance.anim.State);

        Do("wait 3", "click Piano", "wait 0.1");
        Assert.Equal(Constants.PIANO, Character.instance.anim.State);
        Assert.True(Character.instance.piano.activeSelf);
        Do("wait 2");
        // The piano piece ends by itself within two seconds, hides the piano and pays 5 coins with
        // applause.
        Assert.False(Character.instance.piano.activeSelf);
        Assert.Contains("applause", AudioLog.Played);
        Assert.Equal(105, Coins);
        Assert.InRange(PlayerPrefs.GetFloat(Constants.STAGEROOM_ENERGY), 60, 69);

        Do("click Trumpet");
        Assert.Equal(Constants.TRUMPET, Character.instance.anim.State);
        Do("click Trumpet");
        Assert.Equal(Constants.IDLE, Character.instance.anim.State);
    }

    [Fact]
    public void AThrownBallAddsLivingRoomEnergy()
    {
        LaunchIntoLivingRoom();
        Do("drag Ball Gift");
        Assert.InRange(PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY), 51, 52);
        // Dragging the ball onto the gift raises the living room need to between 51 and 52,
        // without playing the soap state.
        Assert.NotEqual(Constants.SOAP, Character.instance.anim.State);
    }

    [Fact]
    public void ThePuzzleAndWardrobeButtonsOpenTheirScenesAndTheWardrobeIsRefusedAsleep()
    {
        LaunchIntoLivingRoom();
        Do("click Wardrobe", "wait 0.5");
        Assert.Equal(Constants.WARDROBE, Scene);
        Do("click Back", "wait 0.5");
        PlayerPrefs.SetInt(Constants.IS_SLEEPING, 1);
        Do("click Wardrobe");
        // While the pet is asleep the wardrobe is refused, but the puzzle still opens.
        Assert.Contains("Wake me up", Program.Show());
        Do("click Puzzle", "wait 1");
        Assert.Equal(Constants.PUZZLE, Scene);
    }
}
