/*
 * Drives the HUD through clicks. The room buttons travel between rooms, and a locked room opens a
 * purchase dialog that spends coins only when enough are held. A bought room stays unlocked after
 * a relaunch. The settings and info panels toggle the sound and music and open store and policy
 * addresses. The free-coins panel pays after its video, and the fart button leaves a cloud for a
 * while. Program.Show gives the visible text, and Printed captures what the game writes.
 */
using UnityEngine;
using Xunit;

public class HudTests : Game
{
    /// <summary>
    /// Reads the Lock child of a room button. Transform.Find also finds inactive children, so
    /// activeSelf gives a real answer either way.
    /// </summary>
    static bool Locked(string room) => GameObject.Find("UIButtons_Panel/" + room).transform.Find("Lock").gameObject.activeSelf;

    [Fact]
    public void RoomButtonsTravelAndALockedRoomOnceBoughtStaysBought()
    {
        LaunchIntoLivingRoom();
        Do("click KitchenRoom", "wait 1");
        Assert.Equal(Constants.KITCHENROOM, Scene);

        Do("click GymRoom");
        Assert.Contains("Do you want to buy Gym Room for 1000", Program.Show());
        Do("click purchaseItemPanelNoButton", "wait 1");
        // Saying no closes the dialog, and the scene stays the kitchen because the gym is still
        // locked.
        Assert.Equal("Close", AnimatorOf("HUD/purchaseItemPanel").State);
        Assert.Equal(Constants.KITCHENROOM, Scene);

        PlayerPrefs.SetInt(Constants.COINS, 1500);
        Do("click GymRoom", "click purchaseItemPanelYesButton");
        // 1500 less the 1000 price leaves 500, and only the bought room unlocks.
        Assert.Equal(500, PlayerPrefs.GetInt(Constants.COINS));
        Assert.False(Locked(Constants.GYMROOM));
        Assert.True(Locked(Constants.STAGEROOM));

        Launch();
        Assert.False(Locked(Constants.GYMROOM));
        Do("click GymRoom", "wait 1");
        Assert.Equal(Constants.GYMROOM, Scene);
        // Clicking the button of the room already shown keeps the same scene.
        Do("click GymRoom", "wait 1");
        Assert.Equal(Constants.GYMROOM, Scene);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ABuyWithTooFewCoinsSpendsNothing()
    {
        LaunchIntoLivingRoom();
        Do("click StageRoom", "click purchaseItemPanelYesButton");
        Assert.Contains("You do not have enough money to buy Stage Room", Program.Show());
        // The coins stay at the starting 100 and the room stays locked, so clicking it again does
        // not leave the living room.
        Assert.Equal(100, PlayerPrefs.GetInt(Constants.COINS));
        Assert.True(Locked(Constants.STAGEROOM));
        Do("click StageRoom", "wait 1");
        Assert.Equal(Constants.LIVINGROOM, Scene);
    }

    [Fact]
    public void SettingsMuteTheSoundsAndTheMusicOpenTheAddressesAndExitQuits()
    {
        LaunchIntoLivingRoom();
        AudioSource pet = Character.instance.audioSource, music = AudioManager.instance.GetComponent<AudioSource>();
        var printed = Printed();
        Do("click Settings");
        Assert.Equal(Constants.OPEN_PANEL, AnimatorOf("HUD/settingsPanel").State);

        Do("click Sound");
        // The sound toggle mutes only the pet's source; the music source stays at full volume.
        Assert.Equal(0, pet.volume);
        Assert.Equal(1, music.volume);
        Assert.Equal(UIButtonHandler.instance.spriteSoundOff, GameObject.Find("UIButtons_Panel/Sound").GetComponent<UnityEngine.UI.Image>().sprite);
        Do("click Sound");
        Assert.Equal(1, pet.volume);
        Assert.Equal(UIButtonHandler.instance.spriteSoundOn, GameObject.Find("UIButtons_Panel/Sound").GetComponent<UnityEngine.UI.Image>().sprite);

        Do("click Music");
        // The music toggle stops and restarts playback, and the volume is left as it was.
        Assert.False(music.isPlaying);
        Do("click Music");
        Assert.True(music.isPlaying);

        Do("click Info");
        Assert.Equal(Constants.OPEN_PANEL, AnimatorOf("HUD/infoPanel").State);
        Do("click Rate", "click MoreApps", "click PrivacyPolicy");
        Assert.Contains("Opened URL: https://play.google.com/store/apps/details?id=" + Application.identifier, printed.ToString());
        Assert.Contains("Opened URL: https://play.google.com/store/apps/developer?id=", printed.ToString());
        Assert.Contains("privacy-policy", printed.ToString());

        Do("click Exit", "click ExitYes");
        Assert.True(Application.quitRequested);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FreeCoinsPlayAVideoAndPayAHundred()
    {
        LaunchIntoLivingRoom();
        Do("click FreeCoins");
        Assert.Equal("Open", AnimatorOf("HUD/advertisementPanel").State);
        Do("click advertisementPanel/Yes", "wait 2");
        // Watching the video pays 100, so the starting 100 becomes 200. Declining the second offer
        // pays nothing.
        Assert.Equal(200, PlayerPrefs.GetInt(Constants.COINS));
        Assert.Contains("Text Wallet/coinText: 200", Program.Show());
        Do("click FreeCoins", "click advertisementPanel/No", "wait 2");
        Assert.Equal(200, PlayerPrefs.GetInt(Constants.COINS));
    }

    [Fact]
    public void TheFartLeavesACloudForTenSecondsAndAsleepThePetAsksToBeWoken()
    {
        LaunchIntoLivingRoom();
        Do("click Fart");
        Assert.Equal(Constants.FART, Character.instance.anim.State);
        Assert.Contains("fart", AudioLog.Played);
        Assert.NotNull(Object.FindObjectOfType<Fart>());
        Do("wait 10");
        // After ten seconds of waiting, the cloud object is gone.
        Assert.Null(Object.FindObjectOfType<Fart>());

        PlayerPrefs.SetInt(Constants.IS_SLEEPING, 1);
        // With the sleeping flag set, the fart is refused and a prompt asks to wake the pet.
        Do("click Fart");
        Assert.Contains("Text HUD/purchaseItemPanelTitle: Wake me up", Program.Show());
    }
}
