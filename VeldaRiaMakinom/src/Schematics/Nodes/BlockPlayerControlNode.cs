/*
 * Raises or lowers the running schematic's player block count by one through DoPlayerBlock, then
 * continues with next. The block flag only picks the sign.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Block Player Control", "Blocks or unblocks the player control.\n" +
		"For each block, the block counter will increase by 1, for each unblock, " +
		"the counter will decrease by 1.\n" +
		"As long as the counter is above 0 the player control will remain blocked.", "")]
	[NodeInfo("Input", "Movement/Movement")]
	public class BlockPlayerControlNode : BaseSchematicNode
	{
		[EditorHelp("Block/Unblock", "If enabled, the player control will be blocked.\n" +
			"If disabled, the player control will be unblocked.", "")]
		public bool block = false;

		//PUBLIC

		public override void Execute(Schematic schematic)
		{
			// Blocking passes +1 and unblocking passes -1, so each Block needs a matching Unblock
			// to remove its share of the count.
			schematic.DoPlayerBlock(block ? 1 : -1);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return block ? "Block" : "Unblock";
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
