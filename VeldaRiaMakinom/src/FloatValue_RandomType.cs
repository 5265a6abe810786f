using System;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A random value between two defined values
	/// </summary>
	[EditorSettingInfo("Random", "A random value between two defined values.", listName = "Value/Random")]
	public class FloatValue_RandomType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// The value to use (minimum of the random value)
		/// </summary>
		[EditorHelp("Minimum Value", "Define the minimum random value that will be used (inclusive).", "")]
		[EditorHide]
		[EditorWidth(150.0f, noHorizontal = true)]
		public float value = 0;
		/// <summary>
		/// The value 2 to use (maximum of the random value)
		/// </summary>
		[EditorHelp("Maximum Value", "Define the maximum random value that will be used (inclusive).", "")]
		[EditorHide]
		[EditorWidth(150.0f, noHorizontal = true)]
		[EditorLimit("value")]
		public float value2 = 0;

		/// <summary>
		/// Has this type a state that needs the "call" parameter for "GetValue"?
		/// </summary>
		public override bool NeedsCall
		{
			// Draws only from global random state, so the call is not needed.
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
			// A new value is drawn on every call. Both bounds are described as inclusive, and
			// equal bounds give that same value.
			return UnityWrapper.Range(value, value2);
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Example: "0~10".
			return value.ToString() + "~" + value2.ToString();
		}
	}
}
