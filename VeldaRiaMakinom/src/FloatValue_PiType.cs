using System;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// 3.14159...
	/// </summary>
	[EditorSettingInfo("Pi", "3.14159...", listName = "Math/Pi")]
	public class FloatValue_PiType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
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
			// Narrowed from double; the result is about 3.1415927.
			return (float)System.Math.PI;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Fixed editor label.
			return "Pi";
		}
	}
}
