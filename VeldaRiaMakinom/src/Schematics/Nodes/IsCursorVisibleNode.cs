using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Is Cursor Visible", "Checks the visible state of the cursor.\n" +
		"If the cursor is visible, 'Visible' will be executed, otherwise 'Hidden'.", "")]
	[NodeInfo("Input", "Check/Input")]
	public class IsCursorVisibleNode : BaseSchematicCheckNode
	{
		//PUBLIC

		public override void Execute(Schematic schematic)
		{
			// Visible leads to the success output, hidden to the fail output.
			if (Cursor.visible)
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// Index 0 is the success output and index 1 the fail output; these names only relabel
		/// them.
		/// </summary>
		public override string GetNextName(int index)
		{
			if (index == 0)
			{
				return "Visible";
			}
			else if (index == 1)
			{
				return "Hidden";
			}

			return "";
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
