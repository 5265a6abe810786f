namespace VeldaRia.Makinom
{
	/// <summary>
	/// Game data that is stored in and loaded from save games.
	/// </summary>
	public interface ISaveData
	{
		/// <summary>
		/// Stores the data for a save game.
		/// </summary>
		DataObject SaveGame();

		/// <summary>
		/// Loads the data from a save game; data may be null if the save game holds none.
		/// </summary>
		void LoadGame(DataObject data);
	}
}
