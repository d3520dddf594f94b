/*
 * Drives activators and their activated targets in code and checks the results through simulated
 * time. Each test builds bare GameObjects with On, wires activator sets with S and Wire, and
 * advances time with Run or single frames with EngineHost.Step. Assertions read active flags,
 * enabled flags, animation state or the messages a Probe recorded. Death is simulated by posting
 * "OnSlinkiDeath" through NotificationCentre, so the tests share that notification state with the
 * code they exercise.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Set = IActivator.IActivatedParameterSet;

namespace Activation;

// Jobs 8 and 9: activators, their IActivated targets and the slot puzzle.
public class ActivationTests : GameTest
{
    /// <summary>
    /// Records each message it receives as a string, in arrival order, so a test can compare the
    /// whole list. OnTimerStart reads the "value" entry of the notification's data.
    /// </summary>
    class Probe : MonoBehaviour
    {
        public List<string> got = new();
        void OnTimerStart(Notification n) => got.Add("timer " + n.data["value"]);
        void Halfway() => got.Add("half");
        void OnDoorOpen() => got.Add("open");
    }
    /// <summary>
    /// on turns true in Activate, which still calls the base class, and turns false in DeActivate,
    /// which does not. The lever test reads it to see when the 0.5 s activatedPeriod starts and
    /// ends.
    /// </summary>
    class Timed : IActivatedTimed
    {
        public bool on;
        public override void Activate(GameObject a = null) { on = true; base.Activate(a); }
        public override void DeActivate(GameObject d = null) => on = false;
    }
    /// <summary>
    /// Counts DeActivate calls, so a test can tell how many times the puzzle was ended.
    /// </summary>
    class Puzzle : IActivatedTimedPuzzle { public int off; public override void DeActivate(GameObject d = null) => off++; }

    /// <summary>
    /// Each component gets its own GameObject, so every target can be shown, hidden or checked on
    /// its own.
    /// </summary>
    static T On<T>() where T : Component => new GameObject().AddComponent<T>();
    static Probe Listen(GameObject go, params string[] names)
    {
        var p = go.AddComponent<Probe>();
        foreach (var n in names) NotificationCentre.AddObserver(p, n);
        return p;
    }
    /// <summary>
    /// One parameter set: every listed target is fired together once delay seconds have passed.
    /// </summary>
    static Set S(float delay, params IActivated[] on) => new Set { activationDelay = delay, activatedObjects = on.ToList() };
    /// <summary>
    /// Replaces the activator's whole activated list with the given sets and returns the same
    /// activator, so it can be assigned inline.
    /// </summary>
    static T Wire<T>(T a, params Set[] sets) where T : IActivator { a.activated = sets.ToList(); return a; }
    /// <summary>
    /// Starts inactive, so Up shows whether an activation switched it on.
    /// </summary>
    static ActivateGameObject Hidden() { var a = On<ActivateGameObject>(); a.gameObject.SetActive(false); return a; }
    static bool Up(Component c) => c.gameObject.activeSelf;
    /// <summary>
    /// Posts with a null sender; the death-reset checks in these tests all rely on this one
    /// notification.
    /// </summary>
    static void Die() => NotificationCentre.PostNotification(null, "OnSlinkiDeath");
    static void Run(float s) => EngineHost.Run(s);

    // Also issue 2's coroutine chain: the Lever's WaitForSeconds delays, ActivateActivator, IActivatedTimed's Invoke.
    [Fact]
    public void LeverDelaysItsSetsAndItsResetCancelsPendingOnes()
    {
        ActivateGameObject near = Hidden(), far = Hidden();
        var timed = On<Timed>(); timed.activatedPeriod = 0.5f;
        var forward = On<ActivateActivator>(); forward.activate = Wire(On<ActivatorWrapper>(), S(0.5f, timed));
        var go = new GameObject("Lever", typeof(BoxCollider), typeof(PullableObject), typeof(Animation));
        foreach (var clip in new[] { "leverOn", "leverOff" }) go.animation.AddClip(new AnimationClip { name = clip, length = 0.5f }, clip);
        // near and forward fire 0.5 s after the pull, far after 3 s. With leverOnTime 2 the lever
        // resets at 2 s, before far's delay ends, which the later !Up(far) check relies on.
        var lever = Wire(go.AddComponent<Lever>(), S(0.5f, near, forward), S(3, far));
        lever.leverOnTime = 2;
        var pull = go.GetComponent<PullableObject>();
        EngineHost.Step();
        pull.PullOff();
        Assert.True(!pull.enabled && lever.animation.IsPlaying("leverOn"));
        // Timeline from the pull at 0: near at 0.5; timed on at 1.0 (the lever's 0.5 plus the
        // wrapper's 0.5) and off at 1.5 (its 0.5 period); the lever resets at 2.0. The checks at
        // 0.6, 1.1, 1.6, 2.1 and 3.6 each fall just after one of these.
        Run(0.6f); Assert.True(Up(near) && !timed.on);
        Run(0.5f); Assert.True(timed.on);
        Run(0.5f); Assert.False(timed.on);
        Run(0.5f); Assert.True(!Up(near) && lever.animation.IsPlaying("leverOff"));
        Run(1.5f); Assert.True(!Up(far) && pull.enabled);
        lever.leverOnTime = 0; lever.deactivateOnSlinkiDeath = true;  // now on until the player dies
        pull.PullOff();
        Run(5); Assert.True(Up(near));
        Die(); Assert.False(Up(near));
    }

    [Fact]
    public void ActivateOnStartDrivesEachTargetAndDeactivationUndoes()
    {
        var shown = On<ActivateGameObject>();
        var inverse = On<DeactivateOnActivate>(); inverse.toActivate = shown;
        var lamp = On<Probe>();
        var enabler = On<EnableOnActivate>(); enabler.toEnable = new[] { lamp }; enabler.initialState = false;
        GameObject first = new GameObject(), second = new GameObject();
        second.SetActive(false);
        var toggle = On<ToggleEnabled>();
        toggle.FirstGroup = new() { first }; toggle.SecondGroup = new() { second };
        var flag = On<ActivateAnimationBool>(); flag.boolName = "open";
        var animator = flag.gameObject.AddComponent<Animator>();
        var animate = On<Animate>(); animate.playedClip = new AnimationClip { name = "open", length = 1 };
        var forward = On<ActivateActivator>();
        // One set with zero delay, so all five targets fire on the same activation.
        var wrapper = forward.activate = Wire(On<ActivatorWrapper>(), S(0, inverse, enabler, toggle, flag, animate));
        On<ActivateOnStart>().toActivate = new[] { forward };
        Run(0.1f);
        // Expected after one activation: shown hidden, the lamp disabled, the groups swapped, and
        // both the Animator bool and the "open" clip running.
        Assert.Equal("False False False True True True",
            $"{Up(shown)} {lamp.enabled} {first.activeSelf} {second.activeSelf} {animator.GetBool("open")} {animate.animation.IsPlaying("open")}");
        // Deactivating undoes the hide and the enable, but first stays inactive; only the second
        // activation, checked at the end, swaps the groups back.
        forward.DeActivate();
        Assert.Equal("True True False", $"{Up(shown)} {lamp.enabled} {first.activeSelf}");
        wrapper.StartActivation();
        Run(0.1f); Assert.Equal("True False", $"{first.activeSelf} {second.activeSelf}");
    }

    [Fact]
    public void TimedPuzzleIgnoresARepeatWhileRunningAndEndsOnDeath()
    {
        var puzzle = On<Puzzle>(); puzzle.timer = 4;
        var probe = Listen(new GameObject(), "OnTimerStart");
        puzzle.Activate();
        // The repeat at 1 s posts no second "OnTimerStart".
        Run(1); puzzle.Activate();
        Assert.Equal(new[] { "timer 4" }, probe.got);
        Run(2.1f); Assert.Equal(1, puzzle.off);
        // Reactivating posts a second timer start. Dying right after it and then waiting 4 s adds
        // exactly one more DeActivate, so the count ends at 2.
        puzzle.Activate(); Die();
        Run(4); Assert.Equal(2, puzzle.off);
        Assert.Equal(2, probe.got.Count);
    }

    [Fact]
    public void MoveTransformFollowsCurvesAndFiresTimedEventsOnce()
    {
        var door = new GameObject().transform;
        MoveTransform mover = null;
        EngineHost.Build(() => { mover = On<MoveTransform>(); mover.objectMoved = door; });
        var open = new GameObject().transform; open.position = new Vector3(4, 2, 0);
        mover.enter = new() { position = open, yOffset = AnimationCurve.Linear(0, 0, 1, 0) };
        // Halfway is never registered with NotificationCentre, so it reaches the probe through the
        // mover's own object. OnDoorOpen has localEvent false, and the probe observes it by name.
        mover.enter.events.Add(new() { time = 0.5f, name = "Halfway" });
        mover.enter.events.Add(new() { time = 1, name = "OnDoorOpen", localEvent = false });
        mover.leave = new() { position = new GameObject().transform, timeTaken = 0.5f };
        var probe = Listen(mover.gameObject, "OnDoorOpen");
        mover.Activate(null);
        // At 0.6 s of the 1 s move, x lies between 2 and 3 of the 4, and only the 0.5 s event has
        // fired.
        Run(0.6f); Assert.InRange(door.position.x, 2, 3); Assert.Equal(new[] { "half" }, probe.got);
        Run(0.6f); Assert.Equal(new[] { "half", "open" }, probe.got);
        Assert.True(Vector3.Distance(new Vector3(4, 0, 0), door.position) < 0.15f);  // the last frame lands just short
        // leave targets a new transform at the origin with a 0.5 s move; the count staying at 2
        // shows the enter events don't fire again.
        mover.DeActivate(null);
        Run(0.6f); Assert.True(door.position.magnitude < 0.2f && probe.got.Count == 2);
    }

    [Fact]
    public void UndissolveRevealsThenDissolves()
    {
        Shader plain = Shader.Find("Diffuse"), dissolve = Shader.Find("Dissolve");
        var fade = On<UndissolveOnActivate>();
        var r = fade.gameObject.AddComponent<MeshRenderer>(); r.sharedMaterial = new Material(plain);
        var c = fade.gameObject.AddComponent<BoxCollider>();
        r.enabled = c.enabled = false;
        fade.renderers = new[] { r }; fade.colliders = new[] { c };
        fade.processColliders = true; fade.dissolveShader = dissolve; fade.dissolveSpeed = 2;
        EngineHost.Step();
        fade.Activate();
        // With dissolveSpeed 2, the reveal is part-way at 0.25 s: the renderer shows with the
        // dissolve shader and the collider is still off. By 0.6 s the plain shader is back and the
        // collider is on.
        Run(0.25f); Assert.True(r.enabled && !c.enabled && r.material.shader == dissolve);
        Run(0.35f); Assert.True(c.enabled && r.material.shader == plain);
        fade.DeActivate();
        Run(0.6f); Assert.False(r.enabled || c.enabled);
        fade.Activate(); Run(0.25f);
        fade.DeActivate(); Run(0.3f); Assert.False(c.enabled);  // the halted reveal doesn't switch it on
    }

    [Fact]
    public void StalkClipEventsRunTheTv()
    {
        var stalk = On<Stalk>();
        stalk.tv = On<FMOD_StudioEventEmitter>(); stalk.grow = On<FMOD_StudioEventEmitter>();
        var screen = stalk.tvScreen = new GameObject();
        screen.SetActive(false);
        // Reads the Animator's "on" bool, the screen's own active flag and both emitters' playback
        // states as one string.
        string State() => $"{stalk.GetComponent<Animator>().GetBool("on")} {screen.activeSelf} {stalk.tv.getPlaybackState()} {stalk.grow.getPlaybackState()}";
        EngineHost.Step();
        // SendMessage calls Grow and OpenTV by name, as clip events would.
        stalk.Activate(null); stalk.SendMessage("Grow"); stalk.SendMessage("OpenTV");
        Assert.Equal("True True PLAYING PLAYING", State());
        stalk.SendMessage("CloseTV"); stalk.DeActivate(null);
        Assert.Equal("False False STOPPED STOPPED", State());
    }

    [Fact]
    public void SpawnerKeepsOneDespawnsOffScreenAndAwaitsDeathAfterAKill()
    {
        // The floor box is 1 high at the origin, so its top is at y 0.5. That is where the enemy
        // is expected, although the spawner sits at y 3.
        On<BoxCollider>().size = new Vector3(20, 1, 4);
        var cam = On<Camera>(); cam.transform.position = new Vector3(0, 2, -22);
        var enemy = EngineHost.NewPrefab("Enemy");
        var body = new GameObject();
        body.transform.parent = enemy.transform;
        body.AddComponent<MeshRenderer>(); body.AddComponent<Despawner>();
        var spawner = On<Spawner>(); spawner.transform.position = new Vector3(0, 3, 0);
        spawner.spawnObject = enemy.AddComponent<EnemyControllerBase>();
        // Disabled so the spawned enemy doesn't move itself between the position checks.
        enemy.GetComponent<KinematicController>().enabled = false;
        // Advances one frame before searching, so spawns, despawns and visibility changes are
        // counted.
        EnemyControllerBase[] Enemies() { EngineHost.Step(); return Object.FindObjectsOfType<EnemyControllerBase>(); }
        // Two activations still leave a single enemy.
        spawner.Activate(null); spawner.Activate(null);
        Assert.Equal(new Vector3(0, 0.5f, 0), Assert.Single(Enemies()).transform.position);
        spawner.DeActivate(null); Assert.Single(Enemies());  // still on screen
        // At x 50 the camera no longer sees the enemy; the extra frame lets that register before
        // the next DeActivate.
        cam.transform.position = new Vector3(50, 2, -22);
        Enemies();
        spawner.DeActivate(null); Assert.Empty(Enemies());

        spawner.Activate(null);
        // After the spawned enemy gets OnPostDeath, further activations spawn nothing until the
        // death notification.
        Enemies()[0].SendMessage("OnPostDeath");
        spawner.Activate(null); Assert.Empty(Enemies());
        Die();
        spawner.Activate(null); Assert.Single(Enemies());
    }

    [Fact]
    public void SlotCheckerOpensOnSolutionClosesWhenBrokenDeathResets()
    {
        var door = Hidden();
        SlotRotation a = On<SlotRotation>(), b = On<SlotRotation>();
        a.positions = 3; b.positions = 4; a.speed = b.speed = 720;
        var checker = On<SlotChecker>(); checker.deactivateOnDeath = true;
        // a has 3 positions and is solved only at 1; b has 4 and is solved at 2 or 3. Each button
        // press turns its slot and then rechecks.
        checker.slotsToCheck = new() { new() { slot = a, solution = new() { 1 } }, new() { slot = b, solution = new() { 2, 3 } } };
        checker.activateOnSolution = new() { door };
        var turnA = Wire(On<ActivatorWrapper>(), S(0, a, checker));
        var turnB = Wire(On<ActivatorWrapper>(), S(0, b, checker));
        bool Turn(IActivator button, int times = 1)
        {
            // Each press gets 0.05 s, enough at 720 degrees per second for the checker's result to
            // show on the door.
            for (int i = 0; i < times; i++) { button.StartActivation(); Run(0.05f); }
            return Up(door);
        }
        Assert.False(Turn(turnA));
        // a is at 1, and b reaches 2 after two presses, so both slots are solved.
        Assert.True(Turn(turnB, 2));
        // Position 2 of 4 is two quarter turns, so b ends 180 degrees about x.
        Run(0.5f); Assert.True(Quaternion.Angle(b.transform.rotation, Quaternion.Euler(180, 0, 0)) < 1);
        Assert.True(Turn(turnB));
        // a moves to 2 and breaks the solution. Two more presses wrap 2 to 0 and then to 1.
        Assert.False(Turn(turnA));
        Assert.True(Turn(turnA, 2));
        // deactivateOnDeath hides the door, and the slot returns to position 0.
        Die(); Assert.True(!Up(door) && a.CurrentPosition == 0);
    }
}
