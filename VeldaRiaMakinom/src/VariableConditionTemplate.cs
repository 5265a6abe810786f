/*
 * Named, reusable list of variable checks stored as a template asset's data and evaluated by
 * CheckVariable in Template mode.
 */
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	public class VariableConditionTemplate : BaseIndexData
	{
		[EditorHelp("Name", "The name of the variable condition template.", "")]
		[EditorFoldout(
			"Template Settings",
			"Define the name of this variable condition template.",
			"")]
		[EditorWidth(true)]
		public string name = "";

		[EditorHelp("Needed", "Either all or just one of the variable conditions needs to be true.", "")]
		[EditorEndFoldout]
		[EditorSeparator]
		public Needed needed = Needed.All;

		[EditorArray("Add Variable Condition",
				"Adds a new variable condition to this template.", "",
				"Remove", "Removes the variable condition from the template.", "",
				isMove = true, isCopy = true, foldout = true,
				foldoutText = new string[] {
				"Variable Condition", "Define the variable condition that must be valid.", ""
			})]
		public CheckVariable<GameObjectSelection>[] variable = new CheckVariable<GameObjectSelection>[0];

		public VariableConditionTemplate()
		{

		}

		public VariableConditionTemplate(string name) : base(name)
		{
			this.name = name;
		}

		public override string EditorName
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Uses the same all-or-one evaluation as the condition lists: under All the first failing
		/// entry returns false, and under One the first passing entry returns true. With no entries
		/// the result is true. Example: All with checks true, false returns false at the second
		/// entry.
		/// </summary>
		public bool Check(DataCall call)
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

		/// <summary>
		/// Appends the handlers each entry reads, without clearing list first.
		/// </summary>
		public void GetUsedHandlers(ref List<VariableHandler> list, IDataCall call)
		{
			for (int i = 0; i < variable.Length; ++i)
			{
				variable[i].GetUsedHandlers(ref list, call);
			}
		}
	}
}
