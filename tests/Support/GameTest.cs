using System;
using System.IO;
using UnityEngine;
using Xunit;

// Tests share the engine stand-in's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of every test: a fresh engine, quiet logs and a private save folder.
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        EngineHost.Reset();
        Debug.Quiet = true;
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    }

    // A test also fails when the game logged an error, as Unity logs the exceptions it catches.
    public void Dispose()
    {
        var errors = string.Join("\n", Debug.Errors);
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
        Assert.True(errors == "", errors);
    }

    // A button pressed for one frame, then released.
    protected static void Press(string button)
    {
        Input.SetButton(button, true);
        EngineHost.Step();
        Input.SetButton(button, false);
        EngineHost.Step();
    }
}
