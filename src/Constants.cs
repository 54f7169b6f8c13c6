/*
 * Holds the game's shared names and tuning values as public static fields: scene names to load,
 * PlayerPrefs keys, animation names and object names. The fields are mutable statics rather than
 * const, so any script can reassign one at run time and every reader sees the new value for the
 * rest of the process. They are read through the class name, so no instance of this MonoBehaviour
 * is needed to use them.
 */
using UnityEngine;

public class Constants : MonoBehaviour
{
    //Debug System
    public static bool IS_DEBUGING_ENABLED = false;

    //Scenes
    public static string SPLASH = "Splash";
    /// <summary>
    /// Scene names go straight to SceneManager.LoadScene, so each value must match a scene in the
    /// build exactly; the first-start scene loads the living room through this field.
    /// </summary>
    public static string LIVINGROOM = "LivingRoom";
    public static string KITCHENROOM = "KitchenRoom";
    public static string BATHROOM = "BathRoom";
    public static string TOILETROOM = "ToiletRoom";
    public static string BEDROOM = "BedRoom";
    public static string GYMROOM = "GymRoom";
    public static string PLAYGROUNDROOM = "PlaygroundRoom";
    public static string STAGEROOM = "StageRoom";
    public static string SHOWERROOM = "ShowerRoom";
    public static string WARDROBE = "Wardrobe";
    public static string BRUSHING_ROOM = "BrushingteethRoom";
    public static string MINIGAMES = "MiniGames";
    public static string TUTORIAL = "LivingRoomTutorial";
    public static string PUZZLE = "PuzzleGame";
    public static string FIRST_START_SCENE = "FirstStartScene";
    public static string GROWING_UP_ROOM = "GrowingUpRoom";
    public static string LAST_LOAD_SCENE = "lastLoadedScene";
    public static string LEVELS_ROOM = "LevelsRoom";
    public static string FOOD_SHOP = "FoodShop";
    public static string WHEEL_OF_FORTUNE_SCENE = "WheelOfFortuneScene";


    /// <summary>
    /// Potion names contain spaces, so any comparison must use this exact text.
    /// </summary>
    public static string POTION_HUNGRY = "Hungry Potion";
    public static string POTION_MAX = "Max Potion";
    public static string POTION_ENERGY = "Energy Potion";


    //Player prefs
    //Settings
    public static string SOUND = "Sound";
    public static string MUSIC = "Music";

    //Sound
    public static string OPEN_PANEL = "OpenPanel";
    /// <summary>
    /// Sound names for panel and microphone events; the stop value is spelled differently from its
    /// field name, so always refer to it through the field.
    /// </summary>
    public static string CLOSE_PANEL = "ClosePanel";
    public static string MICROPHONE_RECORD = "MicrophoneRecord";
    public static string MICROPHONE_STOPRECORDING = "MicrophoneStop";

    /// <summary>
    /// These are PlayerPrefs keys for each room's meter: EnergyHandler saves the float value under
    /// the key itself and the last update time under the key plus "_Time", and compares these
    /// strings to tell the meters apart. Toilet and shower rooms have no key here.
    /// </summary>
    public static string LIVINGROOM_ENERGY = "livingroomEnergy";
    public static string KITCHENROOM_ENERGY = "kitchenroomEnergy";
    public static string BATHROOM_ENERGY = "bathroomEnergy";
    public static string BEDROOM_ENERGY = "bedroomEnergy";
    public static string GYMROOM_ENERGY = "gymroomEnergy";
    public static string PLAYGROUNDROOM_ENERGY = "playgroundroomEnergy";
    public static string STAGEROOM_ENERGY = "stageroomEnergy";

    public static string XP_LEVEL = "XpLevel";
    /// <summary>
    /// The coin balance is a PlayerPrefs int, which the first-start scene sets to 100 when the key
    /// is absent.
    /// </summary>
    public static string COINS = "Coins";

