using System;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A representation of positive infinity.
	/// </summary>
	[EditorSettingInfo("Infinity", "A representation of positive infinity.", listName = "Math/Infinity")]
	public class FloatValue_InfinityType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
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
			// Any arithmetic with this value stays infinite; multiplying it by 0 gives NaN.
			return Single.PositiveInfinity;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Fixed editor label.
			return "Infinity";
		}
	}
}
