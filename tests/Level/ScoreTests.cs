/*
 * Plays short LevelKit levels to follow points from enemies, eggs and the time bonus into the
 * score label, the session and the end-of-level stats, then on to the next scene. Time advances in
 * fixed runs so that counters, popups and tallies finish animating before they are read.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static LevelKit;

namespace Level
{
    // Jobs 13 and 14: score, eggs, the level end tally and the time bonus.
    public class ScoreTests : GameTest
    {
        [Fact]
        public void EnemyPointsCountUpWithAPopupAndAnEggIsKeptOncePerSession()
        {
            ScoreGUI score = null;
            var kit = new LevelKit(more: () => score = Score());
            EngineHost.Run(2);
            // A 200-point enemy shows a HoveringScore popup at once. After 1.6 s the score label
            // has counted up to 200 and the temporary popup positioner is gone.
            Enemy("200").SendMessage("Die");
            Assert.Equal("200", Object.FindObjectOfType<HoveringScore>().GetComponent<dfLabel>().Text);
            EngineHost.Run(1.6f);
            Assert.Equal("200", score.GetComponent<dfLabel>().Text);
            Assert.Null(GameObject.Find("Temporary score positioner"));

            Touch<ItemCollectable>(egg => egg.eggName = ItemCollectable.eggNames.eggNuno);
            // 1200 is the 200 from the enemy plus the 1000 the egg adds.
            Assert.Equal(1200, kit.Info.CurrentScore);
            Assert.Equal(new[] { "eggNuno" }, StaticGlobals.GetCurrentGameSession().collectablesGotten);
            // A second egg with the same name is destroyed within one step, because the session
            // already holds it.
            var again = new GameObject("Egg").AddComponent<ItemCollectable>();
            again.eggName = ItemCollectable.eggNames.eggNuno;
            EngineHost.Step();
            Assert.True(again == null);
        }

        [Fact]
        public void LevelEndTalliesSavesTheSessionAndLoadsTheNextLevel()
        {
            // forest2 is registered as an empty scene, so the load at the end has somewhere to go.
            EngineHost.RegisterScene("forest2", () => { });
            EndLevelStats stats = null;
            UITime clock = null;
            var kit = new LevelKit("forest2", () =>
            {
                clock = Gui<dfLabel, UITime>();
                stats = Gui<dfPanel, EndLevelStats>();
                stats.TimeBonusLabel = new GameObject().AddComponent<dfLabel>();
                stats.LevelScoreLabel = new GameObject().AddComponent<dfLabel>();
                stats.TotalScoreLabel = new GameObject().AddComponent<dfLabel>();
                stats.points = stats.gameObject.AddComponent<FMOD_StudioEventEmitter>();
            });
            kit.Info.parTime = 40;
            EngineHost.Run(2);
            Enemy("200").SendMessage("Die");
            EngineHost.Run(2.5f);
            // 2 + 2.5 = 4.5 s have run, and the clock shows whole seconds: 0:04.
            Assert.Equal("0:04", clock.GetComponent<dfLabel>().Text);

            // The teleporter takes the player, not a crate that gets there first, and once for body and hit box.
            var end = new GameObject("Teleporter");
            end.transform.position = Slinki.transform.position + Vector3.right * 5;
            end.AddComponent<BoxCollider>().isTrigger = true;
            var tp = end.AddComponent<BrokenDespawnTeleportAnimation>();
            (tp.inverterSphere = new GameObject("Sphere")).transform.SetParent(end.transform, false);
            tp.teleporters = new Animator[0];
            end.AddComponent<ParticleConverge>();
            end.AddComponent<ActivatorWrapper>().activated = new List<IActivator.IActivatedParameterSet>();
            end.AddComponent<LevelEnd>();
            new GameObject("Crate").AddComponent<CharacterController>().transform.position = end.transform.position;
            // With only the crate inside the trigger, the player keeps control.
            EngineHost.Run(0.1f);
            Assert.True(Slinki.GetComponent<Controls>().enabled, "a crate is no player");
            end.transform.position = Slinki.transform.position + Vector3.up * 0.95f;  // its sphere pulls the player nowhere
            // This long run covers the despawn and the stats screen. It expects one despawn
            // one-shot, a time bonus of 40, and 240 in the session (200 from the enemy plus the 40
            // bonus), saved with forest2 as the current level.
            EngineHost.Run(32.6f);
            Assert.Single(FMOD_StudioSystem.OneShots, s => s.path == "event:/Slinki/PC01_despawn");
            Assert.True(stats.GetComponent<dfControl>().IsVisible);
            Assert.Equal("40", stats.TimeBonusLabel.Text);
            var session = StaticGlobals.GetCurrentGameSession();
            Assert.Equal(240, session.cummulativeScore);
            Assert.Equal("forest2", session.currentLevel);
            // 13.5 s later the total label has counted to 240 and forest2 has loaded.
            EngineHost.Run(13.5f);
            Assert.Equal("240", stats.TotalScoreLabel.Text);
            Assert.Equal("forest2", Application.loadedLevelName);
        }

        [Fact]
        public void TimeBonusPaysEachSecondUnderParAndHoldsOnceComplete()
        {
            var kit = new LevelKit();
            kit.Info.parTime = 10;
            kit.Info.bonusPerSecond = 20;
            EngineHost.Run(3.5f);
            // 140 is 7 × 20: with 3.5 s gone under a par of 10, 7 whole seconds count toward the
            // bonus.
            Assert.Equal(140, kit.Info.GetTimeBonus());
            NotificationCentre.PostNotification(null, StaticGlobals.LevelComplete);
            EngineHost.Run(2);
            // After LevelComplete the bonus holds at 140, even though 2 more seconds passed.
            Assert.Equal(140, kit.Info.GetTimeBonus());
            kit.Info.parTime = 2;
            // A par of 2 has already been passed, and the bonus stops at 0 rather than going
            // negative.
            Assert.Equal(0, kit.Info.GetTimeBonus());
        }
    }
}
