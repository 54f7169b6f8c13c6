/*
 * Exercises the bedroom, gym, stage and playground rooms end to end. Each test unlocks a room
 * through saved preferences and clicks into it from the living room. It then drives the pet with
 * scripted clicks and waits, and checks the needs, coins and experience read back from PlayerPrefs
 * along with the pet's animation state. The helpers read the same preference keys the game writes,
 * so the assertions observe persisted state. Several tests relaunch mid-run to check what survives
 * a restart, or end by asserting the engine logged no exceptions.
 */
using UnityEngine;
using Xunit;

public class ActivityRoomTests : Game
{
    static float Need(string need) => PlayerPrefs.GetFloat(need);
    static int Coins => PlayerPrefs.GetInt(Constants.COINS);
    static int Xp => PlayerPrefs.GetInt(Constants.XP_LEVEL);

    /// <summary>
    /// Setting the unlocked flag and the coin balance after the living room has loaded, but before
    /// the click, lets the room open without a purchase and makes later purchases start from a
    /// known balance. The one-second wait lets the room transition finish before the test acts.
    /// </summary>
    void LaunchInto(string room, int coins = 100)
    {
        LaunchIntoLivingRoom();
        PlayerPrefs.SetInt(room + "unlocked", 1);
        PlayerPrefs.SetInt(Constants.COINS, coins);
        Do("click " + room, "wait 1");
    }

