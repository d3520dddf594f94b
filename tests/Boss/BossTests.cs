/*
 * Plays the owl boss fight and the wave motion cannon in scripted scenes, stepping the engine and
 * asserting on the state the game code leaves behind. Fight builds the arena inside the level
 * kit's scene. It then sets up an owl prefab with health, shield and attack parts and minion
 * prefabs, has the owl spawner make a copy, and ends its spawn by sending DoneSpawning. The fields
 * Fight fills (owl, hs, anim, spawner, spike, gate, core, light) are what the tests and Strike
 * read, so Strike only works after Fight. The cannon test builds its own scene without the level
 * kit.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Set = IActivator.IActivatedParameterSet;

namespace Boss;

// Job 12: the owl fight in an arena found by name, beside the level's start; the wave motion cannon.
public class BossTests : GameTest
{
    /// <summary>
    /// State shared between Fight, Strike and the tests; flashes is raised by the TweenCompleted
    /// handler attached in Fight, once per finished flash tween group.
    /// </summary>
    OwlController owl; HealthSystem hs; Animator anim; Spawner spawner; GameObject spike, gate, core; Light light; int flashes;

    /// <summary>
    /// With a parent, the world position is set first and then kept, because assigning
    /// transform.parent keeps the world position.
    /// </summary>
    static GameObject N(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, KinematicController.zPlane);
        if (parent) go.transform.parent = parent.transform;
        return go;
    }
    /// <summary>
    /// Unlike N, SetParent with false keeps the child's local position at zero, so the child sits
    /// on its parent's origin.
    /// </summary>
    static GameObject C(GameObject p, string n) { var c = new GameObject(n); c.transform.SetParent(p.transform, false); return c; }
    /// <summary>
    /// Each renderer gets a material of its own.
    /// </summary>
    static Renderer Rend(GameObject go) { var r = go.AddComponent<MeshRenderer>(); r.sharedMaterial = new Material(Shader.Find("D")); return r; }
    static GameObject Trig<T>(GameObject go) where T : Component { go.AddComponent<BoxCollider>().isTrigger = true; go.AddComponent<T>(); return go; }
    /// <summary>
    /// ignoreDamage gets an empty list so that no damage type is ignored, and the trigger HitBox
    /// child is what damage boxes reach.
    /// </summary>
    static void Health(GameObject go, int hp)
    {
        var h = go.AddComponent<HealthSystem>();
        h.maxHp = hp; h.mesh = Rend(C(go, "Body")); h.deathTimer = 2; h.ignoreDamage = new List<DamageData.DamageType>();
        Trig<HitBox>(C(go, "HitBox"));
    }
    /// <summary>
    /// The kinematic rigidbody lets the trigger report overlaps while the spike is moved by hand;
    /// at y -50 it stays away from the fight until Strike moves it.
    /// </summary>
    static GameObject Spike(float y) { var s = Trig<DamageBox>(N("Spike", 0, y)); s.AddComponent<Rigidbody>().isKinematic = true; return s; }
    // An ActivatorWrapper whose one set activates target (made inactive).
    static GameObject Act(string name, float x, float y, GameObject target)
    {
        target.SetActive(false);
        var go = N(name, x, y);
        // The target was made inactive first, so it only appears when this activator's set fires.
        go.AddComponent<ActivatorWrapper>().activated = new List<Set> { new Set { activatedObjects = new List<IActivated> { target.AddComponent<ActivateGameObject>() } } };
        return go;
    }
    /// <summary>
    /// Steps until c holds or max seconds pass, counting 0.02 per step (30 gives up to 1500 steps);
    /// if c is already true it returns true without stepping, and the final call reports the state
    /// after the last step.
    /// </summary>
    static bool Until(System.Func<bool> c, float max = 30)
    {
        for (float t = 0; t < max && !c(); t += 0.02f) EngineHost.Step();
        return c();
    }
    // Holds the spike on the owl until a hit lands.
    void Strike()
    {
        int hp = hs.currentHp;
        // The spike is pinned again on every step because the owl keeps moving, so the condition
        // both places it and checks for a lost hit point.
        Assert.True(Until(() => { spike.transform.position = owl.transform.position; return hs.currentHp < hp; }));
        // Parked far below, so the next hit only comes through another Strike.
        spike.transform.position = Vector3.down * 50;
    }

    // The level spawns the player; the owl's spawner makes the owl, whose spawn clip ends with DoneSpawning.
    void Fight()
    {
        // A fixed seed makes the fight's random choices repeat from run to run.
        Random.seed = 1;
        new LevelKit(more: () =>
        {
            // The gate is shown only through the Intro Section activator and the core only through
            // Center; the name Owl Enterance is used as spelled.
            Act("Intro Section", 0, 0, gate = N("Gate")); Act("Center", 20, 6, core = N("Core")); N("Owl Enterance", 40, 8);
            // Each phase holder gets two unnamed waypoints at one height, for example Phase 0 at x
            // 50 and 32, y 10.
            foreach (var (n, a, b, y) in new[] { ("Phase 0", 50f, 32f, 10f), ("Phase 1", 12f, 28f, 6f), ("Phase 2", 12f, 28f, 8f) })
            { var p = N(n + " Waypoints"); N("", a, y, p); N("", b, y, p); }
            // Ground gets three spawners at x 16, 20 and 24, Air gets two at x 16 and 20, all at y
            // 1 with ray casting off.
            foreach (var (n, k) in new[] { ("Ground", 3), ("Air", 2) })
            { var g = N(n + " Waypoints"); for (int i = 0; i < k; i++) N("S", 16 + 4 * i, 1, g).AddComponent<Spawner>().rayCast = false; }
            N("Platforms"); N("WindZone");
            // The Wind activator is moved under Wind Holders after it is made, and it has a WP
            // child at its own position.
            var w = Act("W", 8, 6, N("Wind")); w.transform.parent = N("Wind Holders").transform; N("WP", 8, 6, w);
            var col = N("Energy Column");
            foreach (var n in new[] { "Column", "Ray0", "Ray1" }) Rend(C(col, n));
            light = C(col, "Light").AddComponent<Light>();
            var fl = N("Flash").AddComponent<OwlFlash>();
            (fl.flashAnimation = fl.gameObject.AddComponent<dfTweenGroup>()).TweenCompleted += _ => flashes++;
            (spawner = N("Owl Spawner", 50, 10).AddComponent<Spawner>()).rayCast = false;
            spike = Spike(-50);
        });
        // The prefab is built after the level, because it is handed to the spawner created inside
        // the level kit.
        var pre = EngineHost.NewPrefab("Owl");
        pre.AddComponent<CharacterController>();
        var k = pre.AddComponent<KinematicController>(); k.gravity = 0; k.runSpeed = 10;
        Health(pre, 4);
        var o = pre.AddComponent<OwlController>();
        o.damageBall = C(pre, "Ball"); o.damageBall.SetActive(false);
        o.wind = C(pre, "Wind").AddComponent<ParticleSystem>(); o.invincibility = C(pre, "Shield").AddComponent<ParticleSystem>();
        o.gust = C(pre, "Gust").AddComponent<FMOD_StudioEventEmitter>();
        o.deadColor = Color.gray; o.startingColor = Color.blue;
        o.damageGradient = new Gradient();
        o.damageColliders = new[] { Trig<DamageBox>(C(pre, "Claws")).collider };
        var minion = EngineHost.NewPrefab("Minion"); minion.AddComponent<CharacterController>();
        // Ground and air share one array with the single minion prefab.
        o.groundEnemies = o.airEnemies = new[] { minion.AddComponent<EnemyControllerBase>() };
        spawner.spawnObject = o;
        // The two seconds let the level kit's player spawn finish before the owl is made.
        EngineHost.Run(2);
        spawner.Activate(null);
        // The owl is found by type because the spawner makes a copy; its health and animator are
        // taken from that copy.
        owl = Object.FindObjectOfType<OwlController>(); hs = owl.GetComponent<HealthSystem>(); anim = owl.GetComponent<Animator>();
        EngineHost.Step();
        // The spawn clip's closing event is sent by hand.
        owl.SendMessage("DoneSpawning");
    }

    [Fact]
    public void IntroShieldsTheOwlPhase1AttacksWithBallAndScreamAPlayerDeathResetsTheArena()
    {
        Fight();
        EngineHost.Run(1);
        // One second in, the intro has shown the gate and the owl is shielded; Until then waits
        // for the shield to drop.
        Assert.True(gate.activeSelf && hs.godMode);
        Assert.True(Until(() => !hs.godMode));
        Assert.Equal(Color.white, light.color);
        // The owl is expected to stay shielded while its damage ball is out, and the ball's x
        // scale to reach 15 after 2.5 s.
        Assert.True(Until(() => owl.damageBall.activeSelf) && hs.godMode);
        EngineHost.Run(2.5f);
        Assert.Equal(15, owl.damageBall.transform.localScale.x);
        Assert.True(Until(() => !owl.damageBall.activeSelf) && !hs.godMode);
        Assert.True(Until(() => anim.GetBool("scream")));
        // The scream's sound event is sent by hand; three seconds later both ground and air spawns
        // are expected to have made a minion, two in all, with at least three flashes.
        owl.SendMessage("PlayScreamSound");
        EngineHost.Run(3);
        Assert.Equal(2, Object.FindObjectsOfType<EnemyControllerBase>().Length);
        Assert.True(flashes >= 3 && hs.godMode);
        // Ending the attack by hand should drop the shield within one second.
        owl.SendMessage("DoneAttacking");
        Assert.True(Until(() => !hs.godMode, 1));
        LevelKit.Hit(DamageData.DamageType.InstantDeath);  // the player dies: the arena resets, the owl goes
        EngineHost.Run(1.5f);
        // A destroyed owl compares false in Unity's null check; the reset is expected to hide the
        // gate again and set the light back to the starting blue.
        Assert.False(owl || gate.activeSelf);
        Assert.Equal(Color.blue, light.color);
        // After the reset, the spawner can make a new owl.
        spawner.Activate(null);
        Assert.True(Object.FindObjectOfType<OwlController>());
    }

    [Fact]
    public void ThirdHitSwitchesToPhase2AndTheLastKillsTheOwlAndSavesTheWin()
    {
        Fight();
        Assert.True(Until(() => !hs.godMode));
        // Three hits take the owl from 4 to 1 hit point, and the third is expected to start the
        // phase change: shielded, slowed time and claws off.
        Strike(); Strike(); Strike();
        Assert.True(anim.GetBool("phase") && hs.godMode && Time.timeScale < 1 && !owl.damageColliders[0].enabled);
        EngineHost.Run(5);
        // During the change the owl is expected to sink below y 2 within five seconds and then set
        // rise.
        Assert.True(owl.transform.position.y < 2);
        Assert.True(Until(() => anim.GetBool("rise"), 5));
        // The animation event that ends the change is sent by hand; phase 2 is expected to show
        // the core.
        owl.SendMessage("BeginPhase2");
        Assert.True(Until(() => !hs.godMode) && core.activeSelf);
        // The fourth hit takes the last point.
        Strike();
        Application.persistentDataPath += "/";  // drops the in-memory copy: read back from the file
        Assert.True(StaticGlobals.GetUnlockables().gameBeat);
        EngineHost.Run(5);
        // Five seconds after the kill the owl is gone, time runs at full speed and the light shows
        // the dead gray.
        Assert.False(owl);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(Color.gray, light.color);
    }

    [Fact]
    public void HitCannonChargesThenItsBeamStopsAtTheWallAndBlowsTheBoulder()
    {
        // Declared outside Build so that its callback can fill them for the assertions.
        GameObject wall = null, beam = null, s = null; Rigidbody boulder = null; WaveMotionWeapon wmw = null; LineRenderer line = null; ParticleSystem fx = null;
        EngineHost.Build(() =>
        {
            var cam = N("Main Camera"); cam.tag = "MainCamera"; cam.AddComponent<Camera>(); cam.AddComponent<CameraBehavior>().enabled = false;
            // The wall stands at x -10, in the beam's path from the laser at x 0.
            wall = PlayerPrefab.Box(new Vector3(-10, 2, 0), Vector3.one);
            var b = N("Boulder", -9.7f, 5); boulder = b.AddComponent<Rigidbody>(); b.AddComponent<BoulderExplode>();
            var laser = N("Wave Motion Laser", 0, 2);
            Health(laser, 3);
            wmw = laser.AddComponent<WaveMotionWeapon>(); wmw.decay = new AnimationCurve();
            wmw.chargeParticles = C(laser, "Charge");
            wmw.beam = beam = C(laser, "Wave Beam 2");
            var bg = beam.AddComponent<BeamGrow>(); line = bg.laserLine = beam.AddComponent<LineRenderer>(); bg.laserCollisions = ~0;
            fx = bg.collideEffect = C(beam, "Wave impact").AddComponent<ParticleSystem>();
            // The boulder starts inactive, and the weapon's test activator is its only way back.
            b.SetActive(false); wmw.test = b.AddComponent<ActivateGameObject>();
            // The spike sits on the laser at height 2, so its first overlap counts as a hit.
            s = Spike(2);
        });
        EngineHost.Run(0.04f);
        // The spike is destroyed after the first steps, so only one hit lands.
        Object.Destroy(s);
        // While the weapon charges, its health is off and the beam is not yet shown.
        Assert.True(wmw.chargeParticles.activeSelf && !beam.activeSelf && !wmw.GetComponent<HealthSystem>().enabled);
        EngineHost.Run(4.1f);
        Assert.True(beam.activeSelf && fx.isPlaying);
        // The beam's end point is expected to stop on the wall at x -10, and the impact effect to
        // be placed at x -9.7.
        Assert.Equal(-10f, line.GetPosition(1).x, 3);
        Assert.Equal(-9.7f, fx.transform.position.x, 3);
        EngineHost.Run(1.5f);
        // The boulder is expected to be active and launched upward faster than 4000.
        Assert.True(boulder.gameObject.activeSelf && boulder.velocity.y > 4000);
        wall.SetActive(false);
        EngineHost.Step();
        // With the wall gone, the end point is expected at x -250.5 after one step, with the
        // impact effect stopped.
        Assert.Equal(-250.5f, line.GetPosition(1).x, 3);
        Assert.False(fx.isPlaying);
        EngineHost.Run(1.5f);
        Assert.False(beam.activeSelf);
    }
}
