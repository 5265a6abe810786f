using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A 3-dimensional grid of cells stored by their X, Y and Z index. The grid has a root game object
	/// placed at the position of index X=0, Y=0, Z=0; the cells are positioned in the root's local space
	/// at their indexes multiplied by the cell position.
	/// </summary>
	public class GameObjectGrid
	{
		private string key = "";

		private GameObject gameObject;

		private Vector3 cellPosition = Vector3.one;

		/// <summary>
		/// The cells, indexed [x, y, z].
		/// </summary>
		private GridCell[,,] cells;

		/// <summary>
		/// Creates a grid and its root game object.
		/// </summary>
		/// <param name="key">The key the grid is stored with, used to name the root game object.</param>
		/// <param name="x">The size on the X axis, at least 1.</param>
		/// <param name="y">The size on the Y axis, at least 1.</param>
		/// <param name="z">The size on the Z axis, at least 1.</param>
		/// <param name="position">The world position of the root game object (index X=0, Y=0, Z=0).</param>
		/// <param name="rotation">The rotation (Euler angles) of the root game object.</param>
		/// <param name="cellPosition">The position of a cell in the grid's local space, multiplied by the cell's indexes.</param>
		public GameObjectGrid(string key, int x, int y, int z, Vector3 position, Vector3 rotation, Vector3 cellPosition)
		{
			this.key = key;
			this.cellPosition = cellPosition;

			this.gameObject = new GameObject("Grid: " + key);
			this.gameObject.transform.position = position;
			this.gameObject.transform.eulerAngles = rotation;

			this.cells = new GridCell[Mathf.Max(1, x), Mathf.Max(1, y), Mathf.Max(1, z)];
			this.CreateCells(null);
		}

		/// <summary>
		/// Creates a copy of a grid: same root game object, copied cells.
		/// </summary>
		private GameObjectGrid(GameObjectGrid grid)
		{
			this.key = grid.key;
			this.gameObject = grid.gameObject;
			this.cellPosition = grid.cellPosition;

			this.cells = new GridCell[grid.LengthX, grid.LengthY, grid.LengthZ];
			for(int ix = 0; ix < this.LengthX; ix++)
			{
				for(int iy = 0; iy < this.LengthY; iy++)
				{
					for(int iz = 0; iz < this.LengthZ; iz++)
					{
						this.cells[ix, iy, iz] = new GridCell(grid.cells[ix, iy, iz]);
					}
				}
			}
		}

		/// <summary>
		/// Creates the cells that don't exist yet, keeping the cells of an old cell array where the
		/// indexes are within both.
		/// </summary>
		private void CreateCells(GridCell[,,] oldCells)
		{
			for(int ix = 0; ix < this.LengthX; ix++)
			{
				for(int iy = 0; iy < this.LengthY; iy++)
				{
					for(int iz = 0; iz < this.LengthZ; iz++)
					{
						if(oldCells != null &&
							ix < oldCells.GetLength(0) &&
							iy < oldCells.GetLength(1) &&
							iz < oldCells.GetLength(2))
						{
							this.cells[ix, iy, iz] = oldCells[ix, iy, iz];
						}
						else
						{
							this.cells[ix, iy, iz] = new GridCell(ix, iy, iz,
								Vector3.Scale(this.cellPosition, new Vector3(ix, iy, iz)), Vector3.zero);
						}
					}
				}
			}
		}


		/*
		============================================================================
		Properties
		============================================================================
		*/
		/// <summary>
		/// The grid's root game object.
		/// </summary>
		public GameObject GameObject
		{
			get { return this.gameObject; }
		}

		/// <summary>
		/// The number of cells on the X axis.
		/// </summary>
		public int LengthX
		{
			get { return this.cells.GetLength(0); }
		}

		/// <summary>
		/// The number of cells on the Y axis.
		/// </summary>
		public int LengthY
		{
			get { return this.cells.GetLength(1); }
		}

		/// <summary>
		/// The number of cells on the Z axis.
		/// </summary>
		public int LengthZ
		{
			get { return this.cells.GetLength(2); }
		}


		/*
		============================================================================
		Cells
		============================================================================
		*/
		/// <summary>
		/// Gets the cell at an index, or null if the index is outside the grid.
		/// </summary>
		public GridCell Get(int x, int y, int z)
		{
			if(x >= 0 && x < this.LengthX &&
				y >= 0 && y < this.LengthY &&
				z >= 0 && z < this.LengthZ)
			{
				return this.cells[x, y, z];
			}
			return null;
		}

		/// <summary>
		/// Adds all cells to a list, ordered by X, then Y, then Z.
		/// </summary>
		public void GetAll(List<GridCell> list)
		{
			for(int ix = 0; ix < this.LengthX; ix++)
			{
				for(int iy = 0; iy < this.LengthY; iy++)
				{
					for(int iz = 0; iz < this.LengthZ; iz++)
					{
						list.Add(this.cells[ix, iy, iz]);
					}
				}
			}
		}

		/// <summary>
		/// Loops an X index into the grid: indexes below 0 restart at the highest index, indexes above
		/// the highest index restart at 0 (e.g. -1 becomes LengthX - 1).
		/// </summary>
		public void LoopX(ref int x)
		{
			x = Loop(x, this.LengthX);
		}

		/// <summary>
		/// Loops a Y index into the grid, see <see cref="LoopX"/>.
		/// </summary>
		public void LoopY(ref int y)
		{
			y = Loop(y, this.LengthY);
		}

		/// <summary>
		/// Loops a Z index into the grid, see <see cref="LoopX"/>.
		/// </summary>
		public void LoopZ(ref int z)
		{
			z = Loop(z, this.LengthZ);
		}

		private static int Loop(int index, int length)
		{
			index %= length;
			return index < 0 ? index + length : index;
		}

		/// <summary>
		/// Gets the index of the first cell (ordered by X, then Y, then Z) that has one of the game
		/// objects assigned, or X=-1, Y=-1, Z=-1 if none is found.
		/// </summary>
		public Vector3 GetObjectIndex(List<GameObject> list)
		{
			if(list != null && list.Count > 0)
			{
				for(int ix = 0; ix < this.LengthX; ix++)
				{
					for(int iy = 0; iy < this.LengthY; iy++)
					{
						for(int iz = 0; iz < this.LengthZ; iz++)
						{
							if(this.cells[ix, iy, iz].GameObject != null &&
								list.Contains(this.cells[ix, iy, iz].GameObject))
							{
								return new Vector3(ix, iy, iz);
							}
						}
					}
				}
			}
			return new Vector3(-1, -1, -1);
		}

		/// <summary>
		/// Gets a copy of the grid, e.g. to simulate cell changes without changing the grid.
		/// The copy uses the same root game object, its cells the same game objects.
		/// </summary>
		public GameObjectGrid GetCopy()
		{
			return new GameObjectGrid(this);
		}

		/// <summary>
		/// Changes the size of the grid. Cells within the new size are kept, the game objects of
		/// removed cells are destroyed or unmounted from the root game object.
		/// </summary>
		/// <param name="x">The new size on the X axis, at least 1.</param>
		/// <param name="y">The new size on the Y axis, at least 1.</param>
		/// <param name="z">The new size on the Z axis, at least 1.</param>
		/// <param name="destroyCells">Destroy the game objects of removed cells.</param>
		public void ChangeSize(int x, int y, int z, bool destroyCells)
		{
			x = Mathf.Max(1, x);
			y = Mathf.Max(1, y);
			z = Mathf.Max(1, z);

			GridCell[,,] oldCells = this.cells;
			for(int ix = 0; ix < oldCells.GetLength(0); ix++)
			{
				for(int iy = 0; iy < oldCells.GetLength(1); iy++)
				{
					for(int iz = 0; iz < oldCells.GetLength(2); iz++)
					{
						if(ix >= x || iy >= y || iz >= z)
						{
							this.RemoveObject(oldCells[ix, iy, iz], destroyCells);
						}
					}
				}
			}

			this.cells = new GridCell[x, y, z];
			this.CreateCells(oldCells);
		}

		/// <summary>
		/// Removes the grid: the game objects of the cells are destroyed or unmounted from the root
		/// game object, the root game object is destroyed.
		/// </summary>
		/// <param name="destroyCells">Destroy the game objects of the cells.</param>
		public void Destroy(bool destroyCells)
		{
			for(int ix = 0; ix < this.LengthX; ix++)
			{
				for(int iy = 0; iy < this.LengthY; iy++)
				{
					for(int iz = 0; iz < this.LengthZ; iz++)
					{
						this.RemoveObject(this.cells[ix, iy, iz], destroyCells);
					}
				}
			}

			if(this.gameObject != null)
			{
				UnityWrapper.Destroy(this.gameObject);
				this.gameObject = null;
			}
		}

		/// <summary>
		/// Removes the game object of a cell, destroying it or unmounting it from the root game object.
		/// </summary>
		public void RemoveObject(GridCell cell, bool destroy)
		{
			if(cell != null && cell.GameObject != null)
			{
				if(destroy)
				{
					UnityWrapper.Destroy(cell.GameObject);
				}
				else if(this.gameObject != null &&
					cell.GameObject.transform.parent == this.gameObject.transform)
				{
					cell.GameObject.transform.SetParent(null);
				}
				cell.GameObject = null;
			}
		}

		public override string ToString()
		{
			return this.key + " (" + this.LengthX + ", " + this.LengthY + ", " + this.LengthZ + ")";
		}
	}
}
