/*
 * Checks, without changing the grid, whether the cells picked by the grid index could be shifted
 * by the configured index offset, and sends the schematic to the success or fail output. DoCheck
 * resolves the grid and its cells once, asks CanMove about each cell, and combines the answers by
 * the Needed setting. CanMove does the same target search as the move node's runtime: offset each
 * axis, wrap the looping axes, skip blocked or hidden targets if asked, then test the final
 * target. Each cell is judged on its own, so two cells aiming at the same target can both pass.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[NodeInfo("Game Object/Grid", "Check/Grid")]
	[EditorHelp("Can Move Grid Cell", "Checks if game objects of grid cells can be moved within the grid.\nIf the game objects can be moved, 'Success' will be executed, otherwise 'Failed'.", "")]
	public class CanMoveGridCellNode : BaseSchematicCheckNode
	{
		#region -----  Member Variables  -----

		#region Main

		[EditorTitleLabel("Index Change")]
		[EditorLabel("The index change in the grid, each axis (X, Y, Z) defines the change of the equivalent grid axis.\nThe values will be converted to integer numbers.")]
		public Vector3Value<SchematicObjectSelection> indexChange = new Vector3Value<SchematicObjectSelection>();
		[EditorHelp("Needed", "Either all or only one of the game objects must be able to move.", "")]
		public Needed needed = Needed.One;

		[EditorHelp("Moving Cells", "Select which grid cells are moved:\n- All: All cells will be moved.\n- Empty: Only empty cells will be moved.\n- Assigned: Only assigned cells will be moved (i.e. cells that already have a game object).\nBlocked cells will not be moved.", "")]
		[EditorSeparator]
		public GridCellMode movingCell = GridCellMode.All;
		[EditorHelp("Target Cells", "Select which grid cells can be moved to:\n- All: All cells.\n- Empty: Only empty cells.\n- Assigned: Only assigned cells (i.e. cells that already have a game object).\nBlocked cells can't be moved to.", "")]
		public GridCellMode targetCell = GridCellMode.All;
		[EditorHelp("Loop", "Enable the axes that should loop the grid index.\nIndexes below 0 will restart at the highest index, indexes above the highest index will restart at 0.", "")]
		public AxisBool loop = new AxisBool();
		[EditorHelp("Jump Over Blocked", "The next cell will be used if the target cell is blocked.", "")]
		public bool jumpBlocked = false;
		[EditorHelp("Jump Over Hidden", "The next cell will be used if the target cell is hidden.", "")]
		public bool jumpHidden = false;

		#region Grid

		[EditorFoldout("Grid Settings", "Settings for the grids cells that will be used.", "")]
		[EditorEndFoldout]
		public GridIndex<SchematicObjectSelection> gridIndex = new GridIndex<SchematicObjectSelection>();

		#endregion

		#endregion

		#endregion




		#region -----  Implementation  -----

		public override void Execute(Schematic schematic)
		{
			if (DoCheck(schematic))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}




		private bool DoCheck(Schematic schematic)
		{
			GameObjectGrid grid = gridIndex.GetGrid(schematic);
			List<GridCell> cells = gridIndex.GetCells(grid, schematic);
			// An empty selection falls through to false in both Needed modes.
			if (0 < cells.Count)
			{
				for (int i = 0; i < cells.Count; i++)
				{
					if (CanMove(grid, cells[i], schematic))
					{
						// With Needed.One the first movable cell decides success. With Needed.All
						// the first unmovable cell decides failure, and only a full loop with no
						// failure gives success.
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

		private bool CanMove(GameObjectGrid grid, GridCell cell, Schematic schematic)
		{
			// A null or blocked source cell can't move, and neither can one that doesn't match the
			// moving mode.
			if (null != cell && false == cell.Blocked && cell.IsMode(movingCell))
			{
				// The int casts truncate each axis, e.g. 1.7 becomes 1 and -0.5 becomes 0. A zero
				// offset makes the target the cell itself, which is rejected below.
				Vector3 value = indexChange.GetValue(schematic);

				// Without looping, an index may fall off the grid; if grid.Get then returns null,
				// the move fails.
				int x = cell.X + (int)value.x;
				if (loop.x)
				{
					grid.LoopX(ref x);
				}

				int y = cell.Y + (int)value.y;
				if (loop.y)
				{
					grid.LoopY(ref y);
				}

				int z = cell.Z + (int)value.z;
				if (loop.z)
				{
					grid.LoopZ(ref z);
				}

				GridCell target = grid.Get(x, y, z);
				// Keeps stepping by the same offset while the target is a blocked or hidden cell
				// that may be skipped. It stops on a null target, or when wrapping brings it back
				// round to the source cell.
				while (null != target && target != cell && ((jumpBlocked && target.Blocked) || (jumpHidden && target.Hidden)))
				{
					x += (int)value.x;
					if (loop.x)
					{
						grid.LoopX(ref x);
					}

					y += (int)value.y;
					if (loop.y)
					{
						grid.LoopY(ref y);
					}

					z += (int)value.z;
					if (loop.z)
					{
						grid.LoopZ(ref z);
					}

					target = grid.Get(x, y, z);
				}

				// Only the final target is tested: it must exist, differ from the source, be
				// unblocked and match the target mode.
				if (null != target && target != cell && false == target.Blocked && target.IsMode(targetCell))
				{
					return true;
				}
			}

			return false;
		}


		public override string GetNodeDetails()
		{
			return gridIndex.ToString() + ": " + indexChange.ToString();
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
