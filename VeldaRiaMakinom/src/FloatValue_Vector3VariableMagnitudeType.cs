using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The magnitude (length) of a Vector3 variable
	/// </summary>
	[EditorSettingInfo("Vector3 Variable Magnitude", "The magnitude (length) of a Vector3 variable.", listName = "Variable/Vector3 Variable Magnitude")]
	public class FloatValue_Vector3VariableMagnitudeType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// Is the square magnitude used?
		/// </summary>
		[EditorHelp("Square Magnitude", "Uses the square magnitude instead of the magnitude.\nThe square magnitude is the squared length of the Vector3 value.", "")]
		public bool isSquareMagnitude = false;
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
			// Without a handler the vector stays zero, giving 0.
			Vector3 vector = Vector3.zero;
			// Only the first handler is used, even with several sources.
			VariableHandler handler = variable.GetFirstHandler(call);

			if (handler != null)
				vector = variable.GetVector3(call, handler, variable.key.GetValue(call));

			// Square magnitude avoids the square root. For example, (3,4,0) gives 25, against a
			// magnitude of 5.
			return isSquareMagnitude ? vector.sqrMagnitude : vector.magnitude;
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
			// Example: "var.sqrMagnitude".
			return variable.ToString() + "." + (isSquareMagnitude ? "sqrMagnitude" : "magnitude");
		}
	}
}
