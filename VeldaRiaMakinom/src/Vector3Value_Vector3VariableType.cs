/*
 * Reads a Vector3 variable under a key from the first handler the variable selection provides.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
	[EditorSettingInfo("Vector3 Variable", "The value of a Vector3 variable.", listName = "Vector 3 Variable")]
	public class Vector3Value_Vector3VariableType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new()
	{
		public			VariableGet<T>		variable = new VariableGet<T>();


		public		override	Vector3		GetValue(IDataCall call)
		{
			VariableHandler handler = variable.GetFirstHandler(call);

			// Only the first handler is read. When there is none, the key is not evaluated and
			// Vector3.zero is returned.
			if(handler != null)
				return variable.GetVector3(call, handler, variable.key.GetValue(call));

			return Vector3.zero;
		}

		public override string ToString()
		{
			return variable.ToString();
		}
	}
}
