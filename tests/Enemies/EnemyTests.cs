/*
 * Builds each enemy type as a prefab with an eye, a KinematicController set to fixed speeds and
 * the parts its controller reads, then instantiates it on the play plane. The test steers the
 * enemy's state machine by moving one player object in and out of sight and by sending the
 * animation-event messages directly. Each check advances time through EngineHost and reads the
 * name of the method held in the controller's private stateFunc field, so renaming a state method
 * breaks the assertions. Sounds are checked through emitter playback state or counts of recorded
 * one-shots, and animator parameters through Anim.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Enemies;

// Job 11: each enemy prefab, instantiated as a Spawner does, runs its state machine through Action.
public class EnemyTests : GameTest
{
    /// <summary>
    /// Shared depth of the play plane; Put and Enemy both use it, so the player and the enemies
    /// never differ in depth.
    /// </summary>
    static readonly float Z = KinematicController.zPlane;
    /// <summary>
    /// One player per test, made in the constructor. Its layer 8 is the only bit in the vision mask
    /// Enemy gives, so moving this object decides what enemies see.
    /// </summary>
    readonly GameObject player;

    public EnemyTests()
    {
        player = new GameObject("Slinki") { tag = "Player", layer = 8 };
        // A ground slab 200 wide, centred at y -0.5 and 1 high, so its top is y 0 from x -100 to
        // 100. Put's default y of 1 stands a default 2-high controller on it.
        PlayerPrefab.Box(new Vector3(0, -0.5f, 0), new Vector3(200, 1, 0));
        player.AddComponent<CharacterController>();
        player.transform.rotation = Quaternion.LookRotation(Vector3.right);
        // Starts the player 50 away, far past the vision range of 4, so every enemy begins
        // unaware; tests move it closer only when they want a reaction.
        Put(50);
    }

    void Put(float x, float y = 1) => player.transform.position = new Vector3(x, y, Z);

    /// <summary>
    /// Reads the delegate in the non-public instance field stateFunc and returns the name of its
    /// method, for example "StateWander". Every state assertion depends on these method names.
    /// </summary>
    static string State(EnemyControllerBase e) =>
        ((Delegate)typeof(EnemyControllerBase).GetField("stateFunc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e)).Method.Name;

    /// <summary>
    /// Advances the engine by the given seconds, then asserts the state at the end; states passed
    /// through on the way are not checked.
    /// </summary>
    static void Run(float seconds, EnemyControllerBase e, string state)
    {
        EngineHost.Run(seconds);
        Assert.Equal(state, State(e));
    }

    static bool Playing(FMOD_StudioEventEmitter e) => e.getPlaybackState() == FMOD.Studio.PLAYBACK_STATE.PLAYING;
    /// <summary>
    /// Counts recorded one-shots whose path ends with the given suffix, so a test compares counts
    /// taken before and after an event.
    /// </summary>
    static int Shots(string path) => FMOD_StudioSystem.OneShots.FindAll(s => s.path.EndsWith(path)).Count;
    /// <summary>
    /// Emitter adds a new emitter on every call, so two calls give an enemy two separate sounds;
    /// Own returns the emitter already on the object instead.
    /// </summary>
    static FMOD_StudioEventEmitter Emitter(GameObject go) => go.AddComponent<FMOD_StudioEventEmitter>();
    static FMOD_StudioEventEmitter Own(GameObject go) => go.GetComponent<FMOD_StudioEventEmitter>();
    static Animator Anim(Component c) => c.GetComponent<Animator>();

    /// <summary>
    /// Makes a named child of parent, `up` units above the parent's origin in local space; used for
    /// eyes, hands and other attachment points.
    /// </summary>
    static GameObject Kid(GameObject parent, string name, float up = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(0, up, 0);
        return go;
    }

    // The enemy prefab (CharacterController 2 high, an eye seeing the Slinki layer 4 ahead) made live at x.
    static T Enemy<T>(float x, Action<GameObject, T> set = null, float y = 1) where T : EnemyControllerBase
    {
        var root = EngineHost.NewPrefab(typeof(T).Name);
        var eye = Kid(root, "Eye", 0.5f);
        root.AddComponent<CharacterController>();
        var e = root.AddComponent<T>();
        // A visionMask of 1 << 8 sees only the player's layer; a test adds bits when something
        // else must block sight.
        e.eye = eye.transform; e.visionMask = 1 << 8; e.visionRange = 4;
        // The KinematicController is fetched, not added. Its run speed of 5 is the value Kamie's
        // test expects back after a charge.
        var kin = root.GetComponent<KinematicController>();
        kin.runSpeed = 5; kin.jumpHeight = 2; kin.gravity = 20;
        // The caller's settings run on the prefab before it is copied, so the instance inherits
        // them. Children the callback creates are cloned with it, and the instance's fields point
        // at the clones.
        set?.Invoke(root, e);
        // Only the live copy is returned; the prefab stays as the template.
        return ((GameObject)Object.Instantiate(root, new Vector3(x, y, Z), Quaternion.identity)).GetComponent<T>();
    }

    // A bag or jar prefab: its Projectile is off until the throw.
    static GameObject Missile()
    {
        var prefab = EngineHost.NewPrefab("Missile");
        var p = prefab.AddComponent<Projectile>();
        p.rotationSpeeds = new Projectile.RotationSpeeds();
        // The Projectile stays off on the prefab so a held bag or jar does not fly; the tests see
        // it move only after ThrowBag or ThrowJar.
        p.speed = 5; p.enabled = false;
        return prefab;
    }

    [Fact]
    public void SanicHodgeWandersRollsAtThePlayerChasesAndWandersAgain()
    {
        var h = Enemy<SanicHodgeController>(0, (go, e) =>
        {
            e.maxDistance = 2; e.rollTime = 0.5f; e.maxChaseDistance = 1;
            e.idle = Emitter(go); e.roll = Emitter(go);
            e.normalRenderer = Kid(go, "Body").AddComponent<MeshRenderer>();
            var ball = Kid(go, "Ball", 1);
            ball.AddComponent<MeshRenderer>().enabled = false;
            // The ball also serves as the centre of mass. It starts hidden, and the roll is
            // checked through the body renderer turning off.
            e.ball = e.centerOfMass = ball.transform;
            e.ballTrail = Kid(go, "Trail");
            Kid(e.ballTrail, "Dust").AddComponent<ParticleSystem>().playOnAwake = false;
        });
        // After 1 s, with the player 50 away, the hedgehog wanders and has moved more than 0.3
        // right of its spawn at x 0.
        Run(1, h, "StateWander");
        Assert.True(Playing(h.idle) && h.transform.position.x > 0.3f, "wanders right");
        // Puts the player 3 behind it, inside vision range 4; this starts the roll preparation and
        // turns the hedgehog to face -x.
        Put(h.transform.position.x - 3);
        Run(0.2f, h, "RollPrepState");
        Assert.True(Anim(h).GetBool("surprise") && h.transform.forward.x < -0.9f);
        // Nothing here plays the surprise animation, so its end is signalled by sending
        // EndSurprise directly.
        h.SendMessage("EndSurprise");
        Run(0.2f, h, "StateRoll");
        Assert.True(Playing(h.roll) && !h.normalRenderer.enabled && h.ballTrail.GetComponentInChildren<ParticleSystem>().isPlaying);
        // Moving the player 50 away ends the chase. Within 5 s the hedgehog must be wandering
        // again, with the body shown, the roll sound stopped and surprise cleared.
        Put(50);
        Run(5, h, "StateWander");
        Assert.True(h.normalRenderer.enabled && !Playing(h.roll) && !Anim(h).GetBool("surprise"));
        // A second roll checks that the roll state can be entered again, and that Die during a
        // roll stops the roll sound.
        Put(h.transform.position.x - 3);
        Run(0.2f, h, "RollPrepState");
        h.SendMessage("EndSurprise");
        Run(0.2f, h, "StateRoll");
        h.SendMessage("Die");
        Assert.False(Playing(h.roll));
    }

    [Fact]
    public void ScaredSanicHodgeIsSurprisedThenScaredUntilItDies()
    {
        // The player is placed 3 away before the enemy exists, so the first step already sees it.
        Put(3);
        var h = Enemy<ScaredSanicHodgeController>(0, (go, e) => e.idle = Own(go));
        EngineHost.Step();
        Assert.Equal("RollPrepState", State(h));
        // Exactly one surprise one-shot: entering RollPrepState plays it once, not once per frame.
        Assert.Equal(1, Shots("NPCH_surprise"));
        h.SendMessage("EndSurprise");
        // Over 7 s the scared sound repeats at least twice. After Die, 4 more seconds leave the
        // count unchanged.
        EngineHost.Run(7);
        int scared = Shots("NPCH_scared");
        Assert.True(scared >= 2);
        h.SendMessage("Die");
        EngineHost.Run(4);
        Assert.Equal(scared, Shots("NPCH_scared"));
    }

    [Fact]
    public void WallieHodgeSpikesUpUntilTimeHasPassedAndThePlayerIsAway()
    {
        // With spikeTime 1 and safeDistance 10, the enemy stays in StateWall while the player is 3
        // away. Once the player moves to 20 (past 10) and more than 1 s has passed, it must wander
        // again within 0.2 s.
        var h = Enemy<WallieHodgeController>(0, (go, e) => { e.idle = Own(go); e.spikeTime = 1; e.safeDistance = 10; });
        var health = h.GetComponent<HealthSystem>();
        Run(0.5f, h, "StateWander");
        Put(3);
        Run(2, h, "StateWall");
        // While walled its HealthSystem is in god mode, and leaving the wall must clear it.
        Assert.True(health.godMode && Anim(h).GetBool("surprise"));
        Put(20);
        Run(0.2f, h, "StateWander");
        Assert.False(health.godMode);
    }

    [Fact]
    public void BallHodgeFallsFacingThePlayerAndGoesWhenThePlayerDies()
    {
        Put(-5);
        // Spawned at y 6, high above the ground, with the player 5 to its left.
        var h = Enemy<BallHodgeController>(0, null, 6);
        Run(2, h, "StateFall");
        // By now it faces -x toward the player and has dropped below y 1.1, near standing on the
        // ground top at y 0.
        Assert.True(h.transform.forward.x < -0.9f && h.transform.position.y < 1.1f);
        NotificationCentre.PostNotification(player.transform, StaticGlobals.SlinkiDeathEvent);
        // One step after the player's death event the enemy has been destroyed; Unity's overloaded
        // == makes a destroyed reference compare equal to null.
        EngineHost.Step();
        Assert.True(h == null);
    }

    [Fact]
    public void PeckiePeckermonPatrolsThrowsItsBagAndPatrolsAgain()
    {
        var bag = Missile();
        var p = Enemy<PeckiePeckermonController>(0, (go, e) =>
        {
            e.bag = bag; e.hand = Kid(go, "Hand", 0.5f);
            e.path = new[] { new Vector3(-20, 0, 0), new Vector3(20, 0, 0) };
            // No gravity and runSpeed 200 make it fly fast along the path from -20 to 20, so half
            // a second shows it heading for the first point.
            go.GetComponent<KinematicController>().hasGravity = false;
            go.GetComponent<KinematicController>().runSpeed = 200;
        });
        Run(0.5f, p, "StateWander");
        Assert.True(p.transform.position.x < -0.5f, "flies to the first point");
        // Puts the player 3 to its left, within vision range 4.
        Put(p.transform.position.x - 3);
        Run(0.5f, p, "StateThrown");
        Assert.True(Anim(p).GetBool("throw"));
        // The held bag is found by its child name Bag under the hand. ThrowBag and DoneThrowing,
        // sent directly, must leave it with no parent.
        var held = p.hand.transform.FindChild("Bag");
        p.SendMessage("ThrowBag");
        p.SendMessage("DoneThrowing");
        Assert.Null(held.parent);
        // Moving the player after the throw shows the bag keeps its thrown direction: with speed 5
        // from the prefab it goes more than 1 left in 0.5 s.
        Put(50);
        float x = held.position.x;
        EngineHost.Run(0.5f);
        Assert.True(held.position.x < x - 1, "the bag flies where the player was");
        Assert.Equal("StateWander", State(p));
    }

    [Fact]
    public void DefiePeckermonHoversToDropABagThenWaitsOutItsCooldown()
    {
        var bag = Missile();
        Put(3);
        var p = Enemy<DefiePeckermonController>(0, (go, e) =>
        {
            // A coolDownTimeRange of (2, 2) fixes the cooldown at 2 s, so the next throw can be
            // timed.
            e.bag = bag; e.hand = Kid(go, "Hand", -0.5f); e.coolDownTimeRange = new Vector2(2, 2);
            e.path = new[] { new Vector3(10, 0, 0), new Vector3(-10, 0, 0) };
            go.GetComponent<KinematicController>().hasGravity = false;
        }, 4);
        EngineHost.Step();
        var at = p.transform.position;
        Run(0.5f, p, "ThrowState");
        // The position is unchanged after 0.5 s, so it hovers in place while it prepares the drop.
        Assert.Equal(at, p.transform.position);
        p.SendMessage("GrowBag");
        var held = p.hand.transform.FindChild("Bag");
        p.SendMessage("ThrowBag");
        // It is back in StateWander as soon as ThrowBag arrives, before the bag lands.
        Assert.Equal("StateWander", State(p));
        float y = held.position.y;
        // After 1 s the bag has fallen more than 5 straight down and the bird is still wandering,
        // since only 1 of the 2 cooldown seconds has passed. The 1.2 s that follow bring the total
        // to 2.2 s, and it throws again.
        EngineHost.Run(1);
        Assert.True(held.position.y < y - 5, "dropped straight down");
        Assert.Equal("StateWander", State(p));
        Run(1.2f, p, "ThrowState");
    }

    [Fact]
    public void KamiePeckermonDivesAtThePlayerWhileItSeesItThenPatrolsAgain()
    {
        var p = Enemy<KamiePeckermonController>(0, (go, e) =>
        {
            e.path = new[] { new Vector3(-3, 0, 0), new Vector3(3, 0, 0) };
            e.skeleton = Kid(go, "Skeleton").transform;
            e.damageBox = Kid(go, "DamageBox").AddComponent<BoxCollider>();
            e.damageBox.isTrigger = true; e.damageBox.enabled = false;
            e.particles = Kid(go, "Particles").AddComponent<ParticleSystem>();
            e.particles.gameObject.SetActive(false);
            // chargeSpeed 50 replaces runSpeed during the charge; the test reads runSpeed directly
            // to see the swap and the return to 5.
            e.chargeSpeed = 50;
            go.GetComponent<KinematicController>().hasGravity = false;
        }, 4);
        var kin = p.GetComponent<KinematicController>();
        Run(0.3f, p, "StateWander");
        // Puts the player 3 ahead at y 2, in sight of the bird hovering at y 4.
        Put(p.transform.position.x + 3, 2);
        Run(0.3f, p, "PrepCharge");
        Assert.Equal(50, kin.runSpeed);
        // DonePreparing is sent directly. Within 0.3 s the charge must move the bird more than 0.5
        // toward the player, with the damage box and particles on.
        p.SendMessage("DonePreparing");
        float x = p.transform.position.x;
        Run(0.3f, p, "StateCharge");
        Assert.True(p.damageBox.enabled && p.particles.gameObject.activeSelf && p.transform.position.x > x + 0.5f);
        // Losing sight of the player must undo all of the charge setup, not only the state.
        Put(50);
        Run(0.3f, p, "StateWander");
        Assert.True(kin.runSpeed == 5 && !p.damageBox.enabled && !p.particles.gameObject.activeSelf);
    }

    [Fact]
    public void GlutonBeartoiseThrowsJarsWhileItSeesThePlayerThenIdles()
    {
        var jar = Missile();
        var b = Enemy<GlutonBeartoiseController>(0, (go, e) =>
        {
            e.jar = jar; e.dummyJar = EngineHost.NewPrefab("Dummy"); e.hand = Kid(go, "Hand", 1);
            e.idle = Emitter(go); e.drink = Emitter(go);
            // Adds bit 0 to the mask so that the wall placed between them hides the player.
            e.visionMask |= 1;
        });
        Put(-3);
        // A wall 0.2 wide and 4 high at x -1.5 stands between the bear at 0 and the player at -3.
        var wall = PlayerPrefab.Box(new Vector3(-1.5f, 1, 0), new Vector3(0.2f, 4, 0));
        Run(0.5f, b, "StateIdle");
        Assert.True(Playing(b.idle), "a wall on the vision mask hides the player");
        // Object.Destroy takes effect at the end of the frame, so the following run sees a clear
        // line of sight.
        Object.Destroy(wall);
        Run(0.5f, b, "Wait");
        // Seeing the player swaps the idle sound for drink, sets throw2 and turns the bear to face
        // -x.
        Assert.True(Playing(b.drink) && !Playing(b.idle) && Anim(b).GetBool("throw2") && b.transform.forward.x < -0.9f);
        // GrowJar then ThrowJar, in animation order. Half a second later the hand has no children
        // and the Projectile found is already left of x -1.
        b.SendMessage("GrowJar");
        b.SendMessage("ThrowJar");
        EngineHost.Run(0.5f);
        Assert.Equal(0, b.hand.transform.childCount);
        Assert.True(Object.FindObjectOfType<Projectile>().transform.position.x < -1, "the jar flies at the player");
        // With the player gone, DoneThrowing must return the bear to StateIdle instead of throwing
        // again.
        Put(50);
        b.SendMessage("DoneThrowing");
        Run(0.5f, b, "StateIdle");
    }

    [Fact]
    public void SnoreBeartoiseGuardsThenAtItsLastHitChargesJumpsRestsAndStands()
    {
        Put(3);
        var b = Enemy<SnoreBeartoiseController>(0, (go, e) =>
        {
            e.idle = Emitter(go); e.run = Emitter(go);
            e.bellyShield = Kid(go, "Belly").AddComponent<BoxCollider>();
            // maxHp 2 and an empty ignore list, so the single Hit below is not filtered out by
            // damage type.
            var hs = go.AddComponent<HealthSystem>();
            hs.maxHp = 2; hs.ignoreDamage = new System.Collections.Generic.List<DamageData.DamageType>();
            (hs.mesh = Kid(go, "Body").AddComponent<MeshRenderer>()).sharedMaterial = new Material(Shader.Find("Diffuse"));
        });
        EngineHost.Step();
        Assert.Equal("StateGuard", State(b));
        // Moving the player to -3 surprises it into WaitState. SurpriseEnd, with the player still
        // close, sends it straight back to StateGuard.
        Put(-3);
        Run(0.3f, b, "WaitState");
        b.SendMessage("SurpriseEnd");
        Assert.Equal("StateGuard", State(b));
        // The player goes 12 to the left before the hit, so the chase runs a long way left.
        Put(-12);
        // A hit from a default DamageBox, the last one per the test name. After it the bear chases
        // in god mode with the run sound.
        b.GetComponent<HealthSystem>().Hit(new DamageData(new GameObject("Hit").AddComponent<DamageBox>()));
        Run(0.2f, b, "StateChase");
        Assert.True(b.GetComponent<HealthSystem>().godMode && Playing(b.run));
        // 3 s later it has charged past x -5 and is grounded, crying, with the belly shield off.
        // After 3 s more it rises with the shield back, and Standing returns it to guard.
        Run(3, b, "StateGrounded");
        Assert.True(b.transform.position.x < -5 && !b.bellyShield.enabled && Anim(b).GetBool("cry"));
        Run(3, b, "StateWait");
        Assert.True(b.bellyShield.enabled && Anim(b).GetBool("rise"));
        b.SendMessage("Standing");
        Run(0.2f, b, "StateGuard");
    }

    [Fact]
    public void LandshorgLeapsAtThePlayerFlopsWhenStruckAndDivesBackToWandering()
    {
        Put(4);
        // maxDistance 3, with the player at 4. The added HealthSystem lets the test follow god
        // mode, which is on while it waits.
        var s = Enemy<LandshorgController>(0, (go, e) => { e.idle = Own(go); e.maxDistance = 3; go.AddComponent<HealthSystem>(); });
        var health = s.GetComponent<HealthSystem>();
        Run(0.5f, s, "StateWait");
        Assert.True(health.godMode);
        // DoneDiving, sent directly, starts the leap: the jump integer reads 1 after 0.3 s, and 3
        // once it is back in StateWait, by which time it is past x 1 toward the player.
        s.SendMessage("DoneDiving");
        EngineHost.Run(0.3f);
        Assert.Equal(1, Anim(s).GetInteger("jump"));
        Run(1.5f, s, "StateWait");
        Assert.Equal(3, Anim(s).GetInteger("jump"));
        Assert.True(s.transform.position.x > 1, "leapt toward the player");
        // NotHurt before DoneDiving leads to StateFlopping with god mode off; Hurt then sends it
        // back to StateWait.
        s.SendMessage("NotHurt");
        s.SendMessage("DoneDiving");
        Run(1, s, "StateFlopping");
        Assert.False(health.godMode);
        s.SendMessage("Hurt");
        Run(0.3f, s, "StateWait");
        // With the player gone, the next DoneDiving returns it to wandering, in god mode and with
        // the idle sound.
        Put(50);
        s.SendMessage("DoneDiving");
        Run(0.3f, s, "StateWander");
        Assert.True(health.godMode && Playing(s.idle));
    }

    [Fact]
    public void ShorgpriserCloaksAmbushesLeapsAndHidesToAmbushAgain()
    {
        // The LevelManager is kept disabled and only supplies LevelInfo.camoPattern, which must
        // end up as the enemy material's _TintRamp.
        var level = new GameObject("Level").AddComponent<LevelManager>();
        level.enabled = false;
        level.LevelInfo.camoPattern = new Texture2D(4, 4);
        var s = Enemy<ShorgpriserController>(0, (go, e) =>
        {
            e.idle = Own(go); e.collisionLayer = 1;
            Kid(go, "Mesh").AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Camo"));
            e.hitBoxes = new Collider[] { Kid(go, "Head", 1).AddComponent<BoxCollider>() };
            e.hitBoxes[0].isTrigger = true;
            go.AddComponent<HealthSystem>();
        });
        // renderer.material returns the instanced material the enemy edits, so the tint values are
        // read from it.
        var mat = s.GetComponentInChildren<Renderer>().material;
        Run(1, s, "StateAmbush");
        Assert.Same(level.LevelInfo.camoPattern, mat.GetTexture("_TintRamp"));
        // _TintFactor is 0 while ambushing and reaches 1 by the end of the leap.
        Assert.Equal(0, mat.GetFloat("_TintFactor"));
        Put(3);
        EngineHost.Run(0.3f);
        Assert.Equal(1, Anim(s).GetInteger("jump"));
        Run(1.5f, s, "StateWait");
        Assert.Equal(3, Anim(s).GetInteger("jump"));
        Assert.Equal(1, mat.GetFloat("_TintFactor"));
        // MidDive then DoneSubmerging, sent directly. 1.5 s later the jump integer is 5, the head
        // hit box is enabled and god mode is on.
        s.SendMessage("MidDive");
        s.SendMessage("DoneSubmerging");
        EngineHost.Run(1.5f);
        Assert.Equal(5, Anim(s).GetInteger("jump"));
        Assert.True(s.hitBoxes[0].enabled && s.GetComponent<HealthSystem>().godMode);
        Put(50);
        // DoneLanding, with the player away, brings it back to ambush.
        s.SendMessage("DoneLanding");
        Run(0.2f, s, "StateAmbush");
    }

    [Fact]
    public void RunningCrowdTrailsStopsAndCleansUpOnPlayerDeath()
    {
        GameObject crowd = null;
        RunningBeartoiseController bear = null;
        EngineHost.Build(() =>
        {
            crowd = new GameObject("Crowd");
            crowd.AddComponent<RunningBeartoiseCrowdController>();
            Kid(crowd, "Trail").AddComponent<ParticleSystem>().playOnAwake = false;
            var b = Kid(crowd, "Bear");
            b.AddComponent<Animator>();
            bear = b.AddComponent<RunningBeartoiseController>();
            bear.run = Emitter(b); bear.idle = Emitter(b);
            // The other two runners are added by type, each after its own Animator; only their
            // animator flags are checked.
            foreach (var t in new[] { typeof(RunningPeckermonController), typeof(RunningShorgController) })
                Kid(crowd, t.Name).AddComponent<Animator>().gameObject.AddComponent(t);
        });
        var trail = crowd.GetComponentInChildren<ParticleSystem>();
        EngineHost.Step();
        // After one step the bear runs, with the run sound playing and the Animator in state Run.
        Assert.True(Playing(bear.run) && Anim(bear).GetCurrentAnimatorStateInfo(0).IsName("Run"));
        crowd.SendMessage("StartTrail");
        Assert.True(trail.isPlaying);
        // StopBeartoises acts over time. 4.1 s later the trail has stopped, the bear has swapped
        // the run sound for idle, and the peckermon's stop flag is set.
        crowd.SendMessage("StopBeartoises");
        EngineHost.Run(4.1f);
        Assert.True(trail.isStopped && !Playing(bear.run) && Playing(bear.idle));
        Assert.True(Anim(crowd.GetComponentInChildren<RunningPeckermonController>()).GetBool("stop"));
        // The player death event silences the idle sound at once, with no step in between.
        NotificationCentre.PostNotification(player.transform, StaticGlobals.SlinkiDeathEvent);
        Assert.False(Playing(bear.idle));
    }
}