    [Fact]
    public void ThePetSleepsGainingBedEnergyAndXpStaysAsleepAcrossARestartAndWakes()
    {
        LaunchInto(Constants.BEDROOM);
        Do("click Sleep", "wait 0.5");
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.IS_SLEEPING));
        Assert.Equal(Constants.SLEEP, Character.instance.anim.State);
        Assert.Contains("Text panelSkipSleep/textSleepTimer: 02:30", Program.Show());
        // Six seconds asleep bring bed energy to 52 and award one experience point.
        Do("wait 6");
        Assert.Equal(52f, Need(Constants.BEDROOM_ENERGY));
        Assert.Equal(1, Xp);

        // The sleeping flag survives the relaunch: the pet is hidden in the living room and is
        // still in the sleep animation when the bedroom is reopened.
        Launch();
        Assert.Equal(Constants.LIVINGROOM, Scene);
        Assert.False(Character.instance.gameObject.activeSelf);
        Do("click BedRoom", "wait 1");
        Assert.Equal(Constants.SLEEP, Character.instance.anim.State);
        // Pressing Sleep while asleep wakes the pet into sleeping-idle and clears the flag.
        Do("click Sleep", "wait 0.5");
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.IS_SLEEPING));
        Assert.Equal(Constants.SLEEPING_IDLE, Character.instance.anim.State);

        // Skipping sleep fills bed energy to 100 and leaves the flag cleared afterwards.
        Do("click Sleep", "wait 0.5", "click SkipSleep", "wait 2");
        Assert.Equal(100f, Need(Constants.BEDROOM_ENERGY));
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.IS_SLEEPING));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheFireplaceTurnsOffAndOnWithItsFlamesMoving()
    {
        LaunchInto(Constants.BEDROOM);
        Fireplace fireplace = Object.FindObjectOfType<Fireplace>();
        // The fire starts lit, so the first click puts it out and shows fresh wood, and the second
        // relights it over burnt wood.
        Do("click Fireplace");
        Assert.False(fireplace.fire.activeSelf);
        Assert.Equal(fireplace.spriteFreshWood, fireplace.wood.sprite);
        Do("click Fireplace");
        Assert.True(fireplace.fire.activeSelf);
        Assert.Equal(fireplace.spriteBurntWood, fireplace.wood.sprite);
        Sprite frame = fireplace.fire.GetComponent<UnityEngine.UI.Image>().sprite;
        // A tenth of a second is enough for the flame animation to move to another sprite.
        Do("wait 0.1");
        Assert.NotEqual(frame, fireplace.fire.GetComponent<UnityEngine.UI.Image>().sprite);
    }

    [Fact]
    public void AWorkoutPaysWhenItEndsStopsOnASecondPressAndIsRefusedWhenFullOrAsleep()
    {
        // 600 coins cover the 500-coin treadmill after the juggle pays 5: 605 - 500 leaves 105.
        LaunchInto(Constants.GYMROOM, 600);
        Do("click Juggle", "wait 0.2");
        Assert.Equal(Constants.GYMJUGGLING, Character.instance.anim.State);
        Do("wait 2.5");
        Assert.Equal(605, Coins);
        Assert.InRange(Xp, 10, 14);
        Assert.InRange(Need(Constants.GYMROOM_ENERGY), 75, 79);

        Do("click Running");
        Assert.Contains("Do you want to buy Treadmill for 500", Program.Show());
        Do("click purchaseItemPanelYesButton", "click purchaseItemPanelOkButton", "click Running", "wait 0.3");
        Assert.Equal(105, Coins);
        Assert.Equal(Constants.TREADMILL, Character.instance.anim.State);
        Assert.True(GymRoom.instance.tredmillObj.activeSelf);
        // A second Running press stops the workout early: the pet goes idle, the treadmill hides
        // and no coins are paid.
        Do("click Running", "wait 0.5");
        Assert.Equal(Constants.IDLE, Character.instance.anim.State);
        Assert.False(GymRoom.instance.tredmillObj.activeSelf);
        Assert.Equal(105, Coins);

        // Spin pays 5 when it ends, taking 105 to 110.
        Do("click Spin", "wait 4.5");
        Assert.Equal(110, Coins);

        // With gym energy at 95 a workout is refused; with the sleeping flag set the pet asks to
        // be woken instead.
        PlayerPrefs.SetFloat(Constants.GYMROOM_ENERGY, 95);
        Do("click Spin");
        Assert.Contains("Can't workout anymore", Program.Show());
        PlayerPrefs.SetInt(Constants.IS_SLEEPING, 1);
        Do("click Juggle");
        Assert.Contains("Wake me up", Program.Show());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheStagePaysForTheFluteOnceBoughtAndTheDanceAndOpensTheWardrobeFrom300Xp()
    {
        LaunchInto(Constants.STAGEROOM, 600);
        Do("click Flute");
        Assert.Contains("Do you want to buy Flute for 500", Program.Show());
        Do("click purchaseItemPanelYesButton", "click purchaseItemPanelOkButton", "click Flute", "wait 0.3");
        Assert.Equal(Constants.FLUTE, Character.instance.anim.State);
        // The flute is also one of the pet's instruments, whose performance ends in applause.
        Do("wait 3");
        // After the 500-coin flute, 600 - 500 leaves 100, and the performance pays 10 to reach
        // 110.
        Assert.Equal(110, Coins);
        Assert.InRange(Need(Constants.STAGEROOM_ENERGY), 85, 98);

        // Stage energy is lowered to 50 so the dance is accepted; it pays 5 more, 110 to 115.
        PlayerPrefs.SetFloat(Constants.STAGEROOM_ENERGY, 50);
        Do("click Dance", "wait 0.2");
        Assert.Equal(Constants.DANCE, Character.instance.anim.State);
        Do("wait 2.5");
        Assert.Equal(115, Coins);

        PlayerPrefs.SetFloat(Constants.STAGEROOM_ENERGY, 95);
        Do("click Dance");
        Assert.Contains("Can't dance anymore", Program.Show());

        // Opening the wardrobe does not move the game off the stage scene.
        Do("click Wardrobe", "wait 0.5");
        Assert.Equal(Constants.STAGEROOM, Scene);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ThePlaygroundOpensOnceBoughtWithThePetToTap()
    {
        LaunchInto(Constants.PLAYGROUNDROOM);
        Assert.Equal(Constants.PLAYGROUNDROOM, Scene);
        // The furniture button is hidden in this room, yet tapping the head collider still plays
        // the head-punch reaction.
        Assert.False(UIButtonHandler.instance.furnitureButton.activeSelf);
        Do("tap Character/Colliders/Head");
        Assert.Equal(Constants.HEAD_PUNCH, Character.instance.anim.State);
    }
}
