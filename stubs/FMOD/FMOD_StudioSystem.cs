// Stand-in for FMOD Studio's system: one-shots play nothing and are recorded (path, position) for the host to read.
using System.Collections.Generic;
using UnityEngine;

public static class FMOD_StudioSystem
{
    public static readonly List<(string path, Vector3 position)> OneShots = new List<(string path, Vector3 position)>();

    static FMOD_StudioSystem() { EngineHost.Resetting += () => OneShots.Clear(); }

    public static void PlayOneShot(string path, Vector3 position) => OneShots.Add((path, position));
}
