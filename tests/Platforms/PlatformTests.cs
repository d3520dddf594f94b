/*
 * Builds moving, falling and pressure platforms from plain objects and puts a CharacterController
 * rider on top. Positions after timed runs are checked against routes worked out from 2 u/s legs
 * and their waits. Death is simulated by posting OnSlinkiDeath, and the pressure plate test reads
 * the saved session for its slot before and after the plate bottoms out.
 */
using BRIBEVEL.Data.PersistantData;
using FMOD.Studio;
using UnityEngine;
using Xunit;

namespace Platforms;

// Job 10: moving, falling and pressure platforms.
public class PlatformTests : GameTest
{
    // A solid 3x1 slab with a trigger above it where riders stand; each leg waits `wait` s, then runs at 2 u/s.
    static MovingPlatform Platform(float y, float wait, params Vector3[] legs)
    {
        MovingPlatform mp = null;
        EngineHost.Build(() =>
        {
            var go = new GameObject();
            go.transform.position = new Vector3(0, y, 0);
            go.AddComponent<BoxCollider>().size = new Vector3(3, 1, 4);
            var top = go.AddComponent<BoxCollider>();
            top.isTrigger = true; top.center = Vector3.up; top.size = new Vector3(3, 1, 4);
            mp = go.AddComponent<MovingPlatform>();
            // Every leg becomes a Route with the same speed (2, 2, 0) and the same wait, so a leg
            // of 4 along x takes 2 s after its wait.
            mp.route = System.Array.ConvertAll(legs, d => new MovingPlatform.Route { distance = d, speed = new Vector3(2, 2, 0), waitTime = wait });
        });
        return mp;
    }
    static Transform Rider(float feet)
    {
        var t = new GameObject("Rider", typeof(CharacterController)).transform;
        // 1.01 above the feet puts the bottom of a default 2-high controller just over the
        // surface, inside the trigger above the slab.
        t.position = new Vector3(0, feet + 1.01f, 0);
        return t;
    }
    static void Die() => NotificationCentre.PostNotification(null, "OnSlinkiDeath");
    static void Run(float s) => EngineHost.Run(s);
    // On the play plane (riders keep to KinematicController.zPlane); legs end within 0.1 of their end.
    static void Near(float x, float y, Component c, float by = 0.2f)
    {
        var p = c.transform.position;
        // Checks x and y separately, each within `by`; z is not checked.
        Assert.True(Mathf.Abs(x - p.x) < by && Mathf.Abs(y - p.y) < by, x + ", " + y + " vs " + p);
    }

    [Fact]
    public void MovingPlatformGoesAndComesBackWithItsRiderAndRestartsOnDeath()
    {
        // The top is at y 0. With a wait of 1, leg 1 goes 4 right in 2 s and leg 2 goes 2 up in 1
        // s, so at 5.5 s the platform is at (4, 1.5) with the rider standing at y 3.
        var mp = Platform(-0.5f, 1, new Vector3(4, 0), new Vector3(0, 2));
        var rider = Rider(0);
        rider.gameObject.AddComponent<KinematicController>().gravity = 20;
        Run(5.5f); Near(4, 1.5f, mp); Near(4, 3, rider, 0.3f);
        // The return trip takes the same 5 s and brings both back to the start.
        Run(5); Near(0, -0.5f, mp); Near(0, 1, rider, 0.3f);
        // Death puts the platform back exactly at its start, within 0.001.
        Run(2.5f); Die(); Near(0, -0.5f, mp, 0.001f);
        // Restarted: a 1 s wait, then 0.5 s at 2 u/s, gives x 1.
        Run(1.5f); Near(1, -0.5f, mp);
    }

    [Fact]
    public void OneWayPlatformStopsWithItsSoundAndDeathParksIt()
    {
        var mp = Platform(0, 0, new Vector3(2, 0));
        // With neither reversing nor restarting, it stops after its one leg.
        mp.reverseAtEnd = mp.restartAfterDeath = false;
        var sound = mp.gameObject.AddComponent<PlaySoundEvent>().sound = mp.gameObject.AddComponent<FMOD_StudioEventEmitter>();
        EngineHost.Step(); Assert.Equal(PLAYBACK_STATE.PLAYING, sound.getPlaybackState());
        // The sound follows the component: disabling the platform stops the emitter, and enabling
        // it plays again.
        mp.enabled = false; Assert.Equal(PLAYBACK_STATE.STOPPED, sound.getPlaybackState());
        mp.enabled = true; Assert.Equal(PLAYBACK_STATE.PLAYING, sound.getPlaybackState());
        // No wait and 2 units at 2 u/s, so after 3 s it is stopped at x 2 with zero speed.
        Run(3); Near(2, 0, mp); Assert.Equal(Vector3.zero, mp.speed);
        Die();
        // Death still returns it to the origin, and without restarting it stays there.
        Run(2); Assert.Equal(Vector3.zero, mp.transform.position);
    }

