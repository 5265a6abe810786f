using System;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Checks if game states are active or inactive, either all or only one of the checks must be
	/// valid. Without checks the condition is valid.
	/// </summary>
	[Serializable]
	public class GameStateCondition : BaseData
	{
		[EditorHelp("Needed", "Either all or only one of the game state checks must be valid.", "")]
		public Needed needed = Needed.All;

		[EditorArray("Add Game State", "Adds a game state that will be checked.", "",
			"Remove", "Removes this game state.", "", isMove = true, isCopy = true,
			foldout = true, foldoutText = new string[] { "Game State", "Check if a game state is active or inactive.", "" })]
		public GameStateCheck[] gameState = new GameStateCheck[0];

		public GameStateCondition()
		{

		}

		/// <summary>
		/// True if all (or one) of the game state checks are valid, or if there are no checks.
		/// </summary>
		public bool Check()
		{
			if(this.gameState.Length == 0)
			{
				return true;
			}
			for(int i = 0; i < this.gameState.Length; i++)
			{
				if(this.gameState[i] != null && this.gameState[i].Check())
				{
					if(Needed.One == this.needed)
					{
						return true;
					}
				}
				else if(Needed.All == this.needed)
				{
					return false;
				}
			}
			return Needed.All == this.needed;
		}

		public override string ToString()
		{
			return this.gameState.Length + " Game States (" + this.needed + ")";
		}
	}
}
