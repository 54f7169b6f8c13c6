/*
 * Drives the furniture upgrade window and the placed pieces through clicks. Browsing a spot's
 * pieces changes the preview in that spot. Buying spends coins only when enough are held and the
 * level allows it. Closing puts the owned piece back, and a relaunch shows that the choice was
 * saved. Tapping a placed piece in each room leads to that piece's activity.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FurnitureTests : Game
{
    /// <summary>
    /// Both helpers throw if the path or child is missing. Piece reads the first child's name,
    /// which carries the (Clone) suffix that Unity gives instantiated prefabs.
    /// </summary>
    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
    static string Piece(string spot) => GameObject.Find("Furniture/" + spot).transform.GetChild(0).name;

    [Fact]
    public void TheWindowBrowsesBuysAndKeepsAPieceAndClosingRestoresThePreview()
    {
        LaunchIntoLivingRoom();
        Do("click FurnitureButton");
        Assert.True(UIButtonHandler.instance.furnitureUpgradeWindowPanel.activeSelf);
        Assert.False(UIButtonHandler.instance.UIButtons_Panel.activeSelf);
        Assert.False(Character.instance.gameObject.activeSelf);

        Do("click NextObject01");
        Assert.Equal("Corner Sofa", Text("Title/Text"));
        Assert.Equal("150", Text("Buy/Text"));
        Do("click Buy");
        Assert.Contains("You dont have enough coins to buy this item.", Program.Show());
        // The coins stay at the starting 100, because the sofa costs 150.
        Assert.Equal(100, PlayerPrefs.GetInt(Constants.COINS));

        PlayerPrefs.SetInt(Constants.COINS, 500);
        Do("click Buy");
        // 500 less the 150 price leaves 350, and the bought piece now reads CURRENT instead of a
        // price.
        Assert.Equal(350, PlayerPrefs.GetInt(Constants.COINS));
        Assert.Equal("CURRENT", Text("Buy/Text"));
        Do("click PreviousObject01");
        Assert.Equal("Sofa", Text("Title/Text"));
        Assert.Equal("SELECT", Text("Buy/Text"));
        Do("click PreviousObject01");
        Assert.Equal("Reach Level 2", Text("Title/Text"));
        // While browsing, the spot shows whichever piece is in view, even a locked one.
        Assert.Equal("Royal Sofa(Clone)", Piece("Object01"));

        Do("click Close", "wait 0.1");
        Assert.False(UIButtonHandler.instance.furnitureUpgradeWindowPanel.activeSelf);
        Assert.True(UIButtonHandler.instance.UIButtons_Panel.activeSelf);
        Assert.Equal(Constants.HAPPINES, Character.instance.anim.State);
        // Closing drops the previewed locked piece and puts the owned Corner Sofa back.
        Assert.Equal("Corner Sofa(Clone)", Piece("Object01"));

        Launch();
        Assert.Equal("Corner Sofa(Clone)", Piece("Object01"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALockedPieceIsRefusedBelowItsLevel()
    {
        LaunchIntoLivingRoom();
        PlayerPrefs.SetInt(Constants.COINS, 1000);
        Do("click FurnitureButton", "click PreviousObject01");
        // GameObject.Find returns only active objects, so finding Lock means the lock is shown.
        Assert.True(GameObject.Find("furnitureUpgradeWindowPanel/Lock") != null);
        Do("click Buy");
        Assert.Equal(1000, PlayerPrefs.GetInt(Constants.COINS));
        Assert.Equal("400", Text("Buy/Text"));

        // Raising the XP level and then stepping away and back refreshes the view. After that the
        // lock is gone and the 400 price is paid: 1000 less 400 is 600.
        PlayerPrefs.SetInt(Constants.XP_LEVEL, 200);
        Do("click NextObject01", "click PreviousObject01");
        Assert.True(GameObject.Find("furnitureUpgradeWindowPanel/Lock") == null);
        Do("click Buy");
        Assert.Equal(600, PlayerPrefs.GetInt(Constants.COINS));
    }

    [Fact]
    public void TappingAFurniturePieceStartsItsActivity()
    {
        LaunchIntoLivingRoom();
        Do("click Object05/Easel(Clone)", "wait 1");
        // The easel leads to the main menu scene, and the toy chest leads to the mini-games hub.
        Assert.Equal(Persistent.MAIN_MENU_SCENE_NAME, Scene);
        Do("scene LivingRoom", "click Object04/Toy Chest(Clone)", "wait 1");
        Assert.Equal(Constants.MINIGAMES, Scene);

        Do("scene BathRoom", "click Object03/Shower(Clone)", "wait 1");
        Assert.True(BathRoom.instance.isInShower);
        // Loading the bathroom again before each tap starts each check from a freshly loaded
        // scene.
        Do("scene BathRoom", "click Object02/Sink(Clone)", "wait 1");
        Assert.Equal(Constants.BRUSHING_ROOM, Scene);

        Do("scene BedRoom", "click Object03/Lamp(Clone)", "wait 0.5");
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.IS_SLEEPING));

        PlayerPrefs.SetInt(Constants.IS_SLEEPING, 0);
        Do("scene ToiletRoom", "click Object02/Toilet(Clone)", "wait 0.5");
        Assert.True(ToiletDoor.instance.doorClosed.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