    [Fact]
    public void FallingPlatformTiltsAndRestores()
    {
        // A wait of 100 keeps the mover from starting on its own during the test.
        var mp = Platform(-0.5f, 100, Vector3.right);
        var fall = mp.gameObject.AddComponent<FallingPlatform>();
        fall.move = mp; fall.timeToColapse = fall.rotDuration = fall.restoreTime = 1; fall.angle = 90;
        new GameObject("Mesh").transform.parent = fall.transform;
        // The pivot sits at the slab's right edge (x 1.5), at the slab's centre height.
        fall.pivot = new GameObject().transform; fall.pivot.position = new Vector3(1.5f, -0.5f, 0);
        fall.thruster = new GameObject().AddComponent<ParticleSystem>();
        var rider = Rider(0);
        // Within 0.6 s of the rider standing on it, the mover is disabled and the thruster stops
        // emitting.
        Run(0.6f); Assert.False(mp.enabled || fall.thruster.enableEmission);
        rider.position = new Vector3(30, 0, 0);
        // With the rider gone, after 1.6 s more it has tilted 80 to 100 degrees, around the 90
        // set. 2.3 s later it is back at its first position and rotation, with the mover and
        // thruster on again.
        Run(1.6f); Assert.InRange(Quaternion.Angle(fall.transform.rotation, Quaternion.identity), 80, 100);
        Run(2.3f); Assert.True(mp.enabled && fall.thruster.enableEmission);
        Assert.Equal(new Vector3(0, -0.5f, 0), fall.transform.position);
        Assert.Equal(Quaternion.identity, fall.transform.rotation);
    }

    [Fact]
    public void PressurePlateWipesItsSlotAtTheBottomOnlyAndRises()
    {
        // Slot 1 starts with a saved score of 500, so a wipe can be told apart.
        PersistantDataManager.SetGameSession(new GameSession { slot = 1, cummulativeScore = 500 });
        var go = new GameObject("Plate");
        go.AddComponent<BoxCollider>().isTrigger = true;
        var top = new GameObject("Top").transform; top.parent = new GameObject("Rig").transform;  // not at y 0
        top.parent.position = new Vector3(0, 0.25f, 0); top.position = new Vector3(0, 0.5f, 0);
        var tv = new GameObject("TV").AddComponent<MeshRenderer>(); tv.sharedMaterial = new Material(Shader.Find("Screen"));
        var tint = tv.gameObject.AddComponent<SlotTV>().tintScreen = new GameObject("Tint");
        var plate = go.AddComponent<PressurePlate>();
        plate.slotNumber = 1; plate.slotMode = StaticGlobals.GameMode.Hardcore; plate.tv = tv; plate.affectedTransform = top;
        // minimumY 0.1 is how far the top sinks below its rest height of 0.5, down to 0.4; at a
        // sinkSpeed of 0.2 that takes 0.5 s.
        plate.sound = go.GetComponent<FMOD_StudioEventEmitter>(); plate.minimumY = 0.1f; plate.sinkSpeed = 0.2f;
        EngineHost.Step(); Assert.False(tint.activeSelf);
        var rider = Rider(-0.5f);
        // The rider is parented to the sinking top, which after 0.2 s sits between 0.41 and 0.49.
        Run(0.2f); Assert.Same(top, rider.parent);
        Assert.InRange(top.position.y, 0.41f, 0.49f);
        rider.position = new Vector3(20, 0, 0);
        // Leaving before the bottom lets the top rise back to 0.5 and leaves the slot's 500
        // untouched.
        Run(0.3f); Assert.Equal(0.5f, top.position.y);
        Assert.Equal(500, PersistantDataManager.GetGameSession(1).cummulativeScore);

        rider.position = Vector3.zero;
        // Held for 0.7 s, more than the 0.5 s needed, it reaches 0.4. The slot is then replaced by
        // a fresh Hardcore session, and the TV tint shows.
        Run(0.7f); Assert.Equal(0.4f, top.position.y, 3);
        var fresh = PersistantDataManager.GetGameSession(1);
        Assert.True(fresh.cummulativeScore == 0 && fresh.mode == StaticGlobals.GameMode.Hardcore && tint.activeSelf);
        plate.sound.getParameter("deleted").getValue(out float deleted);
        // The plate's sound plays with its deleted parameter at 1.
        Assert.True(deleted == 1 && plate.sound.getPlaybackState() == PLAYBACK_STATE.PLAYING);
        rider.position = new Vector3(20, 0, 0);
        Run(0.3f); Assert.Equal(0.5f, top.position.y);
        // Once the rider leaves, the top rises to 0.5 again, the sound stops and the screen's
        // _SliceAmount is 0.
        Assert.True(plate.sound.getPlaybackState() == PLAYBACK_STATE.STOPPED && tv.sharedMaterial.GetFloat("_SliceAmount") == 0);
    }
}
