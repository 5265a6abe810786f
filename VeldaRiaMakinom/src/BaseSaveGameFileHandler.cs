namespace VeldaRia.Makinom
{
	/// <summary>
	/// The base of save game file handlers: they store the text of a save game slot and give it
	/// back. Index 0 and up are the save slots, -2 and below the auto save slots (see
	/// SaveGameHandler); the retry save (-1) never reaches a file handler.
	/// </summary>
	public abstract class BaseSaveGameFileHandler : BaseTypeData
	{
		public BaseSaveGameFileHandler()
		{

		}

		/// <summary>
		/// Stores the data of a save game slot, replacing what the slot held.
		/// </summary>
		/// <param name="index">The index of the save game slot.</param>
		/// <param name="data">The data (e.g. the XML of the save game).</param>
		public abstract void SaveFile(int index, string data);

		/// <summary>
		/// Loads the data of a save game slot.
		/// </summary>
		/// <param name="index">The index of the save game slot.</param>
		/// <returns>The stored data, empty if the slot holds nothing.</returns>
		public abstract string LoadFile(int index);

		/// <summary>
		/// Deletes the data of a save game slot.
		/// </summary>
		/// <param name="index">The index of the save game slot.</param>
		public abstract void DeleteFile(int index);

		/// <summary>
		/// Checks if a save game slot holds data.
		/// </summary>
		/// <param name="index">The index of the save game slot.</param>
		/// <returns>true if the slot holds data.</returns>
		public abstract bool FileExists(int index);
	}
}
