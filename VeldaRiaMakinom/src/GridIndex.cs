using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Selects cells of a grid stored in the game: a single cell by its index, all cells between two
	/// indexes or all cells of the grid.
	/// </summary>
	public class GridIndex<T> : BaseData where T : IObjectSelection, new()
	{
		[EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
		public StringValue<T> gridKey = new StringValue<T>();

		[EditorHelp("All Cells", "Use all cells of the grid.\nIf disabled, the cell at a defined index (or all cells within a range of indexes) will be used.", "")]
		[EditorSeparator]
		public bool allCells = false;

		[EditorSeparator]
		[EditorTitleLabel("Cell Index")]
		[EditorLabel("The index of the cell in the grid, each axis (X, Y, Z) defines the index on the equivalent grid axis.\nThe values will be converted to integer numbers.")]
		[EditorCondition("allCells", false)]
		public Vector3Value<T> index = new Vector3Value<T>();

		[EditorHelp("Use Range", "Use all cells between the cell index and a 2nd cell index (including both).\nIf disabled, only the cell at the cell index will be used.", "")]
		public bool useRange = false;

		[EditorSeparator]
		[EditorTitleLabel("Range End Index")]
		[EditorLabel("The index of the last cell of the range, each axis (X, Y, Z) defines the index on the equivalent grid axis.\nThe values will be converted to integer numbers.")]
		[EditorCondition("useRange", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public Vector3Value<T> index2;

		public GridIndex()
		{

		}

		/// <summary>
		/// Gets the grid stored with the grid key, or null.
		/// </summary>
		public GameObjectGrid GetGrid(IDataCall call)
		{
			return Maki.Game.GetGrid(this.gridKey.GetValue(call));
		}

		/// <summary>
		/// Gets the selected cells of the grid stored with the grid key.
		/// </summary>
		/// <returns>A new list, empty if there is no grid or no cell within the grid.</returns>
		public List<GridCell> GetCells(IDataCall call)
		{
			return this.GetCells(this.GetGrid(call), call);
		}

		/// <summary>
		/// Gets the selected cells of a grid, ordered by X, then Y, then Z.
		/// Indexes outside of the grid don't select cells.
		/// </summary>
		/// <returns>A new list, empty if the grid is null or no cell is within the grid.</returns>
		public List<GridCell> GetCells(GameObjectGrid grid, IDataCall call)
		{
			List<GridCell> cells = new List<GridCell>();
			if(grid != null)
			{
				if(this.allCells)
				{
					grid.GetAll(cells);
				}
				else
				{
					Vector3 from = this.index.GetValue(call);
					if(this.useRange && this.index2 != null)
					{
						Vector3 to = this.index2.GetValue(call);
						int minX = Mathf.Max(0, Mathf.Min((int)from.x, (int)to.x));
						int maxX = Mathf.Min(grid.LengthX - 1, Mathf.Max((int)from.x, (int)to.x));
						int minY = Mathf.Max(0, Mathf.Min((int)from.y, (int)to.y));
						int maxY = Mathf.Min(grid.LengthY - 1, Mathf.Max((int)from.y, (int)to.y));
						int minZ = Mathf.Max(0, Mathf.Min((int)from.z, (int)to.z));
						int maxZ = Mathf.Min(grid.LengthZ - 1, Mathf.Max((int)from.z, (int)to.z));
						for(int x = minX; x <= maxX; x++)
						{
							for(int y = minY; y <= maxY; y++)
							{
								for(int z = minZ; z <= maxZ; z++)
								{
									cells.Add(grid.Get(x, y, z));
								}
							}
						}
					}
					else
					{
						GridCell cell = grid.Get((int)from.x, (int)from.y, (int)from.z);
						if(cell != null)
						{
							cells.Add(cell);
						}
					}
				}
			}
			return cells;
		}

		/// <summary>
		/// Gets the first selected cell of a grid, or null.
		/// </summary>
		public GridCell GetFirstCell(GameObjectGrid grid, IDataCall call)
		{
			List<GridCell> cells = this.GetCells(grid, call);
			return cells.Count > 0 ? cells[0] : null;
		}

		/// <summary>
		/// Gets the game object of the first selected cell that has a game object assigned, or null.
		/// </summary>
		public GameObject GetFirstCellObject(IDataCall call)
		{
			List<GridCell> cells = this.GetCells(call);
			for(int i = 0; i < cells.Count; i++)
			{
				if(cells[i].GameObject != null)
				{
					return cells[i].GameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds the game objects of the selected cells to a list. Empty cells add nothing, a game object
		/// already in the list isn't added again.
		/// </summary>
		public void GetCellObjects(ref List<GameObject> list, IDataCall call)
		{
			if(list == null)
			{
				list = Maki.Pooling.GameObjectLists.Get();
			}
			List<GridCell> cells = this.GetCells(call);
			for(int i = 0; i < cells.Count; i++)
			{
				if(cells[i].GameObject != null && !list.Contains(cells[i].GameObject))
				{
					list.Add(cells[i].GameObject);
				}
			}
		}

		/// <summary>
		/// Equal if the grid key and the kind of selection match. The index values are compared by
		/// their text, since the value wrappers don't compare their settings.
		/// </summary>
		public override bool Equals(object obj)
		{
			GridIndex<T> other = obj as GridIndex<T>;
			if(other != null &&
				this.gridKey.Equals(other.gridKey) &&
				this.allCells == other.allCells)
			{
				if(this.allCells)
				{
					return true;
				}
				return this.useRange == other.useRange &&
					this.index.ToString() == other.index.ToString() &&
					(!this.useRange || (this.index2 != null && other.index2 != null &&
						this.index2.ToString() == other.index2.ToString()));
			}
			return false;
		}

		public override int GetHashCode()
		{
			return this.gridKey.ToString().GetHashCode();
		}

		public override string ToString()
		{
			return this.gridKey.ToString() + (this.allCells ? " (All)" :
				(" " + this.index.ToString() + (this.useRange && this.index2 != null ? " - " + this.index2.ToString() : "")));
		}
	}
}
