/*
 * Drives the pet through scripted input with Do, then checks its animator state, the audio log,
 * PlayerPrefs and the rendered text from Program.Show. Tapped taps one collider, reads the
 * reaction at once and then waits it out, so a chain of calls gives one reaction per tap. A
 * PlayerPrefs value set before a fresh Launch is what the game starts with. NextReaction steps
 * frame by frame to time the idle reactions. WriteTone makes the WAV file fed to the microphone.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PetTests : Game
{
    string Tapped(string part)
    {
        Do("tap " + part);
        // The state is read straight after the tap, before the wait. Split('/')[0] takes the root,
        // so "CharacterBaby/Colliders/Head" reads the baby's animator and a bare "Character" reads
        // its own.
        string state = GameObject.Find(part.Split('/')[0]).GetComponent<Animator>().State;
        // Two seconds lets the reaction end. A tap made while a reaction plays is ignored, as the
        // swoon test shows.
        Do("wait 2");
        return state;
    }

    [Fact]
    public void EachPartOfThePetReactsToATapAndAChestPatGivesEnergyAndXp()
    {
        LaunchIntoLivingRoom();
        Assert.Equal(Constants.HEAD_PUNCH, Tapped("Character/Colliders/Head"));
        Assert.Contains("hey", AudioLog.Played);
        // The cheeks are mirrored: the left cheek gives SLAP_RIGHT and the right cheek gives
        // SLAP_LEFT.
        Assert.Equal(Constants.SLAP_RIGHT, Tapped("Character/Colliders/LeftCheek"));
        Assert.Equal(Constants.SLAP_LEFT, Tapped("Character/Colliders/RightCheek"));
        Assert.Equal(Constants.SHORT_STOMACH_PUNCH, Tapped("Character/Colliders/Tummy"));
        Assert.Equal(Constants.LEGS_PUNCH, Tapped("Character/Colliders/Feet"));
        Assert.Equal(Constants.PAMPERING, Tapped("Character/Colliders/Chest"));
        // Only the chest pat feeds the living-room need and XP. After the six taps the need reads
        // 52 and the XP reads 1.
        Assert.Equal(52f, PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY));
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.XP_LEVEL));

        Assert.Equal(Constants.HEAD_PUNCH, Tapped("CharacterBaby/Colliders/Head"));
        Assert.Equal(Constants.TICKLING, Tapped("CharacterBaby/Colliders/Tummy"));
        Assert.Equal(Constants.L_FOOT_PUNCH, Tapped("CharacterBaby/Colliders/LFoot"));
        Assert.Equal(Constants.PAMPERING, Tapped("CharacterBaby/Colliders/Chest"));
        // The baby's chest pat adds a second XP point.
        Assert.Equal(2, PlayerPrefs.GetInt(Constants.XP_LEVEL));
        // A drag across both cheeks counts as a slap, read at once without a wait.
        Do("drag CharacterBaby/Colliders/LeftCheek CharacterBaby/Colliders/RightCheek");
        Assert.Equal(Constants.SLAP_RIGHT, CharacterBaby.instance.anim.State);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EveryFourthHeadOrCheekTapSwoons()
    {
        LaunchIntoLivingRoom();
        // Head and cheek taps share one count: head, head and left cheek make three, so the right
        // cheek is the fourth and swoons.
        Assert.Equal(Constants.HEAD_PUNCH, Tapped("Character/Colliders/Head"));
        Assert.Equal(Constants.HEAD_PUNCH, Tapped("Character/Colliders/Head"));
        Assert.Equal(Constants.SLAP_RIGHT, Tapped("Character/Colliders/LeftCheek"));
        Assert.Equal(Constants.SWOON, Tapped("Character/Colliders/RightCheek"));
        Assert.Equal(Constants.HEAD_PUNCH, Tapped("Character/Colliders/Head"));
        // A tap while a reaction plays does not count.
        Do("tap Character/Colliders/Head", "tap Character/Colliders/Head");
        Do("wait 2");
        Assert.Equal(Constants.HEAD_PUNCH, Tapped("Character/Colliders/Head"));
        Assert.Equal(Constants.SWOON, Tapped("Character/Colliders/Head"));
    }

    [Fact]
    public void TapsDoNothingWhereTheCollidersAreOffUnderTheLevelPanelsOrInTheShower()
    {
        LaunchIntoLivingRoom();
        // The baseline tap on the whole character gives SHORT_STOMACH_PUNCH. IDLE after a tap
        // below means the tap was ignored.
        Assert.Equal(Constants.SHORT_STOMACH_PUNCH, Tapped("Character"));
        UIButtonHandler.instance.levelCompletedPanel.SetActive(true);
        Assert.Equal(Constants.IDLE, Tapped("Character"));
        UIButtonHandler.instance.levelCompletedPanel.SetActive(false);
        UIButtonHandler.instance.xpLevelPanel.SetActive(true);
        Assert.Equal(Constants.IDLE, Tapped("Character"));

        Do("click KitchenRoom", "wait 1");
        Assert.Equal(Constants.IDLE, Tapped("Character"));
        Do("click BathRoom", "wait 1");
        // In the bathroom only the shower flag blocks taps. Clearing it at 73 brings the reaction
        // back.
        BathRoom.instance.isInShower = true;
        Assert.Equal(Constants.IDLE, Tapped("Character"));
        BathRoom.instance.isInShower = false;
        Assert.Equal(Constants.SHORT_STOMACH_PUNCH, Tapped("Character"));
    }

    // The time when the pet next leaves Idle.
    static float NextReaction()
    {
        while (Character.instance.anim.State == Constants.IDLE) Engine.Step();
        // It steps one engine frame at a time, so the time is exact to a frame.
        return Time.timeSinceLevelLoad;
    }

    [Fact]
    public void AnIdlePetAlternatesIdle2WithItsNeedsFirstAfter15SecondsThenEvery17()
    {
        LaunchIntoLivingRoom();
        PlayerPrefs.SetFloat(Constants.KITCHENROOM_ENERGY, 10);
        // The relaunch loads the kitchen need of 10 that was just written.
        Launch();
        float first = NextReaction();
        Assert.InRange(first, 14.9f, 15.1f);
        Assert.Equal(Constants.IDLE2, Character.instance.anim.State);
        // It waits past IDLE2 so the state is Idle again. Otherwise NextReaction would return at
        // once.
        Do("wait 2.1");
        // Both reactions are timed from level load, so the gap is 17 s. The gap alternates IDLE2
        // with the open need, here HUNGRY.
        Assert.InRange(NextReaction() - first, 16.9f, 17.1f);
        Assert.Equal(Constants.HUNGRY, Character.instance.anim.State);
        Do("wait 0.1");
        Assert.Contains("Text Balloon/Text: I am hungry.Feed me", Program.Show());
        Assert.Contains("hunger", AudioLog.Played);
        Do("wait 2.1");
        NextReaction();
        Assert.Equal(Constants.IDLE2, Character.instance.anim.State);
    }

    [Fact]
    public void ANeedBelowFiveBringsItsRequestEvery50To80Seconds()
    {
        LaunchIntoLivingRoom();
        PlayerPrefs.SetFloat(Constants.KITCHENROOM_ENERGY, 2);
        Launch();
        Do("click KitchenRoom");
        // 170 samples half a second apart span 85 s after the click.
        var seen = Enumerable.Range(0, 170).Select(_ =>
        {
            Do("wait 0.5");
            return DialogueBalloon.instance.balloon.activeSelf && DialogueBalloon.instance.textDialogue.text == "I am hungry. Feed me";
        }).ToList();
        // Sample i is taken at (i + 1) × 0.5 s, so the first 98 cover up to 49 s with no request.
        Assert.DoesNotContain(true, seen.Take(98));
        // Samples 98 to 161 cover 49.5 s to 81 s, and the request must show in that window.
        Assert.Contains(true, seen.Skip(98).Take(64));
    }

    [Fact]
    public void TheMicrophoneRecordsAndThePetRepeatsItHigher()
    {
        string wav = Path.Combine(Data, "voice.wav");
        Directory.CreateDirectory(Data);
        // A 2-second tone gives the microphone more input than the 1.4 s recorded.
        WriteTone(wav, 2);
        LaunchIntoLivingRoom();
        AudioSource music = AudioManager.instance.GetComponent<AudioSource>();
        Do("mic " + wav, "click Microphone");
        Assert.Equal(Constants.LISTEN, Character.instance.anim.State);
        Assert.Equal(UIButtonHandler.instance.spriteMicrophoneEnabled, UIButtonHandler.instance.microphoneButton.image.sprite);
        Assert.False(music.isPlaying);

        // It records for 1.4 s and stops with the second click.
        Do("wait 1.4", "click Microphone", "wait 0.5");
        Assert.Equal(Constants.TALK, Character.instance.anim.State);
        AudioSource voice = VoiceRecording.instance.GetComponent<AudioSource>();
        Assert.Equal(1.4f, voice.pitch);
        // The clip length follows the time recorded, not the 2-second file.
        Assert.InRange(voice.clip.length, 1.4f, 1.6f);
        var samples = new float[voice.clip.samples];
        voice.clip.GetData(samples, 0);
        // The tone's peak is 10000 / 32767 ≈ 0.31, so a maximum above 0.2 shows that real samples
        // came through, not silence.
        Assert.True(samples.Max() > 0.2f);
        // At pitch 1.4 the clip plays for its length / 1.4.
        Do("wait 0.95");
        Assert.True(VoiceRecording.instance.isPlaying);
        Do("wait 1");
        Assert.False(VoiceRecording.instance.isPlaying);
        // When playback ends, the background music resumes.
        Assert.True(music.isPlaying);

        // While the pet sleeps, the microphone opens the wake-up panel instead of recording.
        PlayerPrefs.SetInt(Constants.IS_SLEEPING, 1);
        Do("wait 1", "click Microphone");
        Assert.Contains("Text HUD/purchaseItemPanelTitle: Wake me up", Program.Show());
    }

    [Fact]
    public void ARecordingStoppedAtThirtySecondsIsRepeatedAndFreesTheRoomButtons()
    {
        string wav = Path.Combine(Data, "voice.wav");
        Directory.CreateDirectory(Data);
        WriteTone(wav, 2);
        LaunchIntoLivingRoom();
        // The 31-second wait runs past the 30-second cap, so recording stops by itself and plays
        // back.
        Do("mic " + wav, "click Microphone", "wait 31");
        Assert.Contains("playRecordClip", AudioLog.Played);
        Assert.InRange(VoiceRecording.instance.GetComponent<AudioSource>().clip.length, 29.9f, 30.1f);
        // Getting into the kitchen shows the room buttons work again after the automatic stop.
        Do("click KitchenRoom", "wait 1");
        Assert.Equal(Constants.KITCHENROOM, Scene);
    }

    // A 16-bit PCM mono WAV of a 440 Hz tone.
    static void WriteTone(string path, float seconds)
    {
        // Samples = seconds × 44100, so 2 s gives 88200 samples.
        int n = (int)(seconds * 44100);
        using var w = new BinaryWriter(File.Create(path));
        // The RIFF size is 36 header bytes plus 2 bytes per sample: 2 s gives 36 + 176400 =
        // 176436. The ASCII tags go out one byte per char.
        w.Write("RIFF".ToCharArray()); w.Write(36 + n * 2); w.Write("WAVEfmt ".ToCharArray());
        // fmt chunk: 16 bytes, format 1 (PCM), 1 channel, 44100 Hz, byte rate 44100 × 2 = 88200,
        // block align 2, 16 bits.
        w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(44100); w.Write(88200); w.Write((short)2); w.Write((short)16);
        w.Write("data".ToCharArray()); w.Write(n * 2);
        // An amplitude of 10000 stays well inside the 16-bit range of ±32767.
        for (int i = 0; i < n; i++) w.Write((short)(10000 * System.Math.Sin(2 * System.Math.PI * 440 * i / 44100)));
    }
}
