/*
 * Named, reusable set of variable changes stored as a template asset's data. Change forwards to
 * the VariableSetter overload that takes the caller's handler list by reference, so the caller
 * keeps that list and can reuse it across templates.
 */
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	public class VariableChangeTemplate : BaseIndexData
	{
		[EditorHelp("Name", "The name of the variable change template.", "")]
		[EditorFoldout(
			"Template Settings",
			"Define the name of this variable change template.",
			"")]
		[EditorEndFoldout]
		[EditorWidth(true)]
		public string name = "";

		public VariableSetter<GameObjectSelection> change = new VariableSetter<GameObjectSelection>();

		public VariableChangeTemplate()
		{

		}

		public VariableChangeTemplate(string name) : base(name)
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

		public void Change(DataCall call, ref List<VariableHandler> handlers)
		{
			change.SetVariables(call, ref handlers);
		}
	}
}
