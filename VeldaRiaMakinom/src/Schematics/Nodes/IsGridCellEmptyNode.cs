/*
 * Routes the schematic by whether the cells the grid index picks have no game object: output 0
 * ("Empty") when the Needed rule holds, output 1 ("Not Empty") otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[NodeInfo("Game Object/Grid", "Check/Grid")]
	[EditorHelp("Is Grid Cell Empty", "Checks if a grid cell is empty (i.e. no game object is assigned to the cell).\nIf the cell is empty, 'Empty' will be executed, otherwise 'Not Empty'.", "")]
	public class IsGridCellEmptyNode : BaseSchematicCheckNode
	{
		#region -----  Member Variables  -----

		[EditorHelp("Needed", "Either all or only one of the grid cells must be empty.", "")]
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
		/// A cell counts as empty when its GameObject is null. Needed.One returns true at the first
		/// empty cell, and Needed.All returns false at the first occupied one. An empty list is
		/// false in both modes. E.g. with [occupied, empty], One is true and All is false.
		/// </summary>
		public bool DoCheck(List<GridCell> list)
		{
			if (0 < list.Count)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (null == list[i].GameObject)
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
		/// The names match the next and nextFail order used in Execute. Other indexes get an empty
		/// name.
		/// </summary>
		public override string GetNextName(int index)
		{
			if (0 == index)
			{
				return "Empty";
			}
			else if (1 == index)
			{
				return "Not Empty";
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
