using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The current time scale (Unity or Makinom)
	/// </summary>
	[EditorSettingInfo("Time Scale", "The current time scale (Unity or Makinom).", listName = "Time/Time Scale")]
	public class FloatValue_TimeScaleType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// The time origin
		/// </summary>
		[EditorHelp("Time Origin", "Select where the time value originates:\n- Unity: The overall Unity time.\n- Makinom: The Makinom time.\n- Local: The local time. In schematics this is the schematic's time scale, otherwise the Makinom time scale.", "")]
		public TimeOriginType timeOrigin = TimeOriginType.Makinom;

		/// <summary>
		/// Has this type a state that needs the "call" parameter for "GetValue"?
		/// </summary>
		public override bool NeedsCall
		{
			// Only Local reads call.TimeScale, so only Local needs the call.
			get
			{
				return TimeOriginType.Local == timeOrigin;
			}
		}

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// Unity's scale is global and independent of the Makinom scale.
			if (timeOrigin == TimeOriginType.Unity)
				return Time.timeScale;
			else if (TimeOriginType.Makinom == timeOrigin)
				return Maki.Game.TimeScale;
			else if (TimeOriginType.Local == timeOrigin)
				return call.TimeScale;

			// Any unhandled origin gives 0, which would freeze anything scaled by it.
			return 0;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// The label is the origin name only.
			return timeOrigin.ToString();
		}
	}
}
