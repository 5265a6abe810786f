using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The axis of a Vector3 variable
	/// </summary>
	[EditorSettingInfo("Vector3 Variable", "The axis of a Vector3 variable.", listName = "Variable/Vector3 Variable")]
	public class FloatValue_Vector3VariableType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// Select the axis of the Vector3 that will be used
		/// </summary>
		[EditorHelp("Axis", "Select the axis of the Vector3 that will be used.", "")]
		[EditorHide]
		[EditorWidth(150.0f, noHorizontal = true)]
		public AxisType axisType = AxisType.X;
		/// <summary>
		/// The variable to use
		/// </summary>
		public VariableGet<T> variable = new VariableGet<T>();

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// Without a handler, every axis reads 0.
			Vector3 vector = Vector3.zero;
			// Only the first handler is used.
			VariableHandler handler = variable.GetFirstHandler(call);

			if (handler != null)
				vector = variable.GetVector3(call, handler, variable.key.GetValue(call));

			// The axis is picked from the resolved vector.
			if (axisType == AxisType.X)
				return vector.x;
			else if (AxisType.Y == axisType)
				return vector.y;
			else if (AxisType.Z == axisType)
				return vector.z;

			// Used when the axis is not X, Y or Z.
			return 0;
		}

		/// <summary>
		/// Get all used variable handlers
		/// </summary>
		/// <param name="list">The current (required) list containing all used variable handlers</param>
		/// <param name="call">The called object (required to cast the type's object selectiom if required)</param>
		public override void GetUsedHandlers(ref List<VariableHandler> list, DataCall call)
		{
			// Reports the handlers this value reads.
			variable.GetHandlers(ref list, call);
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			// Example: "var.X".
			return variable.ToString() + "." + axisType.ToString();
		}
	}
}
