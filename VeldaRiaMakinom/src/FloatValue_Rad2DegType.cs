using System;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Radians-to-degrees conversion constant.
	/// </summary>
	[EditorSettingInfo("Rad 2 Deg", "Radians-to-degrees conversion constant.", listName = "Math/Rad 2 Deg")]
	public class FloatValue_Rad2DegType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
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
			// Computed in double and then narrowed, for about 57.29578.
			return (float)(180.0 / System.Math.PI);
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Fixed editor label.
			return "Rad2Deg";
		}
	}
}
