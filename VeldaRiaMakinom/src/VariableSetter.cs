/*
 * Holds an editor-managed list of variable changes and applies them in array order through the
 * call, letting every change share one handler list reference.
 */
using System.Collections.Generic;
using System.Text;

namespace VeldaRia.Makinom
{
	public class VariableSetter<T> : BaseData where T : IObjectSelection, new()
	{
		[EditorArray("Add Variable", "Adds a variable to the list.", "",
				"Remove", "Removes the variable from the list.", "",
				isMove = true, isCopy = true, foldout = true,
				foldoutText = new string[] {
				"Change Variable", "Define the variable that will be changed.", ""
			})]
		public ChangeVariable<T>[] variable = new ChangeVariable<T>[0];

		public VariableSetter()
		{
		}

		public bool HasChanges
		{
			get
			{
				return variable.Length != 0;
			}
		}

		public void SetVariables(IDataCall call)
		{
			if (variable.Length != 0)
			{
				// Starts null and is passed by ref to each Change, so all changes share whatever
				// list is placed there; afterwards it goes to the pool.
				List<VariableHandler> handlers = null;
				for (int i = 0; i < variable.Length; ++i)
				{
					variable[i].Change(call, ref handlers);
				}
				Maki.Pooling.VariableHandlerLists.Add(handlers);
			}
		}

		/// <summary>
		/// The caller keeps ownership of handlers here, and nothing is returned to the pool.
		/// </summary>
		public void SetVariables(IDataCall call, ref List<VariableHandler> handlers)
		{
			for (int i = 0; i < variable.Length; ++i)
			{
				variable[i].Change(call, ref handlers);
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
