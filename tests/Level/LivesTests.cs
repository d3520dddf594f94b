/*
 * Builds a small level with LevelKit, adds the GUI counters each test needs, and drives the player
 * through hits, pickups and checkpoints while time advances in steps. Assertions follow lives
 * through LivesManager.Lives, the counter label text, the respawned Slinki and the scene loaded
 * after game over.
 */
using UnityEngine;
using Xunit;
using static LevelKit;

namespace Level
{
    // Jobs 5 and 6: spawn, death, lives, respawn, game over, checkpoints.
    public class LivesTests : GameTest
    {
        /// <summary>
        /// Wires both flip tweens of the lives counter to the label's RelativePosition, each 0.1 s
        /// long, and returns the label whose Text the tests read.
        /// </summary>
        static dfLabel Digit(LivesCounter counter)
        {
            var label = counter.GetComponent<dfLabel>();
            foreach (var tween in new[] { counter.turnDown = counter.gameObject.AddComponent<dfTweenVector3>(), counter.turnUp = counter.gameObject.AddComponent<dfTweenVector3>() })
            {
                tween.Target = new dfComponentMemberInfo { Component = label, MemberName = "RelativePosition" };
                tween.Length = 0.1f;
            }
            return label;
        }

        [Fact]
        public void DeathTakesALifeRemovesTheBodyAndRespawnsAnEnabledPlayer()
        {
            dfLabel digit = null, health = null;
            new LevelKit(more: () =>
            {
                digit = Digit(Gui<dfLabel, LivesCounter>());
                var counter = Gui<dfLabel, HealthCounter>();
                health = counter.label = counter.GetComponent<dfLabel>();
            });
            EngineHost.Run(2);
            var first = Slinki;
            Assert.Equal("3", digit.Text);
            Assert.True(first.GetComponent<Controls>().enabled);
            Assert.False(first.GetComponent<HealthSystem>().godMode);

            // An instant-death hit. 1.3 s later the old body is gone and the 3 lives have become
            // 2.
            Hit(DamageData.DamageType.InstantDeath);
            EngineHost.Run(1.3f);
            Assert.True(first == null);
            Assert.Equal(2, LivesManager.Lives);
            Assert.Equal("2", digit.Text);
            // Two seconds later a new Slinki is in control near x 0, with full health of 3/3.
            EngineHost.Run(2);
            Assert.True(Slinki.GetComponent<Controls>().enabled);
            Assert.Equal(0, Slinki.transform.position.x, 1);
            Assert.Equal("3/3", health.Text);

            Touch<ItemLife>();  // a second change within the first one's flip
            EngineHost.Run(0.1f);
            Touch<ItemLife>();
            // 2 lives plus two ItemLife pickups: the label must settle on 4, even though the
            // second pickup arrived during the first flip.
            EngineHost.Run(0.5f);
            Assert.Equal("4", digit.Text);
        }

        [Fact]
        public void NoLifeLeftShowsGameOverThenLogos()
        {
            EngineHost.RegisterScene("Logos", () => { });
            // With one life left, the next death leads to game over instead of a respawn.
            StaticGlobals.GetCurrentGameSession().livesRemaining = 1;
            GameoverScreen over = null;
            new LevelKit(more: () => (over = Gui<dfPanel, GameoverScreen>()).showG = over.gameObject.AddComponent<dfTweenGroup>());
            EngineHost.Run(2);
            Hit(DamageData.DamageType.InstantDeath);
            EngineHost.Run(1.5f);
            Assert.Equal(0, LivesManager.Lives);
            Assert.True(over.GetComponent<dfControl>().IsVisible);
            Assert.True(Slinki == null);
            // Logos is registered as an empty scene; 5.1 s more and the game over screen has moved
            // on to it.
            EngineHost.Run(5.1f);
            Assert.Equal("Logos", Application.loadedLevelName);
        }

        [Fact]
        public void ItemLifeAndEveryThousandPointsGiveALife()
        {
            new LevelKit(more: () => Score());
            EngineHost.Run(2);
            Touch<ItemLife>();
            Assert.Equal(4, LivesManager.Lives);
            // A 1000-point enemy crosses the thousand mark and adds a fifth life, after the
            // pickup's fourth.
            Enemy("1000").SendMessage("Die");
            Assert.Equal(5, LivesManager.Lives);
        }

        [Fact]
        public void ReachedCheckpointGlowsHealsAndBecomesTheRespawnPoint()
        {
            Checkpoint second = null;
            var kit = new LevelKit(more: () => second = Checkpoint(6));
            EngineHost.Run(2);
            // A simple hit lowers health from 3 to 2, so the checkpoint's heal can be seen.
            Hit(DamageData.DamageType.Simple);
            var health = Slinki.GetComponent<HealthSystem>();
            Assert.Equal(2, health.currentHp);

            // Puts the player on the second checkpoint at x 6.
            Slinki.transform.position = new Vector3(6, 1.01f, KinematicController.zPlane);
            EngineHost.Run(1.1f);
            Assert.Same(second, LevelManager.Instance.currentCheckpoint);
            Assert.Equal(3, health.currentHp);
            // The reached checkpoint glows at an _IlumRange of 0.85 while the starting one drops
            // to 0.
            Assert.Equal(0.85f, second.renderer.material.GetFloat("_IlumRange"), 2);
            Assert.Equal(0f, kit.start.renderer.material.GetFloat("_IlumRange"), 2);

            Hit(DamageData.DamageType.InstantDeath);
            EngineHost.Run(3.2f);
            // After this death the respawn happens at the checkpoint, x 6, not at the start at 0.
            Assert.Equal(6, Slinki.transform.position.x, 1);
        }
    }
}
