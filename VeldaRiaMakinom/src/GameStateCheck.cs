using System;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Checks if a game state is active or inactive.
	/// </summary>
	[Serializable]
	public class GameStateCheck : BaseData
	{
		[EditorHelp("Game State", "Select the game state that will be checked.", "")]
		public AssetSelection<GameStateAsset> state = new AssetSelection<GameStateAsset>();

		[EditorHelp("Is Active", "The game state must be active.\nIf disabled, the game state must be inactive.", "")]
		public bool active = true;

		public GameStateCheck()
		{

		}

		/// <summary>
		/// True if the game state is in the checked state; fails without a selected game state.
		/// </summary>
		public bool Check()
		{
			GameStateAsset asset = this.state.StoredAsset;
			return asset != null && asset.Settings != null && asset.Settings.Active == this.active;
		}

		public override string ToString()
		{
			return this.state.ToString() + (this.active ? " is active" : " is inactive");
		}
	}
}
