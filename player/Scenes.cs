// The scenes' layouts: the objects, components and references each scene's scripts need.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Layout;

public static class Scenes
{
    public static bool DeveloperObjects;

    public static void Register()
    {
        SceneManager.AddLayout(Constants.SPLASH, Splash);
        SceneManager.AddLayout(Constants.FIRST_START_SCENE, FirstStart);
        SceneManager.AddLayout(Constants.LIVINGROOM, LivingRoomScene);
        SceneManager.AddLayout(Constants.KITCHENROOM, KitchenRoomScene);
        SceneManager.AddLayout(Constants.FOOD_SHOP, FoodShopScene);
        SceneManager.AddLayout(Constants.BATHROOM, BathRoomScene);
        SceneManager.AddLayout(Constants.TOILETROOM, ToiletRoomScene);
        SceneManager.AddLayout(Constants.BRUSHING_ROOM, BrushingTeethRoom);
        SceneManager.AddLayout(Constants.BEDROOM, BedRoomScene);
        SceneManager.AddLayout(Constants.GYMROOM, GymRoomScene);
        SceneManager.AddLayout(Constants.STAGEROOM, StageRoomScene);
        SceneManager.AddLayout(Constants.PLAYGROUNDROOM, () => Room());
        SceneManager.AddLayout(Constants.LEVELS_ROOM, LevelsRoomScene);
        SceneManager.AddLayout(Constants.WARDROBE, WardrobeScene);
        SceneManager.AddLayout(Constants.GROWING_UP_ROOM, GrowingUpRoom);
        SceneManager.AddLayout(Constants.PUZZLE, Puzzle);
        SceneManager.AddLayout(Constants.MINIGAMES, MiniGamesScene);
        // Mini games 1, 2, 4 and 5 have no scripts here: their scenes are empty.
        foreach (string game in new[] { Constants.MINI_GAME_1, Constants.MINI_GAME_2, Constants.MINI_GAME_4, Constants.MINI_GAME_5 }) SceneManager.AddLayout(game, Scene);
        SceneManager.AddLayout(MiniGame3Scenes.MINI_GAME_3_MENU_SCENE, MiniGame3Menu);
        SceneManager.AddLayout(MiniGame3Scenes.MINI_GAME_3_LEADERBOARD_SCENE, MiniGame3Leaderboard);
        SceneManager.AddLayout(MiniGame3Scenes.MINI_GAME_3_LOADING_SCENE, () => { Scene(); Add<MiniGame3_Loading>("Loading"); });
        SceneManager.AddLayout(MiniGame3Scenes.MINI_GAME_3_HOWTO_SCENE, MiniGame3BackToMenu);
        SceneManager.AddLayout(MiniGame3Scenes.MINI_GAME_3_GAMEOVER_SCENE, MiniGame3BackToMenu);
        SceneManager.AddLayout(MiniGame3Scenes.MINI_GAME_3_GAME_SCENE, MiniGame3Game);
        SceneManager.AddLayout(Persistent.MAIN_MENU_SCENE_NAME, ColoringBookMainMenu);
        SceneManager.AddLayout(Persistent.CHOOSE_PIC_SCENE_NAME, ColoringBookChoosePicture);
        SceneManager.AddLayout(Persistent.PAINT_PIC_SCENE_NAME, ColoringBookColoring);
        SceneManager.AddLayout(Persistent.DONE_PIC_SCENE_NAME, ColoringBookDonePicture);
        SceneManager.AddLayout(Persistent.GALLERY_SCENE_NAME, ColoringBookGallery);
        Resources.AddAsset("Textures/Furnitures/", FurniturePiece);
        Resources.AddAsset("Textures/Foods/", path => Sprite.Blank(path));
        // The coloring book's mixer: one asset for all its scenes, at full volume.
        Resources.AddAsset("ColoringBookMixer", path =>
        {
            var mixer = new UnityEngine.Audio.AudioMixer();
            mixer.defaults["backgroundVol"] = mixer.defaults["sfxVol"] = 0;
            return mixer;
        });
        foreach (string worn in new[] { "Clothes/Hats/", "Clothes/Glasses/", "Clothes/Hair/", "Clothes/Costumes/Hats/" }) Resources.AddAsset(worn, Clothes);
        // The coloring book's pictures, with the canvas's size: a blank white page, and an outline
        // with no lines over it.
        Resources.AddAsset(Persistent.IMAGEPREFIX + "*", path => Blank(720, 1200, path.EndsWith(Persistent.OUTLINESUFFIX) ? Color.clear : Color.white));
    }

    // The first scene, with the managers that keep themselves across loads.
    static void Splash()
    {
        Root = null;
        Obj("Splash").AddComponent<SplashScene>();
        Fill(Obj("AudioManager").AddComponent<AudioManager>());
        Obj("EnergyHandler").AddComponent<EnergyHandler>();
        Obj("XpLevel").AddComponent<XpLevel>();
        GameObject ads = new GameObject("AdvertisementManager", typeof(RectTransform));
        ads.AddComponent<Canvas>();
        Fill(ads.AddComponent<AdvertisementManager>());
        if (DeveloperObjects)
        {
            Obj("Test").AddComponent<Test>();
            Fill(Obj("Screenshot").AddComponent<Screenshot>());
        }
    }

    static void FirstStart()
    {
        Scene();
        FirstStartScene scene = Add<FirstStartScene>("FirstStartScene");
        scene.babyAnimator = Add<Animator>("Baby");
        // The baby's waking animation.
        scene.babyAnimator.stateLengths["Idle"] = 6f;
        scene.fadeStart = Add<Image>("Fade");
        scene.cradleMoving = Add<AudioSource>("CradleMoving", scene.transform);
        scene.cradleShake = Add<AudioSource>("CradleShake", scene.transform);
        Fill(scene);
    }

    // A room: the HUD and the pet.
    static Character Room()
    {
        Scene();
        Hud();
        return Pets();
    }

    // A room with its script: the room's buttons, what its inspector gives it, and the furniture
    // window, which the room's handler opens.
    static T Room<T>(System.Func<T, UnityAction> furnitureButton) where T : MonoBehaviour
    {
        Room();
        T room = null;
        // The furniture comes first, so that its pieces are in place when the room's script starts.
        Furniture(() => furnitureButton(room)());
        room = Add<T>(typeof(T).Name);
        Buttons(room, Root, "OnButton_", "OnButton_FurnitureButton");
        Fill(room);
        return room;
    }

