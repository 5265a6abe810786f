using System;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The current real time since midnight in seconds.
	/// </summary>
	[EditorSettingInfo("Time Of Day", "The current real time since midnight in seconds.", listName = "Time/Time of Day")]
	public class FloatValue_TimeOfDayType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// The offset time that will be added to the current time in seconds
		/// </summary>
		[EditorHelp("Time Offset (s)", "The offset time in seconds that will be added to the current time.", "")]
		[EditorHide]
		[EditorWidth(150.0f, noHorizontal = true)]
		public float offset = 0.0f;
		/// <summary>
		/// Use UTC time - otherwise the local time is used
		/// </summary>
		[EditorHelp("Is UTC", "The time of day is in UTC format.\nIf disabled, the local time is used.", "")]
		public bool isUTC = false;

		/// <summary>
		/// Has this type a state that needs the "call" parameter for "GetValue"?
		/// </summary>
		public override bool NeedsCall
		{
			// Reads the system clock, so the call is not needed.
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
			// The value ranges from 0 to under 86400 before the offset is added. The offset is not
			// wrapped, so 86000 + 1000 gives 87000.
			return (float)(isUTC ? DateTime.UtcNow.TimeOfDay.TotalSeconds : DateTime.Now.TimeOfDay.TotalSeconds) + offset;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Example: "Local Time since Midnight + 0".
			return (isUTC ? "UTC Time since Midnight + " : "Local Time since Midnight + ") + offset.ToString();
		}
	}
}
