/*
 * Checks how damage travels from DamageBox to HitBox to HealthSystem, and what the components
 * answering its messages do. Mob builds a target whose Seen component records every message in
 * order, so the tests can compare exact sequences. Spike places damage boxes of a chosen type and
 * size, and Floor gives the player ground to stand on. The tests cover the hurt window, god mode,
 * ignored types, instant death, the post-death delay and the death side effects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using T = DamageData.DamageType;

namespace Damage
{
    // Job 4: DamageBox -> HitBox -> HealthSystem, and the components answering Hurt, NotHurt, Die and OnPostDeath.
    public class DamageTests : GameTest
    {
        static readonly float Z = KinematicController.zPlane;

        /// <summary>
        /// Records each health message in arrival order; OnAddScore records the posted points.
        /// </summary>
        class Seen : MonoBehaviour
        {
            public List<string> log = new List<string>();
            void Hurt() => log.Add("Hurt");
            void NotHurt() => log.Add("NotHurt");
            void Die() => log.Add("Die");
            void OnPostDeath() => log.Add("PostDeath");
            void PostDissolve() => log.Add("PostDissolve");
            void OnAddScore(Notification n) => log.Add("score " + n.data["points"]);
        }

        static GameObject At(string name, float x, float y)
        {
            var go = new GameObject(name);
            go.transform.position = new Vector3(x, y, Z);
            return go;
        }

        // A mob: Rigidbody root with a HealthSystem flashing its own renderer, a trigger HitBox child and a Seen.
        static HealthSystem Mob(int hp, float x = 0)
        {
            var go = At("Mob", x, 1);
            go.AddComponent<Rigidbody>().useGravity = false;
            var r = go.AddComponent<MeshRenderer>();
            r.sharedMaterial = new Material(Shader.Find("Diffuse"));
            var hit = new GameObject("HitBox");
            hit.transform.SetParent(go.transform, false);
            hit.AddComponent<BoxCollider>().isTrigger = true;
            hit.AddComponent<HitBox>();
            go.AddComponent<Seen>();
            var h = go.AddComponent<HealthSystem>();
            h.maxHp = hp; h.mesh = r; h.deathTimer = 0.5f; h.ignoreDamage = new List<T>();
            return h;
        }

        /// <summary>
        /// The collider is not a trigger by default, and size scales it from one unit.
        /// </summary>
        static DamageBox Spike(float x, T type = T.Simple, float size = 1)
        {
            var go = At("Spike", x, 1);
            go.AddComponent<BoxCollider>().size = Vector3.one * size;
            var d = go.AddComponent<DamageBox>();
            d.damage = type;
            return d;
        }

        static void Floor() => PlayerPrefab.Box(new Vector3(0, -0.5f, 0), new Vector3(100, 1, 0));

        static List<string> Log(Component c) => c.GetComponent<Seen>().log;

        [Fact]
        public void SpawningPlayerIsSparedThenHurtFlashesAndRebounds()
        {
            Floor();
            var player = PlayerPrefab.Spawn(0);
            var health = player.GetComponent<HealthSystem>();
            var tex = health.hurtTex = new Texture2D(1, 1);
            health.rebound = true;
            player.AddComponent<Seen>();
            // A two-unit trigger spike at x 1.2 already overlaps the player when it spawns.
            Spike(1.2f, T.Simple, 2).GetComponent<Collider>().isTrigger = true;
            EngineHost.Run(0.1f);
            // While spawning, the player is expected to answer NotHurt and keep 3 hit points.
            Assert.Equal(3, health.currentHp);
            Assert.Contains("NotHurt", Log(player.transform));

            // Once interactions are enabled, the overlap is expected to hurt.
            player.GetComponent<PlayerController>().EnableAllInteractions();
            bool flashed = false;
            // The hurt texture may show only briefly, so every one of the ten steps is sampled.
            for (int i = 0; i < 10; i++) { EngineHost.Step(); flashed |= health.mesh.material.mainTexture == tex; }
            Assert.Equal(2, health.currentHp);
            Assert.True(flashed);
            // The spike is to the right, so the rebound is expected to throw the player left and
            // up.
            Assert.True(player.transform.position.x < -0.5f && player.transform.position.y > 1.5f, "rebound up and away");
            EngineHost.Run(1.5f);
            // After 1.5 s the flash texture is expected to be cleared.
            Assert.Null(health.mesh.material.mainTexture);
        }

        [Fact]
        public void DamageBoxHurtsOncePerWindowThenKillsAndPostsDeathAfterDeathTimer()
        {
            var mob = Mob(3);
            Spike(0.5f);
            // The first overlap costs a point at once, 3 to 2.
            EngineHost.Run(0.1f);
            Assert.Equal(2, mob.currentHp);
            // At 1.4 s no second hit has landed, and by 1.6 s one has, so the window closes
            // between the two.
            EngineHost.Run(1.3f);
            Assert.Equal(2, mob.currentHp);
            EngineHost.Run(0.2f);
            Assert.Equal(1, mob.currentHp);
            EngineHost.Run(1.6f);
            // The third hit kills, and it is logged as Die rather than Hurt.
            Assert.Equal(new[] { "Hurt", "Hurt", "Die" }, Log(mob));
            // After death the health system and the hit box collider are expected off.
            Assert.False(mob.enabled || mob.GetComponentInChildren<HitBox>().collider.enabled);
            EngineHost.Run(0.3f);
            // deathTimer is 0.5, so PostDeath is expected between 0.3 and 0.4 s after this point
            // in the run.
            Assert.DoesNotContain("PostDeath", Log(mob));
            EngineHost.Run(0.1f);
            Assert.Contains("PostDeath", Log(mob));
        }

        [Fact]
        public void GodModeAndIgnoredTypesGiveNotHurtAndInstantDeathKillsThroughTheWindow()
        {
            var mob = Mob(5);
            var god = Mob(5, 10);
            god.godMode = true;
            mob.ignoreDamage.Add(T.Electric);
            // One step lets the new components start before DealDamage is called directly.
            EngineHost.Step();
            var hit = mob.GetComponentInChildren<HitBox>();
            // Electric is ignored and logs NotHurt; the first Simple hit takes 5 to 4, and the
            // second falls inside the hurt window, so it logs nothing.
            hit.DealDamage(Spike(5, T.Electric));
            hit.DealDamage(Spike(5));
            hit.DealDamage(Spike(5));
            // God mode is expected to answer NotHurt even to instant death.
            god.GetComponentInChildren<HitBox>().DealDamage(Spike(5, T.InstantDeath));
            Assert.Equal(new[] { "NotHurt", "Hurt" }, Log(mob));
            Assert.Equal(4, mob.currentHp);
            Assert.Equal(new[] { "NotHurt" }, Log(god));
            // Instant death is expected to kill even inside the window, giving Die as the third
            // entry.
            hit.DealDamage(Spike(5, T.InstantDeath));
            Assert.Equal("Die", Log(mob)[2]);
        }

        [Fact]
        public void KamikazeProjectileAimedAtThePlayerHurtsItAndExplodes()
        {
            Floor();
            var player = PlayerPrefab.Spawn(0);
            player.GetComponent<HealthSystem>().godMode = false;
            var blast = EngineHost.NewPrefab("Blast").AddComponent<TemporaryEffect>();
            GameObject bag = null;
            EngineHost.Build(() =>
            {
                // The bag starts up and to the right of the player, with speed 10 set on its
                // projectile.
                bag = At("Bag", 4, 4.01f);
                bag.AddComponent<Rigidbody>().isKinematic = true;
                bag.AddComponent<BoxCollider>().isTrigger = true;
                var k = bag.AddComponent<Kamikaze>();
                k.damage = k.GetComponent<DamageBox>();
                var h = bag.AddComponent<HealthSystem>();
                h.ignoreDamage = new List<T>();
                h.maxHp = 1; h.mesh = bag.AddComponent<MeshRenderer>(); h.mesh.sharedMaterial = new Material(Shader.Find("Diffuse"));
                bag.AddComponent<ExplodingProjectile>().destroyEffect = blast;
                var p = bag.AddComponent<Projectile>();
                p.speed = 10; p.rotationSpeeds = new Projectile.RotationSpeeds();
            });
            EngineHost.Run(0.6f);
            // Within 0.6 s the bag is expected to have hit the player (3 to 2 hit points), been
            // destroyed, and left its blast left of x 1.5 and below y 3.
            Assert.True(bag == null);
            Assert.Equal(2, player.GetComponent<HealthSystem>().currentHp);
            var effect = Object.FindObjectOfType<TemporaryEffect>();
            Assert.True(effect.transform.position.x < 1.5f && effect.transform.position.y < 3);
        }

        [Fact]
        public void DeathScoresActivatesSoundsSpawnsEffectAndDissolves()
        {
            var mob = Mob(2);
            var gate = new GameObject("Gate").AddComponent<ActivateGameObject>();
            gate.gameObject.SetActive(false);
            var aod = mob.gameObject.AddComponent<ActivateOnDeath>();
            aod.activatedObjects = new List<IActivated> { gate };
            aod.canDeactivateOnDeath = true;
            // Points are given as a string; the observer is expected to log "score 300".
            mob.gameObject.AddComponent<AddScoreOnDeath>().pointsToAdd = "300";
            NotificationCentre.AddObserver(mob.GetComponent<Seen>(), StaticGlobals.AddScore);
            var ws = mob.gameObject.AddComponent<WoundSoundEffect>();
            ws.deathSound = "event:/die"; ws.hurtSound = "event:/ouch";
            var fx = mob.gameObject.AddComponent<HealthEffects>();
            fx.hurtEffect = new HealthEffects.SpawnedEffect();
            fx.deathEffect = new HealthEffects.SpawnedEffect { effect = EngineHost.NewPrefab("Poof"), offset = Vector3.up };
            var dis = mob.gameObject.AddComponent<Dissolver>();
            dis.renderers = new[] { mob.mesh };
            dis.dissolveShader = Shader.Find("Dissolve");
            dis.restoreShaders = true; dis.dissolveSpeed = 2;
            // The first spike hurts (ouch sound); the instant-death spike added later kills (die
            // sound).
            Spike(0.5f);
            EngineHost.Run(0.1f);
            Spike(-0.5f, T.InstantDeath);
            EngineHost.Run(0.1f);
            Assert.Equal(new[] { "event:/ouch", "event:/die" }, FMOD_StudioSystem.OneShots.ConvertAll(s => s.path));
            Assert.Contains("score 300", Log(mob));
            Assert.True(gate.gameObject.activeSelf);
            // The death effect is expected at the mob's (0, 1) plus the offset up, which gives (0,
            // 2).
            Assert.Equal(new Vector3(0, 2, Z), GameObject.Find("Poof(Clone)").transform.position);
            Assert.True(mob.godMode);
            // While dissolving, the mesh uses the Dissolve shader with _SliceAmount between 0.05
            // and 0.5.
            Assert.Equal("Dissolve", mob.mesh.material.shader.name);
            Assert.InRange(mob.mesh.material.GetFloat("_SliceAmount"), 0.05f, 0.5f);
            // At dissolve speed 2, half a second is expected to finish the dissolve and restore
            // Diffuse.
            EngineHost.Run(0.5f);
            Assert.Contains("PostDissolve", Log(mob));
            Assert.Equal("Diffuse", mob.mesh.material.shader.name);
            // With canDeactivateOnDeath set, the player-death event is expected to hide the gate
            // again.
            NotificationCentre.PostNotification(mob, StaticGlobals.SlinkiDeathEvent);
            Assert.False(gate.gameObject.activeSelf);
        }

        [Fact]
        public void CrusherBreaksBoxOpensDoorChargesAndBossSoundsFollowHpLost()
        {
            // A ten-unit instant-death box at x 0 covers the box at 0, the door at 2 and the
            // charger at -2.
            var crusher = Spike(0, T.InstantDeath, 10);
            var check = new GameObject("Crushing").AddComponent<CrushingCheck>();
            check.crushers = new[] { crusher.gameObject };
            var box = Mob(1).gameObject;
            box.AddComponent<Box>();
            var door = Mob(1, 2).gameObject;
            var anim = door.AddComponent<Animation>();
            anim.AddClip(new AnimationClip { length = 1 }, "open");
            door.AddComponent<DestructableDoor>();
            var charger = At("Charger", -2, 1);
            charger.AddComponent<Rigidbody>().useGravity = false;
            charger.AddComponent<BoxCollider>().isTrigger = true;
            charger.AddComponent<HitBox>();
            charger.AddComponent<ElectroCharger>();
            var boss = Mob(3, 20).gameObject.AddComponent<BossWoundSoundEffect>();
            boss.clips = new[] { new BossWoundSoundEffect.WoundClip { hp = 0.5f, hurtSound = "a" }, new BossWoundSoundEffect.WoundClip { hp = 1, hurtSound = "b" } };
            boss.deathSound = "dead";
            Spike(20.5f);
            EngineHost.Run(0.1f);
            // Before the crusher is activated, the box is expected to survive the overlap.
            Assert.True(box);
            check.SendMessage("ActivateCrusher");
            EngineHost.Run(3.1f);
            Assert.True(box == null);
            Assert.True(anim.IsPlaying("open"));
            // The boss mob at x 20 is hit repeatedly by the spike at 20.5, and its hurt clips are
            // expected in the order a, b and then the death sound.
            Assert.Equal(new[] { "a", "b", "dead" }, FMOD_StudioSystem.OneShots.ConvertAll(s => s.path));
        }
    }
}