    // The kitchen: the table of owned foods between two arrows, the potion cabinet with its
    // potions, and the pet's mouth, where a food dragged into "Range" opens it and into "Collider"
    // is eaten.
    static void KitchenRoomScene()
    {
        KitchenRoom room = Room<KitchenRoom>(r => r.OnButton_FurnitureButton);
        foreach (string button in new[] { "FoodShop", "PotionShop" }) Root.Find(button).SetParent(room.panelButtons.transform, false);
        room.panelButtons.transform.SetParent(Root, false);
        room.panelButtons.SetActive(true);
        UIButtonHandler hud = Object.FindObjectOfType<UIButtonHandler>();
        hud.potionCabinet.AddComponent<Animator>();
        foreach (GameObject potion in new[] { hud.potionHungryButton, hud.potionEnergyButton, hud.potionMaxButton }) potion.transform.SetParent(hud.potionCabinet.transform, false);
        hud.potionCabinet.SetActive(true);

        Transform mouth = GameObject.Find("Character").transform;
        room.colliderRange = Obj("Range", mouth);
        room.colliderRange.transform.localPosition = new Vector3(0, 1.8f, 0);
        room.colliderRange.AddComponent<BoxCollider2D>().size = new Vector2(2.5f, 2.5f);
        room.colliderRange.GetComponent<BoxCollider2D>().isTrigger = true;
        GameObject collider = Obj("Collider", mouth);
        collider.transform.localPosition = room.colliderRange.transform.localPosition;
        collider.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
        collider.GetComponent<BoxCollider2D>().isTrigger = true;

        FoodUtils food = Add<FoodUtils>("FoodUtils");
        food.inventoryFoodList = Resources.Load<InventoryFoodList>("InventoryFoodList");
        food.foodsParent = Obj("Foods");
        food.foodPositions = Enumerable.Range(0, 5).Select(i => Obj("FoodPosition" + i, food.foodsParent.transform)).ToArray();
        for (int i = 0; i < 5; i++) food.foodPositions[i].transform.position = new Vector3(-4 + 2 * i, -3.5f, 0);
        // A food: its Food data on the root, the part that is dragged, its picture and its count.
        food.foodPrefab = Engine.Asset(() =>
        {
            GameObject prefab = Obj("Food");
            GameObject touch = Obj("Touch", prefab.transform);
            touch.AddComponent<BoxCollider2D>();
            touch.AddComponent<Rigidbody2D>().isKinematic = true;
            touch.AddComponent<FoodTouchFollower>();
            Obj("Picture", prefab.transform).AddComponent<Image>();
            Obj("Count", prefab.transform).AddComponent<Text>();
            return prefab;
        });
        Buttons(food, Root, "OnButton");
        food.buttonFoodShopNoMoreFood = Button("NoMoreFood", Root, room.OnButton_FoodShop).gameObject;
        food.buttonFoodShopNoMoreFood.SetActive(false);
    }

    // The food shop: the category list with its locks, a panel of buy buttons for each category,
    // the coins, the message panel, Back, and the path a bought food bounces along into the basket.
    static void FoodShopScene()
    {
        Scene();
        FoodShop shop = Add<FoodShop>("FoodShop", Root);
        shop.gameObject.AddComponent<AudioSource>();
        shop.inventoryFoodList = Resources.Load<InventoryFoodList>("InventoryFoodList");
        shop.panelBackground = UI("panelBackground", shop.transform);
        Buttons(shop, shop.panelBackground.transform, "OnButton_", "OnButton_BuyFood", "OnButton_ClosePanelFood", "OnButton_Ok");
        Button("Back", shop.transform, shop.OnButton_ClosePanelFood);
        foreach (var (category, lockButton) in new (string, string)[] { ("Fruits", "buttonsFruitsShop"), ("MainMeal", "buttonMainMealShop"), ("CandyFood", "buttonCandyShop"), ("Drinks", "buttonDrinksShop") })
        {
            Button button = shop.panelBackground.transform.Find(category).GetComponent<Button>();
            UI("Lock", button.transform);
            typeof(FoodShop).GetField(lockButton).SetValue(shop, button);
        }
        foreach (string category in new[] { "BabyFood", "FruitsAndVegetables", "MainMeal", "CandyFood", "Drinks" })
        {
            // Active at the start, as FoodShop.Start fills the buttons it finds in them, and hidden
            // once it has; a slot for each food of the category.
            GameObject panel = UI("panel" + category, shop.transform);
            Engine.After(0, () => panel.SetActive(false));
            typeof(FoodShop).GetField("panel" + category).SetValue(shop, panel);
            GameObject[] buttons = Enumerable.Range(0, shop.inventoryFoodList.itemList.Count(food => food.foodCategory == category)).Select(i =>
            {
                GameObject slot = UI(category + i, panel.transform);
                Add<Text>("Price", Button("Buy", slot.transform, shop.OnButton_BuyFood).transform);
                return slot;
            }).ToArray();
            typeof(FoodShop).GetField("buttons" + category).SetValue(shop, buttons);
        }
        shop.panelMessage = UI("panelMessage", shop.transform);
        shop.panelMessage.AddComponent<Animator>();
        Add<Text>("Text", shop.panelMessage.transform);
        Button("Ok", shop.panelMessage.transform, shop.OnButton_Ok);
        // The path runs from above the buttons down into the basket at the bottom.
        shop.positions = new[] { Screen.height + 100f, Screen.height / 2f, 100f }.Select((y, i) =>
        {
            Transform position = UI("Path" + i, shop.transform).transform;
            position.position = new Vector3(Screen.width / 2f, y, 0);
            return position;
        }).ToArray();
        shop.prefabJumpingFood = Engine.Asset(() => new GameObject("JumpingFood", typeof(SpriteRenderer)));
        Fill(shop);
    }

