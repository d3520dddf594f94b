/*
 * Checks effect and GUI components by stepping time and comparing what they change: UV offsets,
 * flicker color, particle and fade timing, motion, the bolt mesh, the sun's intensity, ground
 * dust, signs and sounds, run pitch, tween sequences and label order. The small helpers make
 * objects, give renderers their own Diffuse material and point dfTween components at a member by
 * name. Build groups setup whose components must exist together before the run starts.
 */
using System.Reflection;
using FMOD.Studio;
using UnityEngine;
using static UnityEngine.EngineHost;
using Xunit;

namespace Effects;

// Jobs 19 and 20: effects and GUI tweens changing what their code says over time.
public class EffectTests : GameTest
{
    /// <summary>
    /// Gives the Vector4 tween a plain field to target.
    /// </summary>
    public class Holder : MonoBehaviour { public Vector4 v; }
    static T On<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();
    static T Add<T>(Component c) where T : Component => c.gameObject.AddComponent<T>();
    /// <summary>
    /// An existing renderer is reused; otherwise a MeshRenderer is added.
    /// </summary>
    static Renderer Lit(Component c) { var r = c.GetComponent<Renderer>() ?? Add<MeshRenderer>(c); r.sharedMaterial = new Material(Shader.Find("Diffuse")); return r; }
    /// <summary>
    /// Passes when the squared distance is under 1e-6, that is within 0.001.
    /// </summary>
    static void Near(Vector4 a, Vector4 b) => Assert.True((a - b).sqrMagnitude < 1e-6f);
    /// <summary>
    /// The tween finds its member by name on component c.
    /// </summary>
    static T Tween<T, V>(Component c, string m, V end) where T : dfTweenComponent<V>
    {
        var t = Add<T>(c); t.Target = new dfComponentMemberInfo { Component = c, MemberName = m }; t.EndValue = end; return t;
    }

    [Fact]
    public void UvsScrollOnTheRenderersOwnOrOnTheSharedMaterial()
    {
        var scroll = On<ScrollUV>("Water"); var own = Lit(scroll); var shared = own.sharedMaterial;
        var anim = On<AnimateUVs>("Lava"); var lava = Lit(anim).sharedMaterial;
        anim.materialDisplacement = new[] { new AnimateUVs.MaterialDisplacement { x = AnimationCurve.Linear(0, 0, 1, 2) } };
        On<Camera>("Camera");
        Run(0.5f);
        // renderer.material gives the renderer its own material instance, so the scroll of 0.25
        // per half second leaves the shared material at zero.
        Near(new Vector2(0.25f, 0.25f), own.material.mainTextureOffset);
        Near(Vector2.zero, shared.mainTextureOffset);
        // A linear curve from 0 to 2 over one second gives x 1 at 0.5 s, applied to the shared
        // material.
        Near(new Vector2(1, 0), lava.mainTextureOffset);
    }

    [Fact]
    public void FlickererDimsAndRelightsUntilItDies()
    {
        Flickerer f = null; Renderer glow = null;
        Build(() =>
        {
            f = On<Flickerer>("Lamp"); Lit(f); f.glow = glow = Lit(new GameObject("Glow").transform);
            // With min and max both 0.5 s, the first flicker comes at 0.5 s, and at most two
            // flicks are allowed.
            f.minSecondsBetweenFlickers = f.maxSecondsBetweenFlickers = 0.5f; f.maxNumberOfFlicks = 2;
        });
        Run(0.52f);
        // During a flick the lamp shows half gray and the glow is off; 0.2 s later both are back.
        Assert.Equal((new Color(0.5f, 0.5f, 0.5f, 0.5f), false), (f.renderer.material.color, glow.enabled));
        Run(0.2f);
        Assert.Equal((Color.white, true), (f.renderer.material.color, glow.enabled));
        f.SendMessage("Die");
        Run(2);
        // After Die, both renderers are expected off within two seconds.
        Assert.False(f.renderer.enabled || glow.enabled);
    }

    [Fact]
    public void TemporaryEffectStopsItsParticlesFadesAndGoes()
    {
        TemporaryEffect t = null, kept = null;
        Build(() =>
        {
            foreach (var e in new[] { t = On<TemporaryEffect>("Puff"), kept = On<TemporaryEffect>("Glow") })
            {
                Add<ParticleSystem>(e); Lit(e);
                e.waitForParticlesBeforeDestruction = e.fadeRenderers = true; e.timeEnabled = e.particleWait = 1;
            }
            t.destroy = true;
        });
        var ps = t.GetComponent<ParticleSystem>(); var r = t.renderer;
        // With timeEnabled 1, the particles still play at 0.9 s and are stopped and fading by 1.2
        // s.
        Run(0.9f);
        Assert.True(ps.isPlaying);
        Run(0.3f);
        Assert.True(ps.isStopped && r.material.color.a < 1);
        Run(1);
        // Only t has destroy set; kept is expected to be deactivated, with its alpha back at 1.
        Assert.True(t == null);
        Assert.Equal((false, 1f), (kept.gameObject.activeSelf, kept.renderer.material.color.a));  // shows again when reused
    }

