using System;
using UnityEngine;

// A level as its scene holds it, built through EngineHost.Build so Awake runs in scene order: the LevelManager
// (LivesManager beside it), a floor, the start checkpoint at x 0 holding the player prefab, the gameplay camera and
// the load screen; `more` adds what a test needs in the same scene. Helpers build the other level pieces.
public class LevelKit
{
    public LevelManager manager;
    public Checkpoint start;

    public LevelKit(string nextLevel = "forest2", Action more = null) => EngineHost.Build(() =>
    {
        manager = new GameObject("Level").AddComponent<LevelManager>();
        manager.LevelInfo.nextLevel = nextLevel;
        manager.startCheckpoint = start = Checkpoint(0);
        PlayerPrefab.Box(new Vector3(0, -0.5f, 0), new Vector3(80, 1, 1));
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<UnityEngine.Camera>();
        cam.AddComponent<CameraBehavior>();
        Gui<dfSprite, LoadScreen>();
        more?.Invoke();
    });

    public LevelInfo Info => manager.LevelInfo;
    public static GameObject Slinki => StaticGlobals.Slinki;

    // A checkpoint trigger at x with its glow renderer, particles and inverter sphere, spawning the player prefab
    // (which gets the "Camera Focus Point" CameraBehavior follows).
    public static Checkpoint Checkpoint(float x)
    {
        var prefab = PlayerPrefab.Make();
        new GameObject("Camera Focus Point").transform.SetParent(prefab.transform, false);
        var go = new GameObject("Checkpoint");
        go.transform.position = new Vector3(x, 1.96f, KinematicController.zPlane);
        var sphere = new GameObject("Inverter Sphere");
        sphere.transform.SetParent(go.transform, false);
        sphere.SetActive(false);
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true; box.size = new Vector3(1, 4, 4);
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
        go.AddComponent<ParticleConverge>().enabled = false;
        var cp = go.AddComponent<Checkpoint>();
        cp.slinkiPrefab = prefab; cp.inverterSphere = sphere;
        return cp;
    }

    // A GUI control C holding the game's component G.
    public static G Gui<C, G>(string text = "0") where C : dfControl where G : Component
    {
        var go = new GameObject(typeof(G).Name);
        if (go.AddComponent<C>() is dfLabel label) label.Text = text;
        return go.AddComponent<G>();
    }

    // The score label with its popup prefab.
    public static ScoreGUI Score()
    {
        var popup = EngineHost.NewPrefab("Popup");
        popup.AddComponent<dfLabel>();
        popup.AddComponent<dfFollowObject>();
        var gui = Gui<dfLabel, ScoreGUI>();
        gui.scorePopup = popup;
        return gui;
    }

    // A trigger box of component T at the player, e.g. a pit's DamageBox or a pickup, there for two physics steps
    // (enter, stay).
    public static T Touch<T>(Action<T> set = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.position = Slinki.transform.position;
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.AddComponent<MeshRenderer>();
        var t = go.AddComponent<T>();
        if (t is Item item) item.glow = EngineHost.NewPrefab("Glow").AddComponent<TemporaryEffect>();
        set?.Invoke(t);
        EngineHost.Step();
        EngineHost.Step();
        if (go) UnityEngine.Object.DestroyImmediate(go);
        return t;
    }

    public static void Hit(DamageData.DamageType type) => Touch<DamageBox>(d => d.damage = type);

    // An enemy with a renderer that scores points when it dies.
    public static GameObject Enemy(string points)
    {
        var go = new GameObject("Enemy");
        go.AddComponent<MeshRenderer>();
        go.AddComponent<AddScoreOnDeath>().pointsToAdd = points;
        return go;
    }
}
