using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh engine on an empty data folder and plays through the player.</summary>
public abstract class Game : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "pet-test-" + Guid.NewGuid().ToString("N"));

    protected Game()
    {
        Engine.Out = null;
    }

    /// <summary>Starts the game as the player does, at the first scene.</summary>
    protected void Launch() => Program.Start(Data);

    /// <summary>A first launch: the cradle, then a tap that wakes the baby into the living room.</summary>
    protected void LaunchIntoLivingRoom()
    {
        Launch();
        Do("tap Baby", "wait 12");
    }

    /// <summary>What the game prints from now on: logs, URLs opened, scene loads.</summary>
    protected System.IO.StringWriter Printed()
    {
        var printed = new StringWriter();
        Engine.Out = printed;
        return printed;
    }

    protected static Animator AnimatorOf(string name) => GameObject.Find(name).GetComponent<Animator>();

    protected void Do(params string[] commands)
    {
        foreach (string c in commands) Program.Command(c);
    }

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    public void Dispose()
    {
        Engine.Reset(Data);
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
    }
}