    // The bathroom seen from further away: the tub, whose water is its first child's first child,
    // the shower with its head up on the wall, the sponge, the towel, the soap spots on the pet and
    // the close button.
    static void BathRoomScene()
    {
        BathRoom room = Room<BathRoom>(r => r.OnButton_FurnitureButton);
        Camera.main.orthographicSize = 12;
        TransitionCircle(room.bathroomTransitionCircle);
        // The sink hides during the shower; the shower's picture is the piece on Object03.
        room.bathroomFurniture = new[] { GameObject.Find("Object02") };
        room.showerParent = GameObject.Find("Object03");
        room.shower.AddComponent<Image>();
        room.shower.SetActive(false);
        Add<Image>("Wall", room.wallParent.transform);
        room.imageCorner.gameObject.SetActive(false);
        GameObject water = Obj("Water", Obj("Tub", room.bathtubObject.transform).transform);
        water.AddComponent<Canvas>();
        water.AddComponent<Image>();
        water.SetActive(false);
        Button(room.btnCloseShower, room.OnButton_CloseShower).gameObject.SetActive(false);
        room.spongePlate.SetActive(false);

        room.sponge = Gizmo("Sponge", GizmoTouchFollower.gizmo.Sponge, new Vector3(-6, -6, -1));
        room.sponge.AddComponent<Rigidbody>().isKinematic = true;
        room.sponge.GetComponent<BoxCollider>().isTrigger = true;
        room.sponge.SetActive(false);
        Gizmo("Towel", GizmoTouchFollower.gizmo.Towel, new Vector3(6, -6, -1)).GetComponent<GizmoTouchFollower>().Stars = Add<ParticleSystem>("Stars");

        GameObject head = Obj("ShowerHead");
        head.transform.position = new Vector3(-6, 10, -1);
        head.AddComponent<BoxCollider>();
        head.AddComponent<AudioSource>();
        ShowerTouchFollower shower = head.AddComponent<ShowerTouchFollower>();
        shower.ShowerWater = Add<ParticleSystem>("ShowerWater", head.transform).gameObject;

        // The soap spots on the pet's body, which the sponge soaps and the water rinses.
        GameObject soap = Obj("Soap", GameObject.Find("Character").transform);
        soap.transform.localPosition = new Vector3(0, 1, 0);
        for (int i = 0; i < 2; i++)
        {
            GameObject spot = Obj("Spot" + i, soap.transform);
            spot.transform.localPosition = new Vector3(-0.3f + 0.6f * i, 0, 0);
            spot.AddComponent<SpriteRenderer>();
            spot.AddComponent<Animator>();
            spot.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 1);
            spot.GetComponent<BoxCollider>().isTrigger = true;
            spot.layer = 2;
            spot.AddComponent<Paste>();
        }
        soap.AddComponent<Soap>();
    }

    // A thing to drag in the bathroom: the sponge or the towel.
    static GameObject Gizmo(string name, GizmoTouchFollower.gizmo kind, Vector3 position)
    {
        GameObject gizmo = Obj(name);
        gizmo.transform.position = position;
        gizmo.AddComponent<BoxCollider>();
        gizmo.AddComponent<AudioSource>();
        gizmo.AddComponent<GizmoTouchFollower>().Gizmo = kind;
        return gizmo;
    }

    // The circle that closes over the bathroom and the toilet as one leads to the other.
    static void TransitionCircle(GameObject circle)
    {
        circle.AddComponent<Image>();
        circle.AddComponent<Animator>();
    }

    // The toilet: the door that closes on the pet, the seat being the furniture spot Object02, the
    // finger that points at it, and Close back to the bathroom.
    static void ToiletRoomScene()
    {
        ToiletRoom room = Room<ToiletRoom>(r => r.OnButton_FurnitureButton);
        TransitionCircle(room.bathroomTransitionCircle);
        room.gameObject.AddComponent<AudioSource>();
        room.buttonBathroom = Root.Find("CloseToilet").gameObject;
        room.buttonFurnitureWindow = Object.FindObjectOfType<UIButtonHandler>().furnitureButton;
        ToiletDoor door = Add<ToiletDoor>("ToiletDoor");
        door.doorClosed = UI("DoorClosed", door.transform);
        door.doorClosed.SetActive(false);
    }

    // Tooth brushing: the brush whose "BoxCollider" is held, its animator, the toothpaste, the
    // coins it pays and Close back to the bathroom.
    static void BrushingTeethRoom()
    {
        Scene();
        Wallet();
        BrushingTeethRoom room = Add<BrushingTeethRoom>("BrushingTeethRoom");
        room.transitionCircle = Add<Animator>("TransitionCircle");
        Buttons(room, Root);
        ToothbrushMover brush = Add<ToothbrushMover>("Toothbrush");
        brush.layerMask = ~0;
        brush.anim = brush.gameObject.AddComponent<Animator>();
        brush.audioSource = brush.gameObject.AddComponent<AudioSource>();
        Obj("BoxCollider", brush.transform).AddComponent<BoxCollider>().size = new Vector3(3, 1, 1);
        Fill(brush);
    }

    // The bedroom: the dark overlay, the sleep particles, the countdown panel with its text and
    // Skip, and the fireplace. The pet rests by the bed, and its Sleep bool holds it asleep.
    static void BedRoomScene()
    {
        BedRoom room = Room<BedRoom>(r => r.OnButton_FurnitureButton);
        room.gameObject.AddComponent<AudioSource>();
        Animator pet = GameObject.Find("Character").GetComponent<Animator>();
        pet.restingState = Constants.SLEEPING_IDLE;
        pet.boolStates[Constants.SLEEP] = Constants.SLEEP;
        room.panelSkipSleep.SetActive(true);
        room.textSleepTimer.transform.SetParent(room.panelSkipSleep.transform, false);
        Root.Find("SkipSleep").SetParent(room.panelSkipSleep.transform, false);
        room.particlesGramophoneNotes.SetActive(false);

        Fireplace fireplace = Fill(Add<Fireplace>("Fireplace", Root));
        fireplace.fire.AddComponent<Image>();
        fireplace.fire.AddComponent<SpriteAnimator>().frames = new[] { Sprite.Blank("Fire1"), Sprite.Blank("Fire2"), Sprite.Blank("Fire3") };
        Button(fireplace.gameObject, fireplace.OnButton_Fireplace);
    }

    // A room's button that the HUD keeps locked until its item is bought: the lock is its child 0.
    static GameObject Unlockable(GameObject placeholder, GameObject button)
    {
        Object.DestroyImmediate(placeholder);
        UI("Lock", button.transform).transform.SetAsFirstSibling();
        return button;
    }

    // The gym: the workouts, the treadmill shown while running, and the fade.
    static void GymRoomScene()
    {
        GymRoom room = Room<GymRoom>(r => r.OnButton_FurnitureButton);
        room.tredmillObj.SetActive(false);
        UIButtonHandler hud = Object.FindObjectOfType<UIButtonHandler>();
        hud.runningButton = Unlockable(hud.runningButton, room.buttonRunning);
    }

    // The stage: the flute, which is bought first, the dance, the wardrobe and the fade.
    static void StageRoomScene()
    {
        StageRoom room = Room<StageRoom>(r => r.OnButton_FurnitureButton);
        Object.DestroyImmediate(room.buttonInstrument);
        room.buttonInstrument = Root.Find("Flute").gameObject;
        UIButtonHandler hud = Object.FindObjectOfType<UIButtonHandler>();
        hud.instrumentButton = Unlockable(hud.instrumentButton, room.buttonInstrument);
    }

    // The wheel's ten slots, from the most common prize at slot 0 to the legendary one at slot 1;
    // slots 6 and 8 hold the coins paid for a potion already owned.
    static readonly Prize.Reward[] WheelSlots =
    {
        Prize.Reward.coin50, Prize.Reward.coin1000, Prize.Reward.potionHungry, Prize.Reward.coin1, Prize.Reward.potionMax,
        Prize.Reward.coin100, Prize.Reward.coin250, Prize.Reward.lunchbox, Prize.Reward.coin500, Prize.Reward.potionSleep,
    };

    static void LivingRoomScene()
    {
        Character character = Room();
        LivingRoom room = Add<LivingRoom>("LivingRoom");
        // The wheel of fortune, hidden until a gift opens it, with its own buttons.
        room.wheelOfFortune = UI("wheelOfFortune");
        room.wheelOfFortune.SetActive(false);
        Transform wheel = room.wheelOfFortune.transform;
        room.buttonSpin = Button("Spin", wheel, room.OnButton_Spin).gameObject;
        room.wheelToRotate = UI("wheelToRotate", wheel);
        // The prize panel grows in after a spin.
        room.panelPrizeReceived = UI("panelPrizeReceived");
        room.panelPrizeReceived.transform.localScale = Vector3.zero;
        Transform prizePanel = room.panelPrizeReceived.transform;
        Button("SpinAgain", prizePanel, room.OnButton_SpinAgain);
        Button("CloseWheelOfFortune", prizePanel, room.OnButton_CloseWheelOfFortune);
        room.imagePrize = Add<Image>("imagePrize", prizePanel);
        room.textPrize = Add<Text>("textPrize", prizePanel);
        // The room's own buttons, hidden while the furniture window is open.
        room.roomSpecificCanvas = UI("roomSpecificCanvas");
        Transform canvas = room.roomSpecificCanvas.transform;
        Buttons(room, canvas, "OnButton_", "OnButton_Spin", "OnButton_SpinAgain", "OnButton_CloseWheelOfFortune", "OnButton_FurnitureButton");
        room.gift = Add<GiftAnimation>("Gift");
        room.gift.transform.position = new Vector3(0, -3, 0);
        room.gift.gameObject.AddComponent<Animator>();
        room.gift.gameObject.AddComponent<BoxCollider>();
        room.prizes = WheelSlots.Select((reward, slot) =>
        {
            Prize prize = Add<Prize>("Prize" + slot, wheel);
            prize.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Blank(reward.ToString());
            prize.reward = reward;
            prize.foodList = Resources.Load<InventoryFoodList>("InventoryFoodList");
            return prize;
        }).ToArray();
        // The animations strip opens by its animator; its buttons play the pet's instruments and dances.
        room.panelAnimations = UI("panelAnimations", canvas);
        room.panelAnimations.AddComponent<Animator>();
        Buttons(character, room.panelAnimations.transform, "On_", "On_Fart");
        Fill(room);
        room.balloon_Pop.SetActive(false);
        room.spider.SetActive(false);
        room.spiderWeb.AddComponent<LineRenderer>();
        room.spiderWeb.AddComponent<SpiderWeb>().spider = room.spider;
        room.spiderWeb.SetActive(false);
        room.webSwingPositions = new[] { Obj("WebSwing1", room.transform).transform, Obj("WebSwing2", room.transform).transform };

        // The ball to throw, on the floor.
        GameObject floor = Obj("Floor");
        floor.transform.position = new Vector3(0, -4.5f, 0);
        floor.AddComponent<BoxCollider>().size = new Vector3(40, 1, 1);
        GameObject ball = Obj("Ball");
        ball.transform.position = new Vector3(-3, -3.5f, 0);
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<BoxCollider>();
        ball.AddComponent<AudioSource>();
        ball.AddComponent<GizmoTouchFollower>().Gizmo = GizmoTouchFollower.gizmo.Ball;
        Furniture(room.OnButton_FurnitureButton);

        RateMe rate = Add<RateMe>("RateMe", canvas);
        Buttons(rate, rate.transform);
    }

    // The room HUD: UIButtonHandler with its panels, room buttons and level map, the wallet and
    // the pet's speech balloon.
    static void Hud()
    {
        UIButtonHandler hud = Add<UIButtonHandler>("HUD");
        // The HUD's buttons, which hide while the furniture window is open. The purchase panel's
        // buttons get their listeners from the handler's code, and the furniture button calls the
        // room's handler.
        hud.UIButtons_Panel = UI("UIButtons_Panel", hud.transform);
        Transform buttons = hud.UIButtons_Panel.transform;
        Buttons(hud, buttons, "OnButton_", "OnButton_PurchaseItemOK", "OnButton_PurchaseItemNO", "OnButton_FurnitureUpgrade");
        hud.furnitureButton = Button("FurnitureButton", buttons, null).gameObject;
        var rooms = new (string scene, string field)[]
        {
            (Constants.LIVINGROOM, "livingRoomButton"), (Constants.KITCHENROOM, "kitchenRoomButton"), (Constants.BATHROOM, "bathRoomButton"),
            (Constants.BEDROOM, "bedRoomButton"), (Constants.GYMROOM, "gymRoomButton"), (Constants.PLAYGROUNDROOM, "playgroundRoomButton"),
            (Constants.STAGEROOM, "stageRoomButton"),
        };
        foreach (var (scene, field) in rooms)
        {
            Button b = Button(scene, buttons, () => UIButtonHandler.instance.OnButton_LoadLevel(scene));
            UI("Icon", b.transform).AddComponent<Image>();
            UI("Energy", b.transform).AddComponent<Text>();
            UI("EnergyFill", b.transform).AddComponent<Image>();
            UI("Lock", b.transform);
            typeof(UIButtonHandler).GetField(field).SetValue(hud, b.gameObject);
        }
        hud.xpLevelPanel = UI("xpLevelPanel", hud.transform);
        hud.xpLevelPanel.SetActive(false);
        hud._sr = Add<ScrollRect>("LevelMap", hud.xpLevelPanel.transform);
        hud._sr.content = (RectTransform)UI("Content", hud._sr.transform).transform;
        hud.levels = new RectTransform[61];
        for (int i = 0; i < hud.levels.Length; i++)
        {
            hud.levels[i] = (RectTransform)UI("Level" + i, hud._sr.content).transform;
            UI("Number", hud.levels[i]).AddComponent<Text>().text = i.ToString();
            UI("Lock", hud.levels[i]);
        }
        hud.scrollRectContent = Obj("RoomButtons", hud.transform).transform;
        hud.LoadingRaycaster = LoadingBar(hud.transform);
        hud.inventoryList = Resources.Load<InventoryItemList>("InventoryItemList");
        hud.inventoryWardrobeList = Resources.Load<InventoryWardrobeList>("InventoryWardrobeList");
        Fill(hud);
        hud.imageXpBarFill.transform.SetParent(UI("XpBar", hud.transform).transform, false);
        hud.textUnlockedItem = new Text[3];
        hud.imageUnlockedItem = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject item = UI("UnlockedItem" + i, hud.levelCompletedPanel.transform);
            hud.textUnlockedItem[i] = Add<Text>("Name", item.transform);
            hud.imageUnlockedItem[i] = Add<Image>("Icon", item.transform);
        }
        // The coin reward's panels, texts and buttons sit inside the panels that show them.
        hud.panelSingleCoins.transform.SetParent(hud.panelCoinsReward.transform, false);
        hud.panelDoubleCoins.transform.SetParent(hud.panelCoinsReward.transform, false);
        hud.textSingleCoinsValue.transform.SetParent(hud.panelSingleCoins.transform, false);
        hud.textDoubleCoinsValue.transform.SetParent(hud.panelDoubleCoins.transform, false);
        buttons.Find("RewardDoubleCoins").SetParent(hud.panelSingleCoins.transform, false);
        buttons.Find("CloseCoinsReward").SetParent(hud.panelCoinsReward.transform, false);
        foreach (Component c in new Component[] { buttons.Find("CloseCompleteXpLevel"), hud.textLevelCompletedLevel, hud.textYouHaveUnlocked.transform })
            c.transform.SetParent(hud.levelCompletedPanel.transform, false);
        hud.levelCompletedPanel.AddComponent<AudioSource>();
        hud.levelCompletedPanel.AddComponent<LevelCompletePanel>();
        AdvertisementPanel adPanel = hud.advertisementPanel.AddComponent<AdvertisementPanel>();
        hud.advertisementPanel.AddComponent<Animator>();
        Buttons(adPanel, hud.advertisementPanel.transform);
        // These panels open and close by their animators.
        foreach (GameObject panel in new[] { hud.purchaseItemPanel, hud.settingsPanel, hud.infoPanel, hud.exitPanel, hud.advertisementPanel })
        {
            panel.SetActive(true);
            if (panel.GetComponent<Animator>() == null) panel.AddComponent<Animator>();
        }
        foreach (GameObject button in new[] { hud.purchaseItemPanelYesButton, hud.purchaseItemPanelNoButton, hud.purchaseItemPanelOkButton }) button.SetActive(false);
        // The unlockables that are not room buttons have their lock as child 0.
        foreach (GameObject item in new[] { hud.potionHungryButton, hud.potionEnergyButton, hud.potionMaxButton, hud.instrumentButton, hud.runningButton, hud.scaredOfWitchButton, hud.kickBallButton })
        {
            item.transform.SetParent(buttons, false);
            UI("Lock", item.transform).transform.SetAsFirstSibling();
        }

        Wallet();

        Obj("VoiceRecording").AddComponent<VoiceRecording>();

        DialogueBalloon balloon = Add<DialogueBalloon>("DialogueBalloon");
        balloon.balloon = UI("Balloon", balloon.transform);
        balloon.textDialogue = Add<Text>("Text", balloon.balloon.transform);
    }

    // The wallet with its coin text and the coins that fly to it.
    static void Wallet()
    {
        Wallet wallet = Fill(Add<Wallet>("Wallet"));
        wallet.coinPrefab = Engine.Asset(() =>
        {
            var coin = new GameObject("Coin");
            coin.AddComponent<AudioSource>();
            Fill(coin.AddComponent<Coin>());
            return coin;
        });
    }

    // The pet: the grown-up and the baby, each with its touch colliders.
    static Character Pets()
    {
        Character character = Adult();
        GameObject adult = character.gameObject;
        Colliders(adult, AdultLayer, "Head", "LeftCheek", "RightCheek", "Tummy", "Chest", "Feet");

        GameObject baby = Obj("CharacterBaby");
        baby.AddComponent<Animator>();
        baby.AddComponent<AudioSource>();
        baby.transform.position = new Vector3(-1.4f, -1, 0);
        CharacterBaby characterBaby = baby.AddComponent<CharacterBaby>();
        characterBaby.layerMask = 1 << BabyLayer;
        characterBaby.particleFart = character.particleFart;
        Fill(characterBaby);
        Colliders(baby, BabyLayer, "Head", "LeftCheek", "RightCheek", "Tummy", "Chest", "LFoot", "RFoot");
        return character;
    }

    // The grown-up pet, dressed by its wardrobe: the body and head meshes with their bones, the
    // feet, and the roots that hats, glasses and hair are worn on.
    static Character Adult()
    {
        GameObject adult = Obj("Character");
        adult.AddComponent<Animator>();
        adult.AddComponent<AudioSource>();
        adult.transform.position = new Vector3(1.4f, 0, 0);
        Character character = adult.AddComponent<Character>();
        character.layerMask = 1 << AdultLayer;
        character.particleFart = Engine.Asset(() => new GameObject("ParticleFart", typeof(Fart)));
        Fill(character);

        WardrobeUtils wardrobe = adult.AddComponent<WardrobeUtils>();
        wardrobe.wardrobeList = Resources.Load<InventoryWardrobeList>("InventoryWardrobeList");
        wardrobe.bodyTexture = Add<SkinnedMeshRenderer>("Body", adult.transform);
        wardrobe.bodyTexture.bones = new[] { Obj("Bip Spine", adult.transform).transform, Obj("Bip Neck", adult.transform).transform };
        wardrobe.head = Obj("HeadMesh", adult.transform);
        wardrobe.head.AddComponent<SkinnedMeshRenderer>().bones = new[] { Obj("Bip Head", adult.transform).transform };
        foreach (string foot in new[] { "leftFoot", "rightFoot" })
            typeof(WardrobeUtils).GetField(foot, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(wardrobe, Add<SkinnedMeshRenderer>(foot, adult.transform));
        foreach (string root in new[] { Constants.HATS, Constants.GLASSES, Constants.HAIR }) Obj(root, adult.transform);
        return character;
    }

    // Clothes to wear: hats, glasses and no hair are empty objects; hair is a mesh on its own head
    // bone, which its Equipmentizer binds to the pet's.
    static GameObject Clothes(string path)
    {
        var clothes = new GameObject(System.IO.Path.GetFileName(path));
        if (!path.StartsWith("Clothes/Hair/") || path.EndsWith("/" + Constants.NONE)) return clothes;
        clothes.AddComponent<SkinnedMeshRenderer>().bones = new[] { Obj("Bip Head", clothes.transform).transform };
        clothes.AddComponent<Equipmentizer>();
        return clothes;
    }

    // The wardrobe: the pet and, for the section shown, its arrows, the piece's title, the lock, the
    // buy button (its coin icon is child 1), the coins, a button for each section, and Back.
    static void WardrobeScene()
    {
        Scene();
        Wallet();
        WardrobeUtils wardrobe = Adult().GetComponent<WardrobeUtils>();
        wardrobe.buyButton = Button("Buy", Root, wardrobe.buy).gameObject;
        Add<Text>("Text", wardrobe.buyButton.transform);
        Add<Image>("Coin", wardrobe.buyButton.transform);
        wardrobe.title = UI("Title");
        Add<Text>("Text", wardrobe.title.transform);
        wardrobe.coinText = Add<Text>("Coins");
        wardrobe.imageLock = UI("Lock");
        Buttons(wardrobe, Root);
        foreach (string section in new[] { Constants.OUTFIT, Constants.SKINS, Constants.HATS, Constants.GLASSES, Constants.HAIR, Constants.FOOTWEAR, Constants.COSTUMES })
            Button("Button" + section, Root, () => wardrobe.OnButton_SelectCloth(section));
        Fill(wardrobe);
    }

    // Each pet's touch colliders are on its own layer, which only its own ray looks at.
    const int AdultLayer = 10, BabyLayer = 11;

    // The named parts of the pet that taps hit, stacked from the head down.
    static void Colliders(GameObject pet, int layer, params string[] parts)
    {
        var colliders = new List<GameObject>();
        GameObject holder = Obj("Colliders", pet.transform);
        for (int i = 0; i < parts.Length; i++)
        {
            GameObject part = Obj(parts[i], holder.transform);
            part.layer = layer;
            part.transform.localPosition = new Vector3(0, 2.5f - i * 0.8f, 0);
            part.AddComponent<BoxCollider>().size = new Vector3(1.5f, 0.7f, 1);
            colliders.Add(part);
        }
        pet.AddComponent<CharacterColliders>().characterColliders = colliders.ToArray();
    }

    // The furniture window of a room: the spots that hold the room's pieces, and in the window a
    // pair of arrows for each spot, the buy button (its coin icon is child 1), the piece's title,
    // the coins, the lock and Close. The HUD's furniture button and Close call the room's handler.
    static void Furniture(UnityAction toggle)
    {
        UIButtonHandler hud = Object.FindObjectOfType<UIButtonHandler>();
        Button(hud.furnitureButton, toggle);
        Transform window = hud.furnitureUpgradeWindowPanel.transform;
        FurnitureUtils furniture = Add<FurnitureUtils>("FurnitureUtils");
        furniture.inventoryList = Resources.Load<InventoryItemList>("InventoryItemList");
        furniture.buyButton = Button("Buy", window, furniture.buy).gameObject;
        Add<Text>("Text", furniture.buyButton.transform);
        Add<Image>("Coin", furniture.buyButton.transform);
        furniture.title = UI("Title", window);
        Add<Text>("Text", furniture.title.transform);
        furniture.coinText = Add<Text>("Coins", window);
        furniture.imageLock = UI("Lock", window);
        Button("Close", window, toggle);
        Fill(furniture);
        Transform spots = UI("Furniture").transform;
        string scene = SceneManager.GetActiveScene().name;
        foreach (string spot in furniture.inventoryList.itemList.Where(i => i.sceneName == scene).Select(i => i.objectParentName).Distinct())
        {
            UI(spot, spots);
            Button("Next" + spot, window, () => furniture.furnitureChange(spot));
            Button("Previous" + spot, window, () => furniture.furnitureChangePrevious(spot));
        }
    }

    // A furniture piece: a UI image; the shower has the child it lights up and the bed its animator.
    static GameObject FurniturePiece(string path)
    {
        var piece = new GameObject(System.IO.Path.GetFileName(path), typeof(RectTransform));
        piece.AddComponent<Image>().sprite = Sprite.Blank(path);
        if (path.Contains(Constants.BATHROOM + "/Object03/")) Add<Image>("Front", piece.transform);
        if (path.Contains(Constants.BEDROOM + "/Object02/")) piece.AddComponent<Animator>();
        return piece;
    }

    // The level track that UILevels builds from blocks of ten level buttons, each showing its
    // rewards, and the rewards panel.
    static void LevelsRoomScene()
    {
        Scene();
        LevelsRoom room = Add<LevelsRoom>("LevelsRoom");
        room.inventoryList = Resources.Load<InventoryItemList>("InventoryItemList");
        room.inventoryWardrobeList = Resources.Load<InventoryWardrobeList>("InventoryWardrobeList");
        Fill(room);
        Transform panel = room.panelLevelRewards.transform;
        room.textLevel.transform.SetParent(panel, false);
        room.imageFade.transform.SetParent(panel, false);
        room.textUnlockedItem = new Text[3];
        room.imageUnlockedItem = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject item = UI("UnlockedItem" + i, panel);
            room.textUnlockedItem[i] = Add<Text>("Name", item.transform);
            room.imageUnlockedItem[i] = Add<Image>("Icon", item.transform);
        }
        Buttons(room, room.transform, "OnButton_", "OnButton_CloseRewardsPanel");
        Button("CloseRewardsPanel", panel, room.OnButton_CloseRewardsPanel);

        UILevels track = Add<UILevels>("UILevels");
        track.sr = Add<ScrollRect>("Track", track.transform);
        track.content = UI("Content", track.sr.transform);
        track.sr.content = (RectTransform)track.content.transform;
        track.miniPlayer = UI("MiniPlayer", track.content.transform);
        // A level button opens the rewards of the level its label shows.
        track.prefab10Levels = Engine.Asset(() =>
        {
            var block = new GameObject("Levels10", typeof(RectTransform));
            ((RectTransform)block.transform).sizeDelta = new Vector2(600, 1000);
            for (int k = 0; k < 10; k++)
                Add<Text>("Number", Button("Level" + k, block.transform, () =>
                    room.OnButton_OpenLevelRewards(int.Parse(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text))).transform);
            return block;
        });
    }

    // The grow-up cut-scene, on an object with its particle system, animator and audio source.
    static void GrowingUpRoom()
    {
        Scene();
        GameObject scene = Obj("GrownUpTransformation");
        scene.AddComponent<ParticleSystem>().Play();
        // The timeline from the Start trigger: the stars burst, the baby becomes the grown-up, the stars stop.
        Animator timeline = scene.AddComponent<Animator>();
        timeline.stateLengths["Start"] = 11;
        timeline.events.AddRange(new[] { ("Start", 4f, "AnimationEventSuperEmiter"), ("Start", 5f, "ChangeCharacter"), ("Start", 9f, "StopEmmiting") });
        scene.AddComponent<AudioSource>();
        Fill(scene.AddComponent<GrownUpTransformation>()).grownUp.SetActive(false);
    }

    // The loading canvas shown while a scene loads: its bar and percentage.
    static GameObject LoadingBar(Transform parent)
    {
        GameObject loading = UI("LoadingRaycaster", parent);
        loading.AddComponent<Canvas>().enabled = false;
        UI("Bar", UI("Background", loading.transform).transform).AddComponent<Image>();
        Add<Text>("Percent", loading.transform);
        return loading;
    }

    // The rows and columns of each picture's puzzle.
    static readonly (int rows, int columns)[] PuzzleGrids =
    {
        (2, 2), (2, 2), (2, 3), (2, 3), (2, 4), (2, 4), (4, 4), (4, 4), (4, 5), (4, 5), (5, 5), (5, 5), (5, 6), (5, 6), (6, 6), (6, 6),
    };

    // The picture picker, and for each picture its pieces in their cells on the board, the board's
    // cells and a tray beside the board where pieces can be laid down.
    static void Puzzle()
    {
        Scene();
        PuzzleGameManager game = Obj("PuzzleGameManager").AddComponent<PuzzleGameManager>();
        game.pictureSize = new Vector2(4, 4);
        PuzzleUIManager ui = Add<PuzzleUIManager>("PuzzleUIManager");
        ui.puzzleGameManager = game;
        ui.panelPickImage = UI("panelPickImage", ui.transform);
        ui.panelInGameUI = UI("panelInGameUI", ui.transform);
        ui.panelInGameUI.SetActive(false);
        Buttons(ui, ui.transform);
        ui.LoadingRaycaster = LoadingBar(ui.transform);
        ui.Puzzle = new GameObject[PuzzleGrids.Length];
        ui.imagePuzzles = new Image[PuzzleGrids.Length];
        ui.spriteColorPuzzle = new Sprite[PuzzleGrids.Length];
        for (int n = 0; n < PuzzleGrids.Length; n++)
        {
            int picture = n;
            Button pick = Button("Picture" + n, ui.panelPickImage.transform, () => PuzzleUIManager.instance.OnButton_PickImage(picture));
            ui.imagePuzzles[n] = Add<Image>("Image", pick.transform);
            UI("Lock", ui.imagePuzzles[n].transform);
            UI("Solved", ui.imagePuzzles[n].transform);
            ui.spriteColorPuzzle[n] = Sprite.Blank("Picture" + n);

            GameObject puzzle = Obj("Puzzle" + n);
            var (rows, columns) = PuzzleGrids[n];
            GameObject board = Obj("Board", puzzle.transform);
            for (int r = 0, k = 0; r < rows; r++)
                for (int c = 0; c < columns; c++, k++)
                {
                    var cell = new Vector3((c + 0.5f) * 4f / columns - 2f, 3f - (r + 0.5f) * 4f / rows, 0);
                    Obj("Cell" + k, board.transform).transform.position = cell;
                    GameObject piece = Obj("Piece" + k, puzzle.transform);
                    piece.transform.position = cell;
                    piece.AddComponent<SpriteRenderer>().sprite = Sprite.Blank(puzzle.name + "/" + piece.name);
                    piece.AddComponent<PuzzlePiece>();
                }
            Obj("Tray", puzzle.transform).transform.position = new Vector3(0, -3.5f, 0);
            ui.Puzzle[n] = puzzle;
        }
    }

    static Texture2D Blank(int width, int height, Color color)
    {
        var texture = new Texture2D(width, height);
        texture.SetPixels(Enumerable.Repeat(color, width * height).ToArray());
        return texture;
    }

    // The coloring book's objects that keep themselves across its scenes.
    static void ColoringBookKept()
    {
        Obj("Persistent").AddComponent<Persistent>();
        GameObject audio = Obj("ColoringBookAudioManager");
        audio.AddComponent<ColoringBookAudioManager>().mixer = Resources.Load<UnityEngine.Audio.AudioMixer>("ColoringBookMixer");
        Fill(audio.GetComponent<ColoringBookAudioManager>());
    }

    static void ColoringBookMainMenu()
    {
        Scene();
        ColoringBookKept();
        MainMenuController menu = Add<MainMenuController>("MainMenu");
        Buttons(menu, menu.transform);
        Button("ChoosePicture", menu.transform, () => menu.LoadScene(Persistent.CHOOSE_PIC_SCENE_NAME));
        Button("Gallery", menu.transform, () => menu.LoadScene(Persistent.GALLERY_SCENE_NAME));
        Button("CreateOwn", menu.transform, menu.CreateOwn);
        Button("ToggleSoundPanel", menu.transform, menu.ToggleSoundPanel);
        menu.musicBtn = Button("ToggleMusic", menu.transform, menu.ToggleMusic).GetComponent<Image>();
        menu.sfxBtn = Button("ToggleSfx", menu.transform, menu.ToggleSfx).GetComponent<Image>();
        menu.LoadingRaycaster = LoadingBar(menu.transform);
        Fill(menu);
    }

    const int ColoringPictures = 8;

    static void ColoringBookChoosePicture()
    {
        Scene();
        ColoringBookKept();
        for (int n = 1; n <= ColoringPictures; n++)
        {
            int picture = n;
            Button("Picture" + n, Root, () => GameObject.Find("Persistent").GetComponent<Persistent>().SetSelectedImageAndPaint(picture));
        }
        Button("Back", Root, () => MyUtils.ChangeScene(Persistent.MAIN_MENU_SCENE_NAME));
    }

    // Buttons in a row across the screen at the height given, as a toolbar.
    static void Row(float y, params Button[] buttons)
    {
        for (int i = 0; i < buttons.Length; i++)
            buttons[i].transform.position = new Vector3(Screen.width * (i + 0.5f) / buttons.Length, y, 0);
    }

    // The painting scene, in canvas pixels from the canvas's lower left corner: the canvas quad that
    // the texture camera renders with the brush stamps into canvasTexture, the outline over it, the
    // painter with its brush pool, the tools along the top, the palette and brush sizes along the
    // bottom, and the hue slider.
    static void ColoringBookColoring()
    {
        Scene();
        ColoringBookKept();
        var centre = new Vector3(360, 600, 0);
        Camera.main.orthographicSize = 640;
        Camera.main.transform.position = centre + new Vector3(0, 0, -10);
        PinchZoom zoom = Camera.main.gameObject.AddComponent<PinchZoom>();
        zoom.zoomSpeed = 1;
        zoom.minZoom = 100;
        GameObject controllerObject = Obj("GameController");
        controllerObject.tag = "GameController";
        ColoringBookGameController controller = controllerObject.AddComponent<ColoringBookGameController>();
        controllerObject.AddComponent<ColoringBookInputManager>().panDeadzone = 5;
        GameObject canvasQuad = Obj("CanvasQuad");
        canvasQuad.transform.position = centre;
        canvasQuad.transform.localScale = new Vector3(720, 1200, 1);
        controller.canvasQuadRenderer = canvasQuad.AddComponent<MeshRenderer>();
        canvasQuad.AddComponent<MeshCollider>().sharedMesh = new Mesh();
        GameObject outline = Obj("OutlineQuad");
        outline.transform.position = centre + new Vector3(0, 0, -0.1f);
        outline.transform.localScale = canvasQuad.transform.localScale;
        controller.outlineQuadRenderer = outline.AddComponent<MeshRenderer>();
        var tools = Enumerable.Range(0, 4).Select(m => Button(((ColoringBookGameController.Mode)m).ToString(), Root, () => controller.ChangeMode(m))).ToList();

        GameObject painterObject = Obj("Painter");
        painterObject.tag = "Painter";
        ObjectPoolScript pool = painterObject.AddComponent<ObjectPoolScript>();
        pool.pooledAmount = 100;
        pool.willGrow = false;
        // A brush stamp: a square of 64 canvas pixels, scaled by the brush size.
        pool.pooledObject = Engine.Asset(() =>
        {
            var stamp = new Texture2D(64, 64);
            stamp.SetPixels(Enumerable.Repeat(Color.white, 64 * 64).ToArray());
            var brush = new GameObject("Brush", typeof(SpriteRenderer));
            brush.GetComponent<SpriteRenderer>().sprite = Sprite.Create(stamp, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 1);
            return brush;
        });
        Painter painter = painterObject.AddComponent<Painter>();
        painter.canvasRenderer = controller.canvasQuadRenderer;
        painter.canvasTexture = new RenderTexture(720, 1200, 24);
        painter.mainCamera = Camera.main;
        painter.textureCamera = Obj("TextureCamera");
        painter.textureCamera.transform.position = Camera.main.transform.position;
        Camera textureCamera = painter.textureCamera.AddComponent<Camera>();
        textureCamera.targetTexture = painter.canvasTexture;
        textureCamera.orthographicSize = 600;
        painter.startColor = Color.red;
        painter.maxUndoSteps = 5;
        painter.brushOffset = 0.05f;
        painter.minDrawDist = 10;
        painter.smoothDist = 5;
        painter.smoothScale = 1;
        painter.undoText = UI("UndoText");
        painter.undoText.AddComponent<Animator>();
        Add<Text>("Text", painter.undoText.transform);
        Fill(painter);
        painter.eyeDropperImage.gameObject.SetActive(false);
        tools.AddRange(new[] { Button("Undo", Root, painter.Undo), Button("Clear", Root, painter.ClearTexture), Button("Save", Root, painter.WriteImageToFile),
            Button("White", Root, painter.ChangeColorToWhite), Button("Back", Root, controller.GoToMainMenu) });
        Row(Screen.height - 30, tools.ToArray());

        // The palette: a button for each colour, built by ColorScrollView from its prefab.
        ColorScrollView palette = Add<ColorScrollView>("Palette");
        palette.colorValues = new[] { Color.red, new Color(1, 0.5f, 0), Color.yellow, Color.green, Color.blue, new Color(0.5f, 0, 0.5f), new Color(0.5f, 0.25f, 0), Color.black };
        palette.numColors = palette.colorValues.Length;
        palette.content = UI("Content", palette.transform);
        palette.content.transform.position = new Vector3(Screen.width / 2f, 60, 0);
        ((RectTransform)palette.content.transform).sizeDelta = new Vector2(630, 70);
        palette.content.AddComponent<HorizontalLayoutGroup>().spacing = 10;
        palette.colorBtn = Engine.Asset(() =>
        {
            var button = new GameObject("ColorBtn", typeof(RectTransform));
            ((RectTransform)button.transform).sizeDelta = new Vector2(70, 70);
            ColorBtn colorBtn = button.AddComponent<ColorBtn>();
            colorBtn.image = button.AddComponent<Image>();
            Button(button, colorBtn.ChangeColor);
            return button;
        });
        Fill(palette);
        palette.spritesBrush = palette.colorValues.Select((c, i) => Sprite.Blank("Brush" + i)).ToArray();
        palette.spritesBucket = palette.colorValues.Select((c, i) => Sprite.Blank("Bucket" + i)).ToArray();

        BrushSizePanel sizes = Add<BrushSizePanel>("BrushSizePanel");
        sizes.painter = painter;
        sizes.brushSizes = new[] { 0.2f, 0.4f, 0.8f };
        sizes.normalSprites = sizes.brushSizes.Select((b, i) => Sprite.Blank("Size" + (i + 1))).ToArray();
        sizes.pressedSprites = sizes.brushSizes.Select((b, i) => Sprite.Blank("SizePressed" + (i + 1))).ToArray();
        Button[] sizeButtons = sizes.brushSizes.Select((b, i) => Button("Size" + (i + 1), sizes.transform, () => sizes.SizeBtnPressed(i + 1))).ToArray();
        sizes.sizeBtns = sizeButtons.Select(b => b.GetComponent<Image>()).ToArray();
        Row(20, sizeButtons);

        // The custom colour: a hue slider below the canvas, and Apply.
        GameObject picker = Obj("ColorPicker");
        picker.AddComponent<ColorPicker>();
        ColorReceiver receiver = picker.AddComponent<ColorReceiver>();
        receiver.painter = painter;
        GameObject slider = Obj("HueSlider", picker.transform);
        slider.transform.position = centre + new Vector3(0, -620, -1);
        slider.AddComponent<BoxCollider>().size = new Vector3(600, 30, 1);
        slider.AddComponent<ColorHuePicker>();
        slider.AddComponent<DragPoint>().handle = Obj("Handle", slider.transform).transform;
        for (int quarter = 1; quarter <= 3; quarter++)
            Obj("Hue" + quarter * 25, slider.transform).transform.localPosition = new Vector3(-300 + 600 * quarter / 4f, 0, 0);
        Button("ApplyColor", Root, receiver.ApplyColor);
    }

    // The finished picture on a quad, with Back, Menu and Gallery.
    static void ColoringBookDonePicture()
    {
        Scene();
        ColoringBookKept();
        DonePictureController done = Add<DonePictureController>("DonePicture");
        done.doneQuad = Obj("DoneQuad");
        done.doneQuad.AddComponent<MeshRenderer>();
        Button("Back", Root, done.GoBack);
        Button("Menu", Root, done.MainMenu);
        Button("Gallery", Root, done.Gallery);
    }

    // The saved pictures, a button each (tap to paint on, hold for the menu), the menu and Back.
    static void ColoringBookGallery()
    {
        Scene();
        ColoringBookKept();
        GalleryController gallery = Add<GalleryController>("Gallery");
        gallery.content = UI("Content", gallery.transform).transform;
        gallery.content.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        ((RectTransform)gallery.content).sizeDelta = new Vector2(Screen.width, Screen.height);
        GridLayoutGroup grid = gallery.content.gameObject.AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(220, 380);
        grid.spacing = new Vector2(10, 10);
        grid.constraintCount = 3;
        gallery.scaleFactor = 1;
        gallery.imagePrefab = Engine.Asset(() =>
        {
            var button = new GameObject("Picture", typeof(RectTransform));
            Button(button, null);
            button.AddComponent<LongPressEventTrigger>();
            Add<Image>("Image", button.transform);
            return button;
        });
        gallery.contextMenu = UI("contextMenu", gallery.transform);
        Transform menu = gallery.contextMenu.transform;
        Button("View", menu, gallery.ViewFile);
        Button("Load", menu, gallery.LoadFile);
        Button("Delete", menu, gallery.DeleteFile);
        Button("Cancel", menu, gallery.CancelContextMenu);
        gallery.contextMenu.SetActive(false);
        Button("Back", Root, gallery.BackPressed);
    }

    // The mini games hub: a button for each game, one that opens another app of the studio, Close
    // and the loading canvas.
    static void MiniGamesScene()
    {
        Scene();
        MiniGames hub = Add<MiniGames>("MiniGames");
        Buttons(hub, hub.transform);
        Button("OpenApp", hub.transform, () => hub.OnButton_OpenApp("com.petgames.minigames"));
        hub.LoadingRaycaster = LoadingBar(hub.transform);
    }

    // The leaderboard's ten rows of name and score, and Back.
    static void MiniGame3Leaderboard()
    {
        Scene();
        MiniGame3_Leaderboard board = Add<MiniGame3_Leaderboard>("Leaderboard");
        board.score = new Text[10];
        board.userName = new Text[10];
        for (int i = 0; i < 10; i++)
        {
            Transform row = UI("Row" + (i + 1), board.transform).transform;
            board.userName[i] = Add<Text>("Name", row);
            board.score[i] = Add<Text>("Score", row);
        }
        Buttons(board, board.transform, "OnButton");
    }

    static void MiniGame3BackToMenu()
    {
        Scene();
        Buttons(Add<MiniGame3_BackToMenu>("Panel"), Root, "OnButton");
    }

    static void MiniGame3Menu()
    {
        Scene();
        MiniGame3_ButtonHandler menu = Add<MiniGame3_ButtonHandler>("Menu");
        Buttons(menu, menu.transform, "OnButton");
        menu.soundButton = menu.transform.Find("Sound").GetComponent<Image>();
        Fill(menu);
    }

    // The runner: the player on the ground, the low and the high obstacle waiting off screen on
    // the right, and the screen's halves to tap.
    static void MiniGame3Game()
    {
        Scene();
        GameScene scene = Add<GameScene>("GameScene");
        GameObject ground = Obj("Ground");
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.transform.position = new Vector3(0, -3, 0);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40, 1);

        GameObject player = Obj("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(-1.5f, -2, 0);
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        Obj("groundCheck", player.transform).transform.localPosition = new Vector3(0, -0.6f, 0);
        player.AddComponent<PlayerControl>();

        GameObject low = Obj("obs-down");
        low.transform.position = new Vector3(11, -2.1f, 0);
        low.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.8f);
        low.AddComponent<Obstacle>();
        GameObject high = Obj("obs-up");
        high.transform.position = new Vector3(11, -1.2f, 0);
        scene.obsUp = high.AddComponent<BoxCollider2D>();
        ((BoxCollider2D)scene.obsUp).size = new Vector2(0.6f, 0.8f);
        high.AddComponent<Obstacle>();

        UI("TapLeft").transform.position = new Vector3(Screen.width / 4f, Screen.height / 2f, 0);
        UI("TapRight").transform.position = new Vector3(Screen.width * 3 / 4f, Screen.height / 2f, 0);
        Fill(scene);
        foreach (AudioSource sound in new[] { scene.deadSound, scene.jumpSound, scene.slideSound }) sound.clip = AudioClip.Blank(sound.name, 1);
    }
}
