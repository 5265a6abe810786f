/*
 * Writes a resolved input ID either to the running schematic's own InputID or to the global
 * Maki.Control.InputID, then continues with next.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Change Input ID", "Changes the global input ID or the schematic's input ID.\n" +
		"Use this to e.g. switch to a different control style.", "")]
	[NodeInfo("Input")]
	public class ChangeInputIDNode : BaseSchematicNode
	{
		[EditorHelp("Change Schematic", "Change the schematic's input ID.\n" +
			"If disabled, the global input ID will be changed.", "")]
		public bool changeSchematic = false;

		/// <summary>
		/// Resolved through GetInputID each time Execute runs, not when the node is loaded.
		/// </summary>
		public SchematicInputID inputID = new SchematicInputID();

		//PUBLIC

		public override void Execute(Schematic schematic)
		{
			if (changeSchematic)
			{
				schematic.InputID = inputID.GetInputID(schematic);
			}
			else
			{
				Maki.Control.InputID = inputID.GetInputID(schematic);
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// E.g. with changeSchematic off the text is "Global: " followed by the input ID
			// selection's text.
			return (changeSchematic ? "Schematic: " : "Global: ") + inputID.ToString();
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
