/*
 * Compares Unity's current Cursor.lockState with the configured mode and branches. An equal mode
 * goes to next (Success) and any other mode goes to nextFail (Failed).
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Check Cursor State", "Checks the lock state of the cursor.\n" +
		"If the cursor is in the selected state, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Input", "Check/Input")]
	public class CheckCursorStateNode : BaseSchematicCheckNode
	{
		[EditorHelp("Lock State", "Select the lock state the cursor will be changed to:\n" +
			"- None: Cursor isn't locked.\n" +
			"- Locked: Cursor is locked to the center of the game window.\n" +
			"- Confined: Cursor is confined to the game window.", "")]
		public CursorLockMode state = CursorLockMode.None;

		//PUBLIC

		public override void Execute(Schematic schematic)
		{
			// This is exact enum equality, so checking for None fails while the cursor is
			// Confined, even though the cursor isn't Locked.
			if (Cursor.lockState == state)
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
