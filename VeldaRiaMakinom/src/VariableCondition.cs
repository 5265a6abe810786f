/*
 * Holds lists of variable checks combined by an all-or-one rule. SimpleVariableCondition uses
 * SimpleCheckVariable entries, and VariableCondition uses the fuller CheckVariable entries. Both
 * evaluate in array order, stop early, and can report the handlers their entries read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace VeldaRia.Makinom
{
	public class SimpleVariableCondition<T> : BaseData where T : IObjectSelection, new()
	{
		[EditorHelp("Needed", "Either all or just one of the variable conditions needs to be valid.", "")]
		public Needed needed = Needed.All;

		[EditorArray("Add Variable", "Adds a new variable condition.", "",
				"Remove", "Removes the variable condition.", "",
				isMove = true, isCopy = true, foldout = true,
				foldoutText = new string[] {
				"Variable Condition", "Define the variable condition that must be valid.", ""
			})]
		public SimpleCheckVariable<T>[] variable = new SimpleCheckVariable<T>[0];

		public SimpleVariableCondition()
		{
		}

		/// <summary>
		/// Stops at the first deciding entry: under All the first failing check returns false, and
		/// under One the first passing check returns true, so later entries are not evaluated.
		/// After the loop, All means every check passed and One means none did. Example: One with
		/// checks false, false gives false. An empty list gives true for either setting.
		/// </summary>
		public bool CheckVariables(IDataCall call)
		{
			if (variable.Length != 0)
			{
				for (int i = 0; i < variable.Length; ++i)
				{
					if (variable[i].Check(call))
					{
						if (Needed.One == needed)
						{
							return true;
						}
					}
					else if (needed == Needed.All)
					{
						return false;
					}
				}
				if (needed == Needed.All)
				{
					return true;
				}
				return false;
			}
			return true;
		}

		public void GetUsedHandlers(ref List<VariableHandler> list, IDataCall call)
		{
			for (int i = 0; i < variable.Length; ++i)
			{
				// Only the variable origin of each entry is asked for handlers, and every entry is
				// included.
				variable[i].variable.GetHandlers(ref list, call);
			}
		}
	}

	public class VariableCondition<T> : BaseData where T : IObjectSelection, new()
	{
		[EditorHelp("Needed", "Either all or just one of the variable conditions needs to be valid.", "")]
		public Needed needed = Needed.All;

		[EditorArray("Add Variable", "Adds a new variable condition.", "",
				"Remove", "Removes the variable condition.", "",
				isMove = true, isCopy = true, foldout = true,
				foldoutText = new string[] {
				"Variable Condition", "Define the variable condition that must be valid.", ""
			})]
		public CheckVariable<T>[] variable = new CheckVariable<T>[0];

		public VariableCondition()
		{
		}

		/// <summary>
		/// True when at least one entry exists; CheckVariables returns true for an empty list.
		/// </summary>
		public bool Has
		{
			get
			{
				return variable.Length != 0;
			}
		}

		public bool CheckVariables(IDataCall call)
		{
			if (variable.Length != 0)
			{
				for (int i = 0; i < variable.Length; ++i)
				{
					if (variable[i].Check(call))
					{
						if (Needed.One == needed)
						{
							return true;
						}
					}
					else if (needed == Needed.All)
					{
						return false;
					}
				}
				if (needed == Needed.All)
				{
					return true;
				}
				return false;
			}
			return true;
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

		public void GetUsedHandlers(ref List<VariableHandler> list, IDataCall call)
		{
			for (int i = 0; i < variable.Length; ++i)
			{
				variable[i].GetUsedHandlers(ref list, call);
			}
		}
	}
}