    /// <summary>
    /// PlayerPrefs int where 1 means asleep and any other value means awake; while it is 1,
    /// EnergyHandler refills the bedroom meter instead of draining it and swaps its bed
    /// notification text.
    /// </summary>
    public static string IS_SLEEPING = "isSleeping";
    //Animations
    public static string ABS = "Abs";
    /// <summary>
    /// Animation names must match the animator's spelling exactly, which differs from the field
    /// name in places such as DANCE_2 and HITFALL.
    /// </summary>
    public static string TRAMPOLINE = "Trampoline";
    public static string BALLONS = "Ballons";
    public static string BALLON_FISH = "BallonFish";
    public static string BATHING = "Bathing";
    public static string BATHROOM_IDLE = "BathRoomIdle";
    public static string BRUSHING = "Brushing";
    public static string BRUSHING_TEETH = "BrushingTeeth";
    public static string BUBBLES = "Bubbles";
    public static string COMB_HAIR = "CombHair";
    public static string CHANGING_DIAPERS = "ChangingDiapers";
    public static string CHANGING_IDLE = "ChangingIdle";
    public static string CRADLE_IDLE = "CradleIdle";
    public static string DANCE = "Dance";
    public static string DANCE_1 = "Dance1";
    public static string DOLPHIN = "Dolphin";
    public static string DIRTYTEETH = "DirtyTeeth";
    public static string DANCE_2 = "SalsaDance";
    public static string DEEP_SLEEP = "DeepSleep";
    public static string DISSATISFACTION = "Dissatisfaction";
    public static string EAT = "Eat";
    public static string EAT_BONE = "EatBone";
    public static string EXCITEMENT = "Excitement";
    public static string EXERCISE = "Exercise";
    public static string FALLING_ANGRY = "FallingAngry";
    public static string FALLING_EGG = "FallingEgg";
    public static string FART = "Fart";
    public static string FEDUP = "Fedup";
    public static string FEET_JUMP = "FeetJump";
    public static string FOOD = "Food";
    public static string FRIGHTENED = "Frightened";
    public static string FRONT_FLIP = "FrontFlip";
    public static string GYMJUGGLING = "GymJuggling";
    public static string TREADMILL = "Treadmill";
    public static string HAPPINES = "Happines";
    public static string HAPPY = "Happy";
    public static string HEAD_PUNCH = "HeadPunch";
    public static string HIT = "Hit";
    public static string HITFALL = "Hit&Fall";
    public static string HULAHOOP = "HulaHoop";
    public static string HUNGRY = "Hungry";
    /// <summary>
    /// EnergyHandler shows need dialogues only while animator layer 0 is in the state with this
    /// name.
    /// </summary>
    public static string IDLE = "Idle";
    public static string IDLE2 = "Idle2";
    public static string JELLYFISH = "JellyFish";
    public static string JOY = "Joy";
    public static string JUMP = "Jump";
    public static string KICK = "Kick";
    public static string KICK_BALL = "KickBall";
    public static string LEGS_PUNCH = "LegsPunch";
    public static string LISTEN = "Listen";
    public static string LOO = "Loo";
    public static string LOOKAROUND = "LookAround";
    public static string L_FOOT_PUNCH = "LFootPunch";
    public static string PAMPERING = "Pampering";
    public static string PLAYING_MUSIC = "PlayingMusic";
    public static string SCARED_OF_WITCH = "ScaredOfWitch";
    public static string PLAYING_WITH_DUCK = "PlayingWithDuck";
    public static string PULL_UPS = "PullUps";
    public static string PUNCHING_BAG = "PunchingBag";
    public static string PUSHUPS = "Pushups";
    public static string RATTLE = "Rattle";
    public static string REFUSES_TO_EAT = "RefusesToEat";
    public static string ROPE = "Rope";
    public static string RUN = "Run";
    public static string R_FOOT_PUNCH = "RFootPunch";
    public static string SAD = "Sad";
    public static string SCARED = "Scared";
    public static string SCARED_OF_HAND = "ScaredOfHand";
    public static string SCARY_GEYSER = "ScaryGeyser";
    public static string SCARY_OCTOPUS = "ScaryOctopus";
    public static string SHORT_STOMACH_PUNCH = "ShortStomachPunch";
    public static string SOAP = "Soap";
    public static string SHOWER = "Shower";
    public static string SHOWER_IDLE = "ShowerIdle";
    public static string SIXPACK = "SixPack";
    public static string SLAP_LEFT = "SlapLeft";
    public static string SLAP_RIGHT = "SlapRight";
    public static string SLEEP = "Sleep";
    public static string SLEEPY = "Sleepy";
    public static string SLEEPING_IDLE = "SleepingIdle";
    public static string SNEEZE = "Sneeze";
    public static string SPIDER = "Spider";
    public static string SPIN = "Spin";
    public static string SQUATS = "Weights";
    public static string STOP_SLEEP = "StopSleep";
    public static string SWOON = "Swoon";
    public static string TALK = "Talk";
    public static string THROWING = "Throwing";
    public static string TICKLING = "Tickling";
    public static string TIRED = "Tired";
    public static string TOILET = "Toilet";
    public static string TOOTH_BRUSHING = "ToothBrushing";
    public static string WALK = "Walk";
    public static string WAKING_UP = "WakingUp";
    public static string WANT_TO_PLAY = "WantToPlay";
    public static string WEIGHTS = "Weights";
    public static string YAWN = "Yawn";


