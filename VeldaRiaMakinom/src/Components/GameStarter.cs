using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Starts the game: initializes Makinom with the project asset when it wakes, then starts a new
	/// game as the game starter.
	/// </summary>
	[AddComponentMenu("Makinom/Game Starter")]
	public class GameStarter : MonoBehaviour
	{
		/// <summary>
		/// The project asset that is loaded.
		/// </summary>
		public MakinomProjectAsset project;

		protected virtual void Awake()
		{
			if(!Maki.Initialized || Maki.Data.ProjectAsset != this.project)
			{
				Maki.Initialize(this.project);
			}
		}

		protected virtual void Start()
		{
			Maki.Game.NewGame(true, true);
		}
	}
}
