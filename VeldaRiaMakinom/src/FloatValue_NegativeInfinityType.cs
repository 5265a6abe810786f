using System;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A representation of negative infinity.
	/// </summary>
	[EditorSettingInfo("Negative Infinity", "A representation of negative infinity.", listName = "Math/Negative Infinity")]
	public class FloatValue_NegativeInfinityType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// Has this type a state that needs the "call" parameter for "GetValue"?
		/// </summary>
		public override bool NeedsCall
		{
			// A constant, so the call is never needed.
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
			// Comparisons against this value are always greater, except against itself or NaN.
			return Single.NegativeInfinity;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Fixed editor label.
			return "Negative infinity";
		}
	}
}
