using System.Collections.Generic;

namespace BRIBEVEL.Data.PersistantData {

	/// <summary>
	/// One save slot's play-through. A new one starts at the first level with the default lives.
	/// </summary>
	public class GameSession {
		public int slot;
		public StaticGlobals.GameMode mode;
		public string currentLevel = StaticGlobals.FirstLevel;
		public long cummulativeScore;
		public int livesRemaining = LivesManager.defaultLives;
		public List<string> collectablesGotten = new List<string>();
	}
}
