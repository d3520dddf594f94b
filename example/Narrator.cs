/*
 * Subscribes in Awake to ten game notifications and caches three GUI labels found by object name.
 * Each handler, named after its notification, writes one time-stamped console line through Say.
 * The line combines the notification's data with current state from the lives, level and session
 * singletons and with the cached label text. Handlers also raise static counters and set static
 * flags. These persist across instances, nothing here resets them, and they can be read without a
 * Narrator reference.
 */
using UnityEngine;

// The host's observer: one printed line for each thing the game announces, read from its notifications and the GUI.
public class Narrator : MonoBehaviour
{
    public static int Spawns, SpawnEnds, Hurts, Deaths;
    public static bool TextShown, LevelEnding, LoadRequested;
    dfLabel health, text, total;

    /// <summary>
    /// The time is right-aligned in six characters with two decimals, so 3.5 seconds prints as "[
    /// 3.50s] spawn ...".
    /// </summary>
    public static void Say(string line) => System.Console.WriteLine($"[{Time.time,6:0.00}s] {line}");

    void Awake()
    {
        foreach (var name in new[] { StaticGlobals.SlinkiSpawnEvent, StaticGlobals.SlinkiSpawnEndEvent, StaticGlobals.ShowScorePopup,
                     StaticGlobals.ChangeLivesEvent, StaticGlobals.SlinkiHealthChange, StaticGlobals.SlinkiDeathEvent,
                     StaticGlobals.ShowTextEvent, StaticGlobals.DisableManualPause, StaticGlobals.LevelComplete, StaticGlobals.LoadEvent })
            NotificationCentre.AddObserver(this, name);
        // Unity's GameObject.Find returns null for a missing or inactive object, so these labels
        // must exist and be active when Awake runs, or GetComponent throws.
        health = Find("Health"); text = Find("Text"); total = Find("Total Score");
    }

    static dfLabel Find(string name) => GameObject.Find(name).GetComponent<dfLabel>();
    static float X => StaticGlobals.Slinki.transform.position.x;

    /// <summary>
    /// Spawns is incremented before the test, so only the first notification reads "spawn"; the
    /// sender's x is rounded to a whole unit.
    /// </summary>
    void OnSlinkiSpawn(Notification not) =>
        Say((++Spawns == 1 ? "spawn" : "respawn") + $" at {not.sender.name} (x {not.sender.transform.position.x:0})");

    void OnSlinkiSpawnEnd()
    {
        SpawnEnds++;
        Say($"spawn end: controls on, {LivesManager.Lives} lives");
    }

    void OnShowScorePopup(Notification not) =>
        Say($"score +{not.data["points"]} for {(not.data["reference"] as GameObject).name}: level score {LevelManager.Instance.LevelInfo.CurrentScore}");

    void OnChangeLives(Notification not) => Say($"lives: {not.data["currentLives"]}");

    void OnSlinkiHealthChange()
    {
        var hp = StaticGlobals.Slinki.GetComponent<HealthSystem>();
        // Every change that leaves health below max counts, so a partial heal that stays below max
        // is counted as a hurt too.
        if (hp.currentHp < hp.maxHp) Hurts++;
        // Health at or below zero reads "killed", below max "hurt", otherwise "health full"; the
        // figure printed is the GUI label's text, not the component value.
        Say((hp.currentHp <= 0 ? "killed" : hp.currentHp < hp.maxHp ? "hurt" : "health full") + $" at x {X:0.0}: health {health.Text}");
    }

    void OnSlinkiDeath()
    {
        Deaths++;
        Say($"life lost: {LivesManager.Lives} left");
    }

    void OnShowText() { TextShown = true; Say($"text box: \"{text.Text}\""); }

    void OnDisableManualPause() { LevelEnding = true; Say($"level end reached at x {X:0.0}: the teleporter takes the player"); }

    void OnLevelComplete()
    {
        var info = LevelManager.Instance.LevelInfo;
        Say($"level complete in {info.levelWatch.Elapsed.TotalSeconds:0.0}s: level score {info.CurrentScore}, time bonus {info.GetTimeBonus()}; the tally starts");
    }

    void OnLoadEvent(Notification not)
    {
        LoadRequested = true;
        var session = StaticGlobals.GetCurrentGameSession();
        Say($"next level requested: {not.data["levelName"]} (tally total {total.Text}; saved: score {session.cummulativeScore}, {session.livesRemaining} lives, next level {session.currentLevel})");
    }
}
