using System.Collections.Generic;
using UnityEngine;

// What the first level's scene file would hold, built in code: floors and walls on the play plane, a pit, the start
// checkpoint, an egg, a lever that drops an enemy from a Spawner, the level end teleporter, camera, GUI and the host's
// Narrator. Feet stand on y = 0; the player runs toward +x.
public static class Forest
{
    static readonly float Z = KinematicController.zPlane;
    public static Transform Lever;

    public static void Build()
    {
        Box("Floor", 4, -0.5f, 24, 1);          // x -8 .. 16
        Box("Far Floor", 32, -0.5f, 16, 1);     // x 24 .. 40, the pit between
        Box("Pit Floor", 20, -4.5f, 8, 1);
        Box("Left Wall", -8.5f, 5, 1, 10);
        Box("Right Wall", 40.5f, 5, 1, 10);
        var pit = Box("Pit", 20, -2.5f, 8, 1, trigger: true);
        pit.AddComponent<DeathPit>();
        pit.AddComponent<DamageBox>().damage = DamageData.DamageType.InstantDeath;

        var start = Box("Start Checkpoint", 0, 1.96f, 2, 2, trigger: true).AddComponent<Checkpoint>();
        start.gameObject.AddComponent<ParticleConverge>();
        start.slinkiPrefab = Player();
        start.inverterSphere = Child(start.gameObject, "Inverter Sphere", Vector3.zero);
        start.inverterSphere.SetActive(false);

        var level = new GameObject("Level Manager").AddComponent<LevelManager>();
        level.startCheckpoint = start;
        level.LevelInfo.nextLevel = "forest2";

        var egg = Box("Egg", 5, 0.8f, 0.6f, 0.8f, trigger: true).AddComponent<ItemCollectable>();
        egg.gameObject.AddComponent<MeshRenderer>();
        egg.eggName = ItemCollectable.eggNames.eggNuno;
        egg.glow = EngineHost.NewPrefab("Glow").AddComponent<TemporaryEffect>();
        egg.glow.destroy = true;

        // The lever hangs above the path; the boomerang pulls it and it drops an enemy ahead, with a warning.
        var spawner = new GameObject("Spawner").AddComponent<Spawner>();
        spawner.transform.position = new Vector3(12, 3, Z);
        spawner.rayCast = false;
        spawner.spawnObject = Hodge();
        var warning = new GameObject("Warning").AddComponent<DisplayText>();
        warning.text = "Watch out above!";
        var lever = Box("Lever", 9, 4.5f, 0.6f, 1);
        Lever = lever.transform;
        lever.AddComponent<PullableObject>();
        var anim = lever.AddComponent<Animation>();
        anim.AddClip(new AnimationClip { length = 0.5f }, "leverOn");
        anim.AddClip(new AnimationClip { length = 0.5f }, "leverOff");
        lever.AddComponent<Lever>().activated = new List<IActivator.IActivatedParameterSet> {
            new IActivator.IActivatedParameterSet { activatedObjects = new List<IActivated> { spawner, warning } } };

        // The teleporter at the end: its trigger sits above the player's hit box, so only the body enters it.
        var end = Box("Level End", 34, 2.95f, 2, 2.1f, trigger: true);
        var teleport = end.AddComponent<BrokenDespawnTeleportAnimation>();
        teleport.inverterSphere = Child(end, "Inverter Sphere", new Vector3(0, -0.99f, 0));
        teleport.inverterSphere.SetActive(false);
        teleport.teleporters = new Animator[0];
        end.AddComponent<ParticleConverge>();
        end.AddComponent<ActivatorWrapper>().activated = new List<IActivator.IActivatedParameterSet>();
        end.AddComponent<LevelEnd>();

        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraBehavior>();
        level.Cursor = new GameObject("Aim Cursor").AddComponent<AimCursor>();
        Gui();
        new GameObject("Narrator").AddComponent<Narrator>();
    }

    // The GUI: score with its popup, the lives digit, health, the text box, the end-of-level tally and the load screen.
    static void Gui()
    {
        new GameObject("GUI").AddComponent<dfGUIManager>();
        var popup = EngineHost.NewPrefab("Score Popup");
        popup.AddComponent<dfLabel>();
        popup.AddComponent<dfFollowObject>();
        Label("Score").gameObject.AddComponent<ScoreGUI>().scorePopup = popup;
        var lives = Label("Lives", "0");
        var counter = lives.gameObject.AddComponent<LivesCounter>();
        counter.turnDown = Flip(lives, 0, 90);
        counter.turnUp = Flip(lives, 90, 0);
        var health = Label("Health");
        health.gameObject.AddComponent<HealthCounter>().label = health;
        new GameObject("Text Box").AddComponent<TextBox>().label = Label("Text");
        var stats = new GameObject("Level Stats");
        stats.AddComponent<dfPanel>();
        var tally = stats.AddComponent<EndLevelStats>();
        tally.TimeBonusLabel = Label("Time Bonus");
        tally.LevelScoreLabel = Label("Level Score");
        tally.TotalScoreLabel = Label("Total Score");
        tally.points = stats.AddComponent<FMOD_StudioEventEmitter>();
        var load = new GameObject("Load Screen");
        load.AddComponent<dfSprite>().IsVisible = false;
        load.AddComponent<LoadScreen>();
    }