    [Fact]
    public void VibrateRotateAndConvergeMoveOverTime()
    {
        var v = On<Vibrate>("Shaker");
        var r = On<RotateTransform>("Fan"); r.direction = Vector3.up; r.speed = 90;
        var pc = On<ParticleConverge>("Souls"); var ps = Add<ParticleSystem>(pc); ps.startSpeed = 0; ps.Emit(1);
        pc.target = new GameObject("Owl").transform; pc.target.position = new Vector3(10, 0, 0);
        Step();
        // The first step is 0.02 s, and 0.02 × 32 = 0.64, so the height is sin(0.64).
        Assert.Equal(Mathf.Sin(0.64f), v.transform.position.y, 4);
        Run(0.98f);
        Assert.Equal(Mathf.Sin(Time.timeSinceLevelLoad * 32), v.transform.position.y, 3);  // around its base, no drift
        // 90 degrees per second for about one second gives 90 about y.
        Assert.Equal(90, r.transform.eulerAngles.y, 1);
        var p = new ParticleSystem.Particle[1]; ps.GetParticles(p);
        // One still particle at the origin is pulled toward x 10 and is expected halfway, at x 5.
        Assert.Equal(5, p[0].position.x, 2);
    }

    [Fact]
    public void ThunderBuildsItsBoltMeshThenFadesIt()
    {
        ThunderGenerator th = null;
        Build(() =>
        {
            th = On<ThunderGenerator>("Bolt"); th.startPoint = th.transform; th.endPoint = new GameObject("End").transform;
            th.endPoint.position = Vector3.down * 10; th.generations = 3; th.startDelay = 0.1f;
        });
        // The bolt mesh is read from a private field through reflection.
        var mesh = (Mesh)typeof(ThunderGenerator).GetField("thunderMesh", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(th);
        Run(0.5f);
        // Eight segments give (8 + 1) × 2 = 18 vertices and 8 × 2 × 3 = 48 triangle indices.
        Assert.Equal((18, 48), (mesh.vertices.Length, mesh.triangles.Length));  // 8 segments
        Assert.True(th.brightnessMod < 0.9f);
        Run(0.2f);
        // After the fade, brightness is expected back at 1.
        Assert.Equal(1, th.brightnessMod);
    }

    [Fact]
    public void InteriorAreaDimsTheSunUntilLeftOrDeath()
    {
        var sun = On<Light>("Sun");
        // Two trigger areas, at x 0 and x 20.
        foreach (var x in new[] { 0f, 20f })
        {
            var house = On<BoxCollider>("House"); house.isTrigger = true; house.transform.position = new Vector3(x, 0, 0);
            Add<InteriorArea>(house);
        }
        var player = On<CharacterController>("Player").transform;
        void Go(float x, float s) { player.position = new Vector3(x, 0, 0); Run(s); }
        Go(0, 1.1f);
        // Inside an area the sun is expected to fall to 0.5 in 1.1 s.
        Assert.Equal(0.5f, sun.intensity, 3);
        Go(9, 0.4f);
        // Leaving for 0.4 s starts the recovery, and entering the second area dims the sun again.
        Go(20, 1.1f);  // into the next area while the sun still comes back
        Assert.Equal(0.5f, sun.intensity, 3);
        Go(9, 1.1f);
        Assert.Equal(1, sun.intensity, 3);
        Go(0, 0.5f);
        // A player death posted in the middle of the dim is expected to bring the sun back to 1.
        NotificationCentre.PostNotification(null, StaticGlobals.SlinkiDeathEvent);  // during the dim
        Run(1);
        Assert.Equal(1, sun.intensity, 3);
    }

    [Fact]
    public void GroundEffectsShowWhileRunningOnTheGround()
    {
        PlayerPrefab.Box(new Vector3(0, -0.5f, 0), new Vector3(100, 1, 0));
        var g = Add<GroundEffects>(On<CharacterController>("Walker")); g.transform.position = new Vector3(0, 1.01f, KinematicController.zPlane);
        var dust = g.walkingEffect = new GameObject("Dust");
        Run(0.5f);
        Assert.False(dust.activeSelf);
        // Standing still leaves the dust off; a horizontal speed of 3 is expected to show it on
        // the next step.
        g.GetComponent<KinematicController>().horizontalSpeed = 3;
        Step();
        Assert.True(dust.activeSelf);
    }

    [Fact]
    public void SignLightColliderBuzzBoulderAndSparksDoTheirPart()
    {
        GameObject g = null;
        var s = On<Sparks>("Sparks"); s.transform.position = Vector3.one;
        var b = On<SlidingBoulder>("Boulder"); b.hitGround = "event:/hit";
        Build(() =>
        {
            g = new GameObject("Sign"); g.AddComponent<Animator>(); g.AddComponent<Sign>().state = Sign.SignStates.Down;
            g.AddComponent<Light>().enabled = false; g.AddComponent<BoxCollider>().enabled = false;
            g.AddComponent<EnableLight>(); g.AddComponent<EnableCollider>(); g.AddComponent<Buzz>().buzz = g.GetComponent<FMOD_StudioEventEmitter>();
        });
        Step();
        var e = g.GetComponent<FMOD_StudioEventEmitter>();
        // One step in, the Down sign is expected to set the animator state to 1, with light,
        // collider and buzz on; disabling their components turns all three off.
        Assert.Equal(1, g.GetComponent<Animator>().GetInteger("state"));
        Assert.True(g.light.enabled && g.collider.enabled && e.getPlaybackState() == PLAYBACK_STATE.PLAYING);
        g.GetComponent<EnableLight>().enabled = g.GetComponent<EnableCollider>().enabled = g.GetComponent<Buzz>().enabled = false;
        Assert.False(g.light.enabled || g.collider.enabled || e.getPlaybackState() == PLAYBACK_STATE.PLAYING);
        // Sparks is expected to play its one-shot at its own position (1, 1, 1).
        Assert.Contains(("event:/Level/EFCT_Cables_sparkles1", Vector3.one), FMOD_StudioSystem.OneShots);
        b.SendMessage("HitGround");
        Assert.Equal("event:/hit", FMOD_StudioSystem.OneShots[^1].path);
        Run(2);
        // Within two seconds the sparks are expected to deactivate themselves.
        Assert.False(s.gameObject.activeSelf);
    }

    [Fact]
    public void RunningCrowdShiftsItsRunSoundPitch()
    {
        // v is the second value drawn after seeding 3; reseeding makes the controller draw the
        // same sequence, so its pitch is expected to be 0.8 + 0.4v, between 0.8 and 1.2 (v 0.5
        // gives 1.0).
        Random.seed = 3; Random.Range(0, 1f); float v = Random.value; Random.seed = 3;
        RunningBeartoiseController c = null;
        Build(() =>
        {
            var e = On<FMOD_StudioEventEmitter>("Run");
            c = On<RunningBeartoiseController>("Beartoise"); Add<Animator>(c); c.run = c.idle = e;
        });
        Step();
        Assert.Equal(0.8f + v * 0.4f, c.run.getPitch(), 4);
    }

    [Fact]
    public void FadeControllerPlaysATweenGroupInSequenceOnUnscaledTime()
    {
        // With time scale 0, only unscaled time can move the tweens.
        Time.timeScale = 0;
        var panel = On<dfScrollPanel>("Panel"); var holder = Add<Holder>(panel);
        panel.ScrollPosition = Vector2.one;
        // The end is an offset from the start (1, 1), so the final scroll is (5, 9).
        var v2 = Tween<dfTweenVector2, Vector2>(panel, "ScrollPosition", new Vector2(4, 8)); v2.EndValueIsOffset = true;
        var v4 = Tween<dfTweenVector4, Vector4>(holder, "v", new Vector4(2, 4, 6, 8));
        var rot = Tween<dfTweenRotation, Quaternion>(panel.transform, "localRotation", Quaternion.Euler(0, 10, 0));
        rot.StartValue = Quaternion.Euler(0, 350, 0);
        var group = Add<dfTweenGroup>(panel); group.Mode = dfTweenGroup.TweenGroupMode.Sequence; group.Tweens.AddRange(new dfTweenPlayableBase[] { v2, v4, rot });
        bool done = false; group.TweenCompleted += _ => done = true;
        Add<FadeController>(panel).fadeIn = group;
        NotificationCentre.PostNotification(null, StaticGlobals.FadeInEvent);
        Run(0.5f);
        Near(new Vector2(2.5f, 4.5f), panel.ScrollPosition);
        // In a sequence, the Vector4 tween has not begun at 0.5 s.
        Near(Vector4.zero, holder.v);
        Run(2);
        Near(new Vector2(5, 9), panel.ScrollPosition);
        Near(new Vector4(2, 4, 6, 8), holder.v);
        // Going from 350 to 10 degrees, the rotation is expected to pass near 0 rather than turn
        // the long way.
        Assert.True(Quaternion.Angle(Quaternion.identity, panel.transform.localRotation) < 2, "the short way round");
        Assert.False(done);
        Run(0.7f);
        // The group is expected to finish between 2.5 and 3.2 s.
        Assert.True(done);
        Assert.Equal(10, panel.transform.localEulerAngles.y, 2);
    }

    [Fact]
    public void FollowedLabelsAreOrderedFarthestFirst()
    {
        dfLabel Follow(Camera cam, float z, int order)
        {
            var l = On<dfLabel>("Label"); l.ZOrder = order;
            var f = Add<dfFollowObject>(l); f.mainCamera = cam; f.attach = new GameObject("Thing"); f.attach.transform.position = Vector3.forward * z;
            return l;
        }
        dfLabel near = null, far = null, mid = null;
        Build(() => { var cam = On<Camera>("Camera"); near = Follow(cam, 2, 5); far = Follow(cam, 9, 9); mid = Follow(cam, 5, 7); });
        Step();
        // The farthest label (z 9) is expected to get ZOrder 5, then mid 6 and near 7.
        Assert.Equal((5, 6, 7), (far.ZOrder, mid.ZOrder, near.ZOrder));
    }
}