    //Musical instruments
    public static string TRUMPET = "Trumpet";
    /// <summary>
    /// DRUMS and DRUM hold different values, so they are not interchangeable.
    /// </summary>
    public static string HARP = "Harp";
    public static string FLUTE = "Flute";
    public static string GUITAR = "Guitar";
    public static string PIANO = "Piano";
    public static string DRUMS = "Drums";
    public static string DRUM = "Drum";
    public static string MIXER = "Mixer";
    public static string UKULELE = "Ukulele";
    public static string XYLOPHONE = "Xylophone";
    public static string BLUESHARP = "BluesHarp";
    public static string HARMONICA = "Harmonica";
    public static string VIOLIN = "Violin";
    public static string SYNTHESIZER = "Synthesizer";
    public static string SAXOPHONE = "Saxophone";
    public static string SHAKER = "Shaker";


    //Mini games names
    public static string MINI_GAME_1 = "MiniGame1";
    /// <summary>
    /// Some values carry a menu-scene suffix, so each one is the exact scene to load for that game
    /// rather than a display name.
    /// </summary>
    public static string MINI_GAME_2 = "MiniGame2";
    public static string MINI_GAME_3 = "MiniGame3_MenuScene";
    public static string MINI_GAME_4 = "MiniGame4";
    public static string MINI_GAME_5 = "MiniGame5_mainMenu";


    //Animations bools
    public static string FIRST_START = "FirstStart";
    /// <summary>
    /// These are keys rather than animator values; FIRST_START above is written as PlayerPrefs int
    /// 1 when the first-start scene finishes its intro.
    /// </summary>
    public static string ENTERED_TOILET = "toiletEntered";

    //Outfit path+name
    public static string SKIN_NUMBER = " SkinNumber";


    //Quests
    public static string JUSTGROWNUP = "SBjeA";


    //Level and growing up
    public static int GROWNUP_LEVEL_THRESHOLD = 300;
    /// <summary>
    /// Plain ints, not const, so a change here applies wherever they are read; XP_LEVEL above is
    /// the key the level itself is saved under.
    /// </summary>
    public static int MAX_XP_LEVEL = 6000;
    /// <summary>
    /// Saved-progress keys such as PUZZLE_SOLVED and PUZZLE_UNLOCKED must keep their exact
    /// spelling, or progress stored under the old text is no longer found.
    /// </summary>
    public static string STARTWITHTRANSITION = "StartWithTransition";
    public static string COLORING_BOOK_MAIN_MENU = "ColoringBookMainMenu";
    public static string PUZZLE_SOLVED = "puzllesoved";
    public static string PUZZLE_UNLOCKED = "puzzleunlocked";

    //Game objects names
    public static string OUTFIT = "Outfit";
    /// <summary>
    /// Child object names; objects are matched by these strings, so renaming an object in a scene
    /// needs the same change here.
    /// </summary>
    public static string SKINS = "Skins";
    public static string GLASSES = "Glasses";
    public static string HAIR = "Hair";
    public static string FOOTWEAR = "Footwear";
    public static string HATS = "Hats";
    public static string COSTUMES = "Costumes";
    public static string NONE = "None";

    //Game specific data
    public static Color colorBlue = new Color(0.016f, 0.341f, 0.878f, 1.000f);
    public static Color colorGreen = Color.white;
    /// <summary>
    /// Android permission identifiers in the platform's standard form, for microphone recording and
    /// writing to external storage.
    /// </summary>
    public static string PERMISSION_RECORD_AUDIO = "android.permission.RECORD_AUDIO";
    public static string PERMISSION_WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
    /// <summary>
    /// Another saved key whose spelling must stay unchanged for the same reason as the puzzle keys.
    /// </summary>
    public static string PREVIOUS_LOADED_SCENE = "PreviousLoaddidiScene";

    //Current scroll position
    public static float CURRENT_SCROLL_POSITION;

    //Wheel of fortune controlling
    public static string NUMBER_OF_SPINS = "NumberOfSpins";

}
