using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The current time in seconds.
	/// The time since the application has started.
	/// </summary>
	[EditorSettingInfo("Time", "The current game time in seconds (time since application start).", listName = "Time/Time")]
	public class FloatValue_TimeType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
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
			// Reads Unity's clock, so the call is not needed.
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
			// Unlike Game Time, this does not restart on a new game.
			return Time.time + offset;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Example: "Time + 0".
			return "Time + " + offset.ToString();
		}
	}
}
