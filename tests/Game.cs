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
