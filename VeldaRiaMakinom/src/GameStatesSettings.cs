using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The project's game states: their initial states, automatic changes and the events fired
	/// when a game state changes.
	/// </summary>
	public class GameStatesSettings : BaseData
	{
		/// <summary>
		/// The project's game state assets, taken from the loaded project on first use.
		/// </summary>
		protected List<GameStateAsset> gameStates;

		private Notify changedHandler;

		private NotifyGameState stateChangedHandler;

		public GameStatesSettings()
		{
		}

		/// <summary>
		/// Fired after any game state changed.
		/// </summary>
		public event Notify Changed
		{
			add { changedHandler += value; }
			remove { changedHandler -= value; }
		}

		/// <summary>
		/// Fired after a game state changed, with the changed game state.
		/// </summary>
		public event NotifyGameState StateChanged
		{
			add { stateChangedHandler += value; }
			remove { stateChangedHandler -= value; }
		}

		protected List<GameStateAsset> GameStates
		{
			get
			{
				if(gameStates == null)
				{
					gameStates = Maki.Data != null ? Maki.Data.GetAssets<GameStateAsset>() : new List<GameStateAsset>();
				}
				return gameStates;
			}
		}

		/// <summary>
		/// Sets all game states to their initial states without notifying, when the project is
		/// initialized.
		/// </summary>
		public void SetInitialStates()
		{
			for(int i = 0; i < GameStates.Count; i++)
			{
				if(GameStates[i] != null)
				{
					GameStates[i].Settings.SetInitialState(false);
				}
			}
		}

		/// <summary>
		/// Sets all game states back to their initial states (e.g. for a new game); changed
		/// states notify the listeners.
		/// </summary>
		public void ResetInitialStates()
		{
			for(int i = 0; i < GameStates.Count; i++)
			{
				if(GameStates[i] != null)
				{
					GameStates[i].Settings.SetInitialState(true);
				}
			}
		}

		/// <summary>
		/// Hooks the automatic changes of all game states.
		/// </summary>
		public void RegisterAutoChanges()
		{
			for(int i = 0; i < GameStates.Count; i++)
			{
				if(GameStates[i] != null)
				{
					GameStates[i].Settings.RegisterAutoChanges();
				}
			}
		}

		/// <summary>
		/// Notifies the listeners that the game state changed: first StateChanged with the state's
		/// asset, then Changed.
		/// </summary>
		public void FireStateChanged(GameState state)
		{
			if(stateChangedHandler != null)
			{
				for(int i = 0; i < GameStates.Count; i++)
				{
					if(GameStates[i] != null && object.ReferenceEquals(GameStates[i].Settings, state))
					{
						stateChangedHandler(GameStates[i]);
						break;
					}
				}
			}
			if(changedHandler != null)
			{
				changedHandler();
			}
		}
	}
}
