using System;
using System.IO;
using UnityEngine;

// The host's part of a run, as Unity's player would do it: load the first level, step frames, feed scripted input
// (run, jump, throw), send the animation events the level's clips would send, and print what happens.
Debug.Quiet = true;
Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "example-run-" + Guid.NewGuid().ToString("N"));
EngineHost.RegisterScene(StaticGlobals.FirstLevel, Forest.Build);
Application.LoadLevel(StaticGlobals.FirstLevel);
EngineHost.Step();
Narrator.Say($"level {Application.loadedLevelName} loaded");

bool ok = Until("the spawn ends", () => Narrator.SpawnEnds == 1, 5)
    && Run("the egg", () => X() > 7, 4)
    && Throw()
    && Until("the lever is pulled", () => Narrator.TextShown, 2)
    && Event(Forest.Lever, "OnSoundPlay")     // the leverOn clip's sound event
    && Until("the boomerang is back", () => Arm().Boomerang.inHand, 3)
    && Enemy()
    && Run("the enemy", () => Narrator.Hurts > 0, 4)
    && Jump(() => X() > 13.5f, 3)            // over the enemy, then on into the pit
    && Until("a fall", () => Narrator.Deaths == 1, 5)
    && Until("the respawn ends", () => Narrator.SpawnEnds == 2, 5)
    && Run("the pit's edge", () => X() > 14, 4)
    && Jump(() => X() > 26 && Slinki().GetComponent<KinematicController>().isGrounded, 3)
    && Run("the level end", () => Narrator.LevelEnding, 6)
    && Until("the next level is requested", () => Narrator.LoadRequested, 60);

foreach (var e in Debug.Errors) Console.WriteLine("error: " + e.Split('\n')[0]);
Directory.Delete(Application.persistentDataPath, true);
return ok ? 0 : 1;

static GameObject Slinki() => StaticGlobals.Slinki;
static float X() => Slinki().transform.position.x;
static Arm Arm() => Slinki().GetComponentInChildren<Arm>();

// Steps frames until done, or reports what didn't happen.
static bool Until(string what, Func<bool> done, float seconds)
{
    for (float t = 0; t < seconds && !done(); t += 0.02f) EngineHost.Step();
    if (!done()) Narrator.Say($"stopped: waited {seconds}s for {what}");
    return done();
}

static bool Run(string toward, Func<bool> until, float seconds)
{
    Narrator.Say($"input: run right toward {toward}");
    Input.SetAxis("Horizontal", 1);
    bool ok = Until(toward, until, seconds);
    Input.SetAxis("Horizontal", 0);
    return ok;
}

static bool Jump(Func<bool> until, float seconds)
{
    Narrator.Say("input: hold jump, running right");
    Input.SetAxis("Horizontal", 1);
    Input.SetButton("Jump", true);
    bool ok = Until("the jump's end", until, seconds);
    Input.SetButton("Jump", false);
    Input.SetAxis("Horizontal", 0);
    return ok;
}

// Aims the mouse at the lever, then presses and releases the throw button.
static bool Throw()
{
    EngineHost.Run(0.3f);
    Input.SetMousePosition(Camera.main.WorldToScreenPoint(Forest.Lever.position));
    Narrator.Say("input: throw the boomerang at the lever");
    Input.SetButton("Fire1", true);
    EngineHost.Step();
    Input.SetButton("Fire1", false);
    EngineHost.Step();
    return true;
}

// An animation event, sent by name as the clip would; it prints the sound it plays.
static bool Event(Transform target, string name)
{
    int sounds = FMOD_StudioSystem.OneShots.Count;
    target.SendMessage(name);
    for (int i = sounds; i < FMOD_StudioSystem.OneShots.Count; i++)
        Narrator.Say($"animation event {name} on {target.name}: one-shot {FMOD_StudioSystem.OneShots[i].path}");
    return true;
}

static bool Enemy()
{
    var enemy = UnityEngine.Object.FindObjectOfType<EnemyControllerBase>();
    if (enemy) Narrator.Say($"enemy spawned: {enemy.name} at x {enemy.transform.position.x:0}, y {enemy.transform.position.y:0}");
    return enemy;
}