    // Root "Slinki" (tag Player): CharacterController 2 high, KinematicController, HealthSystem, Animator,
    // PlayerController, Controls; children Body, Camera Focus Point, HitBox, Ledge and Arm holding the Boomerang.
    static GameObject Player()
    {
        var root = EngineHost.NewPrefab("Slinki");
        root.tag = "Player";
        root.transform.rotation = Quaternion.LookRotation(Vector3.right);
        var body = Child(root, "Body", Vector3.zero);
        Child(root, "Camera Focus Point", new Vector3(0, 1, 0));
        var arm = Child(root, "Arm", new Vector3(0, 0.5f, 0));
        var boomerang = Child(arm, "Boomerang", Vector3.zero);
        boomerang.AddComponent<Boomerang>();
        // Its DamageBox hurts what it hits; the collider every DamageBox has stays off.
        boomerang.AddComponent<BoxCollider>().enabled = false;
        boomerang.AddComponent<DamageBox>().damage = DamageData.DamageType.Simple;
        var hitBox = Child(root, "HitBox", Vector3.zero);
        var ledge = Child(root, "Ledge", new Vector3(0, -0.9f, 0.6f));
        body.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
        var hit = hitBox.AddComponent<BoxCollider>();
        hit.isTrigger = true; hit.size = new Vector3(0.8f, 1.6f, 0.8f);  // inside the body, clear of other bodies
        hitBox.AddComponent<HitBox>();
        arm.AddComponent<Arm>();
        root.AddComponent<CharacterController>();
        var kin = root.AddComponent<KinematicController>();
        kin.runSpeed = 8; kin.jumpHeight = 2; kin.gravity = 20;
        Health(root, 3, body);
        root.AddComponent<Animator>();
        var pc = root.AddComponent<PlayerController>();
        pc.accelaration = 10; pc.airAccelaration = 5; pc.maxHorizontalAir = 8; pc.ascendingMaxTime = 0.4f;
        pc.ledgeDetector = ledge.transform; pc.ground = ~0;
        root.AddComponent<Controls>();
        return root;
    }

    // A ball hodge: it drops where it is spawned, and its spikes hurt.
    static EnemyControllerBase Hodge()
    {
        var root = EngineHost.NewPrefab("Ball Hodge");
        var body = Child(root, "Body", Vector3.zero);
        body.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
        var spikes = Child(root, "Spikes", Vector3.zero);
        var box = spikes.AddComponent<BoxCollider>();
        box.isTrigger = true; box.size = new Vector3(1.6f, 1.2f, 1.6f);
        spikes.AddComponent<DamageBox>().damage = DamageData.DamageType.Simple;
        root.AddComponent<CharacterController>().height = 1;
        root.AddComponent<KinematicController>().gravity = 20;
        root.AddComponent<Animator>();
        Health(root, 1, body);
        return root.AddComponent<BallHodgeController>();
    }

    static void Health(GameObject go, int hp, GameObject body)
    {
        var health = go.AddComponent<HealthSystem>();
        health.maxHp = hp; health.mesh = body.GetComponent<Renderer>(); health.deathTimer = 1;
        health.ignoreDamage = new List<DamageData.DamageType>();
    }

    static GameObject Box(string name, float x, float y, float w, float h, bool trigger = false)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, Z);
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(w, h, 4);
        box.isTrigger = trigger;
        return go;
    }

    static GameObject Child(GameObject parent, string name, Vector3 local)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = local;
        return go;
    }

    static dfLabel Label(string name, string text = "")
    {
        var label = new GameObject(name).AddComponent<dfLabel>();
        label.Text = text;
        return label;
    }

    // Half of the lives digit's flip: the label turns about its x axis.
    static dfTweenVector3 Flip(dfLabel label, float from, float to)
    {
        var tween = label.gameObject.AddComponent<dfTweenVector3>();
        tween.Target = new dfComponentMemberInfo { Component = label.transform, MemberName = "localEulerAngles" };
        tween.StartValue = new Vector3(from, 0, 0);
        tween.EndValue = new Vector3(to, 0, 0);
        tween.Length = 0.15f;
        return tween;
    }
}
