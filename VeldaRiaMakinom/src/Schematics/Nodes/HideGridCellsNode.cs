/*
 * Sets or clears the Hidden flag on every non-null cell the grid index picks for the running
 * schematic, then continues to the next node. Null entries are skipped, and an empty selection
 * passes straight through.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[NodeInfo("Game Object/Grid")]
	[EditorHelp("Hide Grid Cells", "Hides or unhides cells of a grid.\nGame objects of hidden grid cells are disabled.", "")]
	public class HideGridCellsNode : BaseSchematicNode
	{
		#region -----  Member Variables  -----

		[EditorHelp("Hide/Unhide", "If enabled, the grid cell(s) will be hidden.\nIf disabled, the grid cell(s)  will be unhidden.", "")]
		public bool hide = false;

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
					cells[i].Hidden = hide;
				}
			}

			// This is reached after all cells are updated, whatever the selection held.
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// Editor summary, e.g. the index text followed by ": Hide" when hide is true.
			return gridIndex.ToString() + (hide ? ": Hide" : ": Unhide");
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
