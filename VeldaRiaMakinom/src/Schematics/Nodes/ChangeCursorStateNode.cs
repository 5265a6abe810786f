/*
 * Sets Unity's global Cursor.lockState to the configured CursorLockMode and then continues with
 * next. The editor detail text is just the mode's name.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Change Cursor State", "Changes the lock state of the cursor.", "")]
	[NodeInfo("Input")]
	public class ChangeCursorStateNode : BaseSchematicNode
	{
		[EditorHelp("Lock State", "Select the lock state the cursor will be changed to:\n" +
			"- None: Cursor isn't locked.\n" +
			"- Locked: Cursor is locked to the center of the game window.\n" +
			"- Confined: Cursor is confined to the game window.", "")]
		public CursorLockMode state = CursorLockMode.None;

		//PUBLIC

		public override void Execute(Schematic schematic)
		{
			// This is a global setting, so it stays in effect after the schematic ends until
			// something else assigns lockState again.
			Cursor.lockState = state;

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return state.ToString();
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
