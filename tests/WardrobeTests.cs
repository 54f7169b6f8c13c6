/*
 * Opens the wardrobe from the living room with set coins and XP, then clicks section, browse and
 * Buy buttons. It checks the title and price texts, the objects worn under Character, the body
 * texture and the "Wardrobe_<section>_main" keys. LaunchIntoWardrobe writes coins and XP after the
 * living-room launch and before the wardrobe opens, so they apply to the purchases made there.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WardrobeTests : Game
{
    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
    /// <summary>
    /// Worn pieces are instantiated, so Unity adds "(Clone)" to their names.
    /// </summary>
    static string Worn(string root) => GameObject.Find("Character/" + root).transform.GetChild(0).name;
    /// <summary>
    /// It reads the name of the first material's main texture, which is how the outfit and costume
    /// show.
    /// </summary>
    static string Body => WardrobeUtils.instance.bodyTexture.materials[0].mainTexture.name;
    static bool Feet => GameObject.Find("Character/leftFoot") != null;

    void LaunchIntoWardrobe(int coins, int xp = 0)
    {
        LaunchIntoLivingRoom();
        PlayerPrefs.SetInt(Constants.COINS, coins);
        PlayerPrefs.SetInt(Constants.XP_LEVEL, xp);
        Do("click Wardrobe", "wait 0.5");
    }

    [Fact]
    public void SectionsBrowseWithWrapAroundAndBuyingWearsAndKeepsAPiece()
    {
        // 100 coins is exactly the Cap's price, so the later Buy leaves 0.
        LaunchIntoWardrobe(100);
        Assert.Equal(Constants.WARDROBE, Scene);
        Do("click ButtonHats");
        Assert.Equal("Cap", Text("Title/Text"));
        Assert.Equal("100", Text("Buy/Text"));
        // Browsing a piece puts it on the character before it is bought.
        Assert.Equal("Cap(Clone)", Worn(Constants.HATS));
        Do("click NextCloth");
        Assert.Equal("Reach Level 2", Text("Title/Text"));
        Assert.True(GameObject.Find("Canvas/Lock") != null);
        // Next past the last piece wraps to None. The two Previous clicks at 315 go back through
        // the locked piece to the Cap.
        Do("click NextCloth");
        Assert.Equal("None", Text("Title/Text"));
        Assert.Equal("CURRENT", Text("Buy/Text"));
        Do("click PreviousCloth", "click PreviousCloth", "click Buy", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.COINS));
        Assert.Equal("CURRENT", Text("Buy/Text"));
        Assert.Equal(Constants.EXCITEMENT, Character.instance.anim.State);
        Assert.Equal("0", Text("Canvas/Coins"));

        // With 0 coins the glasses purchase fails: the price stays shown and the key stays 0.
        Do("click ButtonGlasses", "click Buy");
        Assert.Equal("100", Text("Buy/Text"));
        Assert.Equal(0, PlayerPrefs.GetInt("Wardrobe_Glasses_1_main"));

        Do("click ButtonHair", "click PreviousCloth");
        Assert.Equal("None", Text("Title/Text"));
        Assert.Equal("None(Clone)", Worn(Constants.HAIR));

        Do("click ButtonFootwear");
        Assert.True(Feet);
        // Footwear None removes the feet object.
        Do("click PreviousCloth");
        Assert.False(Feet);
        Do("click Back", "wait 0.5");
        Assert.Equal(Constants.LIVINGROOM, Scene);
        // The bought Cap is still worn after going back.
        Assert.Equal("Cap(Clone)", Worn(Constants.HATS));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ACostumeTakesOffTheOutfitAndTheOtherWayRound()
    {
        LaunchIntoWardrobe(1000, 100);
        Do("click ButtonOutfit", "click Buy");
        Assert.Equal("Sailor Outfit", Body);
        Assert.Equal(1, PlayerPrefs.GetInt("Wardrobe_Outfit_main"));

        // A costume that can't be paid for leaves the outfit chosen.
        PlayerPrefs.SetInt(Constants.COINS, 0);
        Do("click ButtonCostumes", "click Buy");
        Assert.Equal(1, PlayerPrefs.GetInt("Wardrobe_Outfit_main"));
        PlayerPrefs.SetInt(Constants.COINS, 850);

        Do("click Buy");
        Assert.Equal("Pirate", Body);
        Assert.Equal("Pirate(Clone)", Worn(Constants.HATS));
        Assert.True(Feet);
        // Buying a costume deletes the outfit key. Buying the outfit at 363 deletes the costume
        // key.
        Assert.False(PlayerPrefs.HasKey("Wardrobe_Outfit_main"));

        // Leaving Costumes takes the costume off.
        Do("click ButtonSkins");
        Assert.Equal("Basic Outfit", Body);
        Assert.Equal("None(Clone)", Worn(Constants.HATS));
        Do("click ButtonOutfit", "click Buy");
        Assert.Equal("Sailor Outfit", Body);
        Assert.False(PlayerPrefs.HasKey("Wardrobe_Costumes_main"));
        // From 850, the costume and the outfit bought again leave 550.
        Assert.Equal(550, PlayerPrefs.GetInt(Constants.COINS));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALockedPieceIsRefusedBelowItsLevel()
    {
        LaunchIntoWardrobe(1000, 100);
        Do("click ButtonSkins", "click NextCloth");
        Assert.Equal("Reach Level 2", Text("Title/Text"));
        Do("click Buy");
        // The locked piece costs nothing. The piece before it takes 200, from 1000 to 800.
        Assert.Equal(1000, PlayerPrefs.GetInt(Constants.COINS));
        Do("click PreviousCloth", "click Buy");
        Assert.Equal(800, PlayerPrefs.GetInt(Constants.COINS));
    }

    [Fact]
    public void TheSavedClothesAreWornInTheRoomsAndTheBathroomTakesOffHatAndGlasses()
    {
        LaunchIntoLivingRoom();
        // It saves index 1 for six sections and relaunches, so the rooms dress the character from
        // PlayerPrefs.
        foreach (var (section, index) in new[] { ("Hats", 1), ("Glasses", 1), ("Outfit", 1), ("Skins", 1), ("Hair", 1), ("Footwear", 1) })
            PlayerPrefs.SetInt("Wardrobe_" + section + "_main", index);
        Launch();
        Assert.Equal("Cap(Clone)", Worn(Constants.HATS));
        Assert.Equal("Sunglasses(Clone)", Worn(Constants.GLASSES));
        Assert.Equal("Brown Bob Hairstyle(Clone)", Worn(Constants.HAIR));
        Assert.True(Feet);
        Assert.Equal("Sailor Outfit", Body);
        // The hair shares the head's first bone, so it is bound to the head's skeleton.
        Assert.Equal(WardrobeUtils.instance.head.GetComponent<SkinnedMeshRenderer>().bones[0],
            GameObject.Find("Character/Hair").GetComponentInChildren<SkinnedMeshRenderer>().bones[0]);

        // The bathroom takes off the hat and glasses and shows the Basic Outfit.
        Do("click BathRoom", "wait 1");
        Assert.Equal("None(Clone)", Worn(Constants.HATS));
        Assert.Equal("None(Clone)", Worn(Constants.GLASSES));
        Assert.Equal("Basic Outfit", Body);
        Do("click BedRoom", "wait 1");
        // In the bedroom the Cap comes back, but the Basic Outfit stays.
        Assert.Equal("Cap(Clone)", Worn(Constants.HATS));
        Assert.Equal("Basic Outfit", Body);
        Assert.Empty(Engine.Exceptions);
    }
}
