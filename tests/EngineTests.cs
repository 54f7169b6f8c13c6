/*
 * Checks three things about the engine under the game. A coroutine's timed wait ends only once
 * that much frame time has run. Loading a scene destroys objects that are not kept, while a new
 * layout gets Awake on the load step and Start and Update on the next step. PlayerPrefs written in
 * one launch on a data folder are read by the next launch on that same folder.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EngineTests : Game
{
    [Fact]
    public void CoroutineWaitingForSecondsResumesAfterThatMuchFrameTime()
    {
        Launch();
        Do("tap Baby", "wait 12");
        DialogueBalloon.instance.ShowDialogue("I am hungry. Feed me");
        // The balloon is still up at 2.9 seconds and gone by 3.1, so the hide waits close to three
        // seconds of frame time.
        Engine.Run(2.9f);
        Assert.True(DialogueBalloon.instance.balloon.activeSelf);
        Engine.Run(0.2f);
        Assert.False(DialogueBalloon.instance.balloon.activeSelf);
    }

    class Probe : MonoBehaviour
    {
        public static List<string> calls = new List<string>();
        void Awake() => calls.Add("Awake");
        void Start() => calls.Add("Start");
        void Update() { if (!calls.Contains("Update")) calls.Add("Update"); }
    }

    [Fact]
    public void SceneLoadDestroysWhatIsNotKeptAndWakesTheNewLayout()
    {
        Launch();
        GameObject cradle = GameObject.Find("FirstStartScene");
        AudioManager music = AudioManager.instance;
        Probe.calls.Clear();
        // The layout builder runs during the load, so Probe's Awake is recorded on the same step
        // as the load.
        SceneManager.AddLayout("Probe", () => new GameObject("Probe").AddComponent<Probe>());
        SceneManager.LoadScene("Probe");
        Engine.Step();
        // Comparing with null uses Unity's overloaded equality, which is true for a destroyed
        // object even while the C# reference is still held.
        Assert.True(cradle == null);
        Assert.True(music != null);
        Assert.Equal(new[] { "Awake" }, Probe.calls);
        Engine.Step();
        Assert.Equal(new[] { "Awake", "Start", "Update" }, Probe.calls);
    }

    [Fact]
    public void PlayerPrefsWrittenByOneRunAreReadByTheNext()
    {
        Launch();
        PlayerPrefs.SetInt(Constants.COINS, 345);
        PlayerPrefs.SetString(Constants.PREVIOUS_LOADED_SCENE, "Kitchen=Room");
        Launch();
        Assert.Equal(345, PlayerPrefs.GetInt(Constants.COINS));
        Assert.Equal("Kitchen=Room", PlayerPrefs.GetString(Constants.PREVIOUS_LOADED_SCENE));
    }
}
