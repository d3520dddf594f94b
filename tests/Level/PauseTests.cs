/*
 * Checks pausing through the GUI button scripts: a Menu press freezes time, movement and the level
 * watch, and a second press resumes. A restart from the pause menu reloads the level with time
 * running again.
 */
using UnityEngine;
using Xunit;
using static LevelKit;

namespace Level
{
    // Job 15: the game stops while paused; a level change from the pause menu runs.
    public class PauseTests : GameTest
    {
        [Fact]
        public void MenuButtonStopsTheGameUntilPressedAgain()
        {
            StaticGlobals.CanPause = false;
            var kit = new LevelKit(more: () =>
            {
                var panel = new GameObject("Pause Panel").AddComponent<dfPanel>();
                foreach (var name in new[] { "Show", "Hide" })
                {
                    var group = new GameObject(name).AddComponent<dfTweenGroup>();
                    group.TweenName = name;
                    group.transform.parent = panel.transform;
                }
                Gui<dfButton, PauseButtonEvents>().revealPanel = panel;
            });
            EngineHost.Run(2);
            Press("Menu");
            Assert.True(StaticGlobals.IsPaused);
            Assert.Equal(0f, Time.timeScale);
            var at = Slinki.transform.position;
            var clock = kit.Info.levelWatch.Elapsed;
            // The horizontal axis is held through the pause. While timeScale is 0 the player must
            // not move and the watch must not advance; once resumed, the player moves more than 1
            // in 0.5 s.
            Input.SetAxis("Horizontal", 1);
            EngineHost.Run(1);
            Assert.Equal(at, Slinki.transform.position);
            Assert.Equal(clock, kit.Info.levelWatch.Elapsed);

            Press("Menu");
            Assert.False(StaticGlobals.IsPaused);
            EngineHost.Run(0.5f);
            Assert.True(Slinki.transform.position.x > at.x + 1);
        }

        [Fact]
        public void RestartFromThePauseMenuReloadsTheLevelRunning()
        {
            EngineHost.RegisterScene("forest1", () => new LevelKit(more: () => Gui<dfButton, RestartButtonEvents>()));
            Application.LoadLevel("forest1");
            EngineHost.Step();
            var first = LevelManager.Instance;
            // Pausing before the restart click checks that the reload clears the pause and
            // restores a timeScale of 1.
            StaticGlobals.PauseGame();
            Object.FindObjectOfType<RestartButtonEvents>().GetComponent<dfButton>().HostClick();
            EngineHost.Run(1.1f);
            Assert.True(first == null && LevelManager.Instance != null);
            Assert.False(StaticGlobals.IsPaused);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
