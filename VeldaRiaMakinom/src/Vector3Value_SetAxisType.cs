/*
 * Builds a Vector3 from three separate float values, one per axis, each evaluated against the same
 * call.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
	[EditorSettingInfo("Set Axis", "Define the separate axes as individual values.", listName = "Value/Set Axis")]
	public class Vector3Value_SetAxisType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new()
	{
		[EditorHelp("X-Axis", "The value of the vector's X-axis.", "")]
		[EditorSeparator]
		public	FloatValue<T>		xAxis = new FloatValue<T>();
		[EditorHelp("Y-Axis", "The value of the vector's Y-axis.", "")]
		[EditorSeparator]
		public	FloatValue<T>		yAxis = new FloatValue<T>();
		[EditorHelp("Z-Axis", "The value of the vector's Z-axis.", "")]
		[EditorSeparator]
		public	FloatValue<T>		zAxis = new FloatValue<T>();


		/// <summary>
		/// A single axis that needs a call is enough to make the whole vector need one.
		/// </summary>
		public		override	bool	NeedsCall { get { return xAxis.NeedsCall || yAxis.NeedsCall || zAxis.NeedsCall; } }
		public		override 	Vector3 GetValue(IDataCall call)
		{	
			// The axes are evaluated in X, Y, Z order, which matters when they read changing or
			// random sources.
			return new Vector3(xAxis.GetValue(call), yAxis.GetValue(call), zAxis.GetValue(call));
		}

		public override string ToString()
		{
			return "(" + xAxis.ToString() + "," + yAxis.ToString() + "," + zAxis.ToString() + ")";
		}
	}
}
