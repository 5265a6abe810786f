namespace VeldaRia.Makinom
{
	/// <summary>
	/// Asset storing one game state.
	/// </summary>
	public class GameStateAsset : MakinomGenericAsset<GameState>
	{
		public override string DataName { get { return "Game State"; } }
	}
}
