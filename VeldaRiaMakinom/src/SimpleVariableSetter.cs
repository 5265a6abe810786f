/*
 * Holds an editor-managed list of simple variable changes and applies them in array order to one
 * variable handler supplied by the caller. ToString joins the text of each change with commas for
 * display.
 */
using UnityEngine;
using System.Text;

namespace VeldaRia.Makinom
{
	public class SimpleVariableSetter<T> : BaseData where T : IObjectSelection, new()
	{
		[EditorArray("Add Variable", "Adds a variable to the list.", "",
				"Remove", "Removes the variable from the list.", "",
				isMove = true, isCopy = true, foldout = true,
				foldoutText = new string[] {
				"Change Variable", "Define the variable that will be changed.", ""
			})]
		public SimpleChangeVariable<T>[] variable = new SimpleChangeVariable<T>[0];

		public SimpleVariableSetter()
		{
		}

		public void SetVariables(VariableHandler handler, IDataCall call)
		{
			// A null handler makes the whole call do nothing, so no change ever sees it.
			if (handler != null)
			{
				for (int i = 0; i < variable.Length; ++i)
				{
					variable[i].Change(handler, call);
				}
			}
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < variable.Length; ++i)
			{
				if (i > 0)
				{
					builder.Append(", ");
				}
				builder.Append(variable[i].ToString());
			}
			return builder.ToString();
		}
	}
}
