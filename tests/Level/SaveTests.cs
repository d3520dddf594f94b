/*
 * Saves the current game session and the unlockables, then forces both to be read back from disk
 * by pointing the persistent data folder elsewhere and back again. The returned copies are
 * compared with what was saved, so only changes made before a save should survive.
 */
using BRIBEVEL.Data.PersistantData;
using UnityEngine;
using Xunit;

namespace Level
{
    // Job 17: saved data kept across runs, and a slot reset.
    public class SaveTests : GameTest
    {
        // Reading another folder drops what was loaded, so coming back reads the saved file again.
        static GameSession Reread()
        {
            var folder = Application.persistentDataPath;
            Application.persistentDataPath = folder + "-other";
            // A score of 0 shows that the other folder starts with no saved session.
            Assert.Equal(0, StaticGlobals.GetCurrentGameSession().cummulativeScore);
            Application.persistentDataPath = folder;
            return StaticGlobals.GetCurrentGameSession();
        }

        [Fact]
        public void SavedSessionAndUnlocksAreReadBackAfterTheLoadedCopyIsDropped()
        {
            var session = StaticGlobals.GetCurrentGameSession();
            // Repeated calls return the same cached instance.
            Assert.Same(session, StaticGlobals.GetCurrentGameSession());
            session.cummulativeScore = 1700;
            session.collectablesGotten.Add("eggNuno");
            StaticGlobals.SaveCurrentGameSession();
            // Changed after saving, so the reread copy must show the default lives, not 9.
            session.livesRemaining = 9;
            StaticGlobals.GetUnlockables().gameBeat = true;
            StaticGlobals.SaveUnlockables();

            var back = Reread();
            Assert.NotSame(session, back);
            Assert.Equal(1700, back.cummulativeScore);
            Assert.Equal(new[] { "eggNuno" }, back.collectablesGotten);
            Assert.Equal(LivesManager.defaultLives, back.livesRemaining);
            Assert.True(StaticGlobals.GetUnlockables().gameBeat);
        }

        [Fact]
        public void ResetSlotSavesAFreshSessionInThatMode()
        {
            var old = StaticGlobals.GetCurrentGameSession();
            old.currentLevel = "forest3";
            old.cummulativeScore = 900;
            old.livesRemaining = 1;
            old.collectablesGotten.Add("eggPedro");
            StaticGlobals.SaveCurrentGameSession();

            // Resets slot 1 in Hardcore mode. The tuple compares all five fields of the reread
            // session at once, so a failure shows every field.
            PersistantDataManager.ResetSlot(1, StaticGlobals.GameMode.Hardcore);
            var fresh = Reread();
            Assert.Equal((StaticGlobals.GameMode.Hardcore, StaticGlobals.FirstLevel, 0L, LivesManager.defaultLives, 0),
                (fresh.mode, fresh.currentLevel, fresh.cummulativeScore, fresh.livesRemaining, fresh.collectablesGotten.Count));
        }
    }
}
