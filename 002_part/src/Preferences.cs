namespace BRIBEVEL.Data.PersistantData {

	/// <summary>
	/// The player's settings. The game reads none of them yet; they are kept and saved as a whole.
	/// </summary>
	public class Preferences {
	}
}
