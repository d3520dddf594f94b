namespace BRIBEVEL.Data.PersistantData {

	/// <summary>
	/// What the player has unlocked across all slots.
	/// </summary>
	public class UnlockData {
		public bool gameBeat;
	}
}
