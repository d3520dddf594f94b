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

    public virtual void Dispose()
    {
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
    }
}
