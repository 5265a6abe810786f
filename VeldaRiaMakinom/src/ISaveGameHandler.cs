using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// An extension of the save game handler. When HandlePlayerPosition is true, it saves and
	/// restores the player's position, scene and camera itself.
	/// </summary>
	public interface ISaveGameHandler
	{
		bool HandlePlayerPosition { get; }

		/// <summary>
		/// Adds to the save data and may change the file information shown for the save.
		/// </summary>
		void AddSaveData( ref UIButtonInputContent fileInfo, DataObject data );

		/// <summary>
		/// Called before the scene is loaded; may change the scene and spawn point used.
		/// </summary>
		void SetLoadData( DataObject data, ref string sceneName, ref int spawnID );

		/// <summary>
		/// Called after the game has been loaded.
		/// </summary>
		void Loaded( DataObject data );
	}
}
