/*
 * Routes the schematic by the Blocked flags of the cells the grid index picks: output 0
 * ("Blocked") when the Needed rule holds, output 1 ("Not Blocked") otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[NodeInfo("Game Object/Grid", "Check/Grid")]
	[EditorHelp("Is Grid Cell Blocked", "Checks if a grid cell is blocked.\nIf the cell is blocked, 'Blocked' will be executed, otherwise 'Not Blocked'.", "")]
	public class IsGridCellBlockedNode : BaseSchematicCheckNode
	{
		#region -----  Member Variables  -----

		[EditorHelp("Needed", "Either all or only one of the grid cells must be blocked.", "")]
		public Needed needed = Needed.One;

		public GridIndex<SchematicObjectSelection> gridIndex = new GridIndex<SchematicObjectSelection>();
		#endregion




		#region -----  Implementation  -----

		public override void Execute(Schematic schematic)
		{
			if (DoCheck(gridIndex.GetCells(schematic)))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}


		/// <summary>
		/// Needed.One returns true at the first blocked cell. Needed.All returns false at the first
		/// unblocked cell and true if the loop ends. An empty list is false in both modes. E.g.
		/// with [unblocked, blocked], One gives true at the second cell and All gives false at the
		/// first.
		/// </summary>
		public bool DoCheck(List<GridCell> list)
		{
			if (0 < list.Count)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].Blocked)
					{
						if (Needed.One == needed)
						{
							return true;
						}
					}
					else if (Needed.All == needed)
					{
						return false;
					}
				}

				if (Needed.All == needed)
				{
					return true;
				}
			}

			return false;
		}


		public override string GetNodeDetails()
		{
			return gridIndex.ToString();
		}

		/// <summary>
		/// The names follow the next and nextFail order used in Execute. Any other index gets an
		/// empty name.
		/// </summary>
		public override string GetNextName(int index)
		{
			if (0 == index)
			{
				return "Blocked";
			}
			else if (1 == index)
			{
				return "Not Blocked";
			}
			return "";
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
