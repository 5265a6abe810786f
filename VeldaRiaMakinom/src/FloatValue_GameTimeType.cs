namespace VeldaRia.Makinom
{
	/// <summary>
	/// The current game time in seconds.
	/// Game time is the time since starting a new game.
	/// </summary>
	[EditorSettingInfo("Game Time", "The current game time in seconds (time since 'New Game').", listName = "Time/Game Time")]
	public class FloatValue_GameTimeType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// The offset time that will be added to the current time in seconds
		/// </summary>
		[EditorHelp("Time Offset (s)", "The offset time in seconds that will be added to the current time.", "")]
		[EditorHide]
		[EditorWidth(150.0f, noHorizontal = true)]
		public float offset = 0.0f;

		/// <summary>
		/// Has this type a state that needs the "call" parameter for "GetValue"?
		/// </summary>
		public override bool NeedsCall
		{
			// Reads only global game time, so no call context is needed.
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// Example: a game time of 12.5 with an offset of -2 gives 10.5.
			return Maki.Game.GameTime + offset;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Example: "Game time + 0".
			return "Game time + " + offset.ToString();
		}
	}
}
