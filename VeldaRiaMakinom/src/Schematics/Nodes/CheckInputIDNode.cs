/*
 * Reads either the schematic's InputID or the global Maki.Control.InputID and hands it to a
 * configurable ValueCheck. A true result continues with next and a false result with nextFail. The
 * schematic is passed along so the check can resolve its compared values from it.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Check Input ID", "Checks the global input ID or the schematic's input ID.\n" +
		"If the check is true, 'Success' will be executed next, otherwise 'Failed'.", "")]
	[NodeInfo("Input", "Check/Input")]
	public class CheckInputIDNode : BaseSchematicCheckNode
	{
		[EditorHelp("Check Schematic", "Check the schematic's input ID.\n" +
			"If disabled, the global input ID will be checked.", "")]
		public bool checkSchematic = false;

		[EditorHelp("Check Type", "Checks if the input ID is equal, not equal, less or greater than a defined value.\n" +
			"Range inclusive checks if the input ID is between two defined values, including the values.\n" +
			"Range exclusive checks if the input ID is between two defined values, excluding the values.\n" +
			"Approximately checks if the input ID is similar to the defined value.", "")]
		[EditorSeparator]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		//PUBLIC

		public override void Execute(Schematic schematic)
		{
			// The ID is read when the node executes, not cached, so the value it sees is whatever
			// is current at that moment.
			if (check.Check(checkSchematic ? schematic.InputID : Maki.Control.InputID, schematic))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		public override string GetNodeDetails()
		{
			// E.g. with checkSchematic on the text is "Schematic " followed by the check's own
			// description.
			return (checkSchematic ? "Schematic " : "Global ") + check.ToString();
		}
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.inputNodeColor;
			}
		}
	}
}
