/*
 * Sets or clears the Blocked flag on every non-null cell the grid index picks for the running
 * schematic, then always moves on to the next node. Null entries are skipped. An empty selection
 * changes nothing and still continues.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[NodeInfo("Game Object/Grid")]
	[EditorHelp("Block Grid Cells", "Blocks or unblocks cells of a grid.\nBlocked grid cells can't be changed (e.g. set to a different game object).", "")]
	public class BlockGridCellsNode : BaseSchematicNode
	{
		#region -----  Member Variables  -----

		[EditorHelp("Block/Unblock", "If enabled, the grid cell(s) will be blocked.\nIf disabled, the grid cell(s)  will be unblocked.", "")]
		public bool blocked = false;

		public GridIndex<SchematicObjectSelection> gridIndex = new GridIndex<SchematicObjectSelection>();
		#endregion




		#region -----  Implementation  -----

		public override void Execute(Schematic schematic)
		{
			List<GridCell> cells = gridIndex.GetCells(schematic);
			for (int i = 0; i < cells.Count; i++)
			{
				if (null != cells[i])
				{
					cells[i].Blocked = blocked;
				}
			}

			// This runs only after the loop, so every selected cell is already updated when the
			// next node starts.
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// Editor summary, e.g. the index text followed by ": Blocked" when blocked is true.
			return gridIndex.ToString() + (blocked ? ": Blocked" : ": Unblocked");
		}


		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
		#endregion
	}
}
