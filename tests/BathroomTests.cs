/*
 * Drives the bathroom and its toilet and tooth-brushing scenes through scripted clicks, drags and
 * holds, checking the bath need, coins and experience stored in PlayerPrefs. Tests follow each
 * full reward path, try to close early, and check the refusals once the bath need is high.
 */
using UnityEngine;
using Xunit;

public class BathroomTests : Game
{
    static float Bath => PlayerPrefs.GetFloat(Constants.BATHROOM_ENERGY);
    static int Coins => PlayerPrefs.GetInt(Constants.COINS);

    void LaunchIntoBathroom()
    {
        LaunchIntoLivingRoom();
        Do("click BathRoom", "wait 1");
    }

    [Fact]
    public void TheSpongeSoapsThePetTheShowerRinsesItForARewardAndCloseWorksOnceClean()
    {
        LaunchIntoBathroom();
        // The standing position is kept so the test can check that the shower lowers the pet by 4
        // units and that closing restores the exact spot.
        Vector3 standing = Character.instance.transform.position;
        // A second press during the transition starts no second shower.
        Do("click Shower", "click Shower", "wait 1");
        Assert.True(BathRoom.instance.isInShower);
        Assert.Equal(standing.y - 4, Character.instance.transform.position.y, 3);

        // Soaping alone leaves soap on the pet, and closing while soapy is ignored.
        Do("drag Sponge Character/Soap", "wait 0.5");
        Assert.False(ShowerTouchFollower.instance.isSoapClear);
        Do("click btnCloseShower", "wait 1");
        Assert.True(BathRoom.instance.isInShower);

        // Rinsing clears the soap and pays 5 coins, taking 100 to 105.
        Do("drag ShowerHead Character/Soap", "wait 1");
        Assert.True(ShowerTouchFollower.instance.isSoapClear);
        Assert.Equal(105, Coins);
        Assert.InRange(PlayerPrefs.GetInt(Constants.XP_LEVEL), 2, 3);
        Assert.InRange(Bath, 70, 79);

        // Drying with the towel plays the stars particle effect, after which close is accepted.
        Do("drag Towel Character");
        Assert.True(GameObject.Find("Stars").GetComponent<ParticleSystem>().isPlaying);
        Do("click btnCloseShower", "wait 1");
        Assert.False(BathRoom.instance.isInShower);
        Assert.Equal(standing, Character.instance.transform.position);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheShowerClosesByItselfWhenTheBathNeedIsFull()
    {
        LaunchIntoLivingRoom();
        // Starting at 90, a single rinse fills the bath need to 100. A second later the shower has
        // closed by itself with the sponge hidden, and a new shower is refused.
        PlayerPrefs.SetFloat(Constants.BATHROOM_ENERGY, 90);
        Do("click BathRoom", "wait 1", "click Shower", "wait 1", "drag Sponge Character/Soap", "drag ShowerHead Character/Soap");
        Assert.Equal(100f, Bath);
        Do("wait 1");
        Assert.False(BathRoom.instance.isInShower);
        Assert.False(BathRoom.instance.sponge.activeSelf);

        Do("click Shower", "wait 1");
        Assert.Contains("Can't shower anymore", Program.Show());
    }

    [Fact]
    public void TheToiletTakesThePetInForItsClipAndPays()
    {
        LaunchIntoBathroom();
        Do("click Toilet", "wait 1");
        Assert.Equal(Constants.TOILETROOM, Scene);
        ToiletDoor door = ToiletDoor.instance;
        Do("click Object02/Toilet(Clone)", "wait 0.5");
        Assert.True(door.doorClosed.activeSelf);
        // The pet is moved to x = 1000 while the door is closed and back once it opens.
        Assert.Equal(1000, Character.instance.transform.localPosition.x);
        // A second tap while the pet is in starts no second visit.
        Do("click Object02/Toilet(Clone)", "wait 2.5");
        Assert.False(door.doorClosed.activeSelf);
        Assert.NotEqual(1000, Character.instance.transform.localPosition.x);
        Assert.InRange(Bath, 70, 79);
        Assert.InRange(Coins, 103, 104);
        Assert.InRange(PlayerPrefs.GetInt(Constants.XP_LEVEL), 10, 14);

        // At 95 the toilet refuses use and the door stays open.
        PlayerPrefs.SetFloat(Constants.BATHROOM_ENERGY, 95);
        Do("wait 1", "click Object02/Toilet(Clone)", "wait 0.5");
        Assert.Contains("Cant use toilet anymore", Program.Show());
        Assert.False(door.doorClosed.activeSelf);

        Do("click CloseToilet", "wait 1");
        Assert.Equal(Constants.BATHROOM, Scene);
        // Returning plays the bathroom's transition circle from StartOn, and the bathroom's own
        // toilet button then refuses too.
        Assert.Equal("StartOn", AnimatorOf("BathRoom/bathroomTransitionCircle").State);
        Do("click Toilet", "wait 1");
        Assert.Contains("Can't go to the toilet anymore", Program.Show());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HoldingTheBrushOnTheTeethForFiveSecondsFillsTheBathNeedAndPaysOnce()
    {
        LaunchIntoBathroom();
        Do("click Brushing", "wait 1");
        Assert.Equal(Constants.BRUSHING_ROOM, Scene);
        // A hold under five seconds leaves the need at 50 with no reward. A 5.2-second hold brings
        // it to 75 and pays 5 coins, and another reaches 100 without paying again.
        Do("hold Toothbrush 4.5");
        Assert.Equal(50f, Bath);
        Do("hold Toothbrush 5.2", "wait 1");
        Assert.Equal(75f, Bath);
        Assert.Equal(105, Coins);
        Do("hold Toothbrush 5.2");
        Assert.Equal(100f, Bath);
        Assert.Equal(105, Coins);
        Do("click Close", "wait 1");
        Assert.Equal(Constants.BATHROOM, Scene);
        Assert.Empty(Engine.Exceptions);
    }
}
