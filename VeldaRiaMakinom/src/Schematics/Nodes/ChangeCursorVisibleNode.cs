/*
 * Shows or hides the cursor by writing Unity's Cursor.visible, then continues with next.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Change Cursor Visible", "Changes the visible state of the cursor.", "")]
	[NodeInfo("Input")]
	public class ChangeCursorVisibleNode : BaseSchematicNode
	{
		[EditorHelp("Visible", "If enabled, the cursor will be visible.\n" +
			"If disabled, the cursor will be hidden.", "")]
		public bool visible = false;

		//PUBLIC

		public override void Execute(Schematic schematic)
		{
			// This is a global flag that persists after the schematic ends. IsCursorVisibleNode
			// reads this same flag.
			Cursor.visible = visible;

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return (visible ? "Visible" : "Hidden");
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
