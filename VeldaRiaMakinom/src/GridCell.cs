using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A cell of a game object grid: its index in the grid, its position and rotation relative to the
	/// grid's root object and the game object assigned to it.
	/// </summary>
	public class GridCell
	{
		private int x = 0;
		private int y = 0;
		private int z = 0;

		private Vector3 position = Vector3.zero;
		private Vector3 rotation = Vector3.zero;

		private GameObject gameObject;
		private bool blocked = false;
		private bool hidden = false;

		public GridCell(int x, int y, int z, Vector3 position, Vector3 rotation)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.position = position;
			this.rotation = rotation;
		}

		/// <summary>
		/// Creates a copy of a cell, sharing the assigned game object.
		/// </summary>
		public GridCell(GridCell cell)
		{
			this.x = cell.x;
			this.y = cell.y;
			this.z = cell.z;
			this.position = cell.position;
			this.rotation = cell.rotation;
			this.gameObject = cell.gameObject;
			this.blocked = cell.blocked;
			this.hidden = cell.hidden;
		}

		/// <summary>
		/// The X index in the grid.
		/// </summary>
		public int X
		{
			get { return this.x; }
		}

		/// <summary>
		/// The Y index in the grid.
		/// </summary>
		public int Y
		{
			get { return this.y; }
		}

		/// <summary>
		/// The Z index in the grid.
		/// </summary>
		public int Z
		{
			get { return this.z; }
		}

		/// <summary>
		/// The position in the local space of the grid's root object.
		/// </summary>
		public Vector3 Position
		{
			get { return this.position; }
		}

		/// <summary>
		/// The rotation (Euler angles), added to the rotation of the grid's root object.
		/// </summary>
		public Vector3 Rotation
		{
			get { return this.rotation; }
		}

		/// <summary>
		/// The game object assigned to the cell, null for an empty cell.
		/// Only the assignment changes, the game object itself is not moved or changed.
		/// </summary>
		public GameObject GameObject
		{
			get { return this.gameObject; }
			set { this.gameObject = value; }
		}

		/// <summary>
		/// Blocked cells can't be changed, e.g. moved or set to a different game object.
		/// </summary>
		public bool Blocked
		{
			get { return this.blocked; }
			set { this.blocked = value; }
		}

		/// <summary>
		/// The game object of a hidden cell is disabled; unhiding enables it again.
		/// </summary>
		public bool Hidden
		{
			get { return this.hidden; }
			set
			{
				this.hidden = value;
				if(this.gameObject != null)
				{
					this.gameObject.SetActive(!this.hidden);
				}
			}
		}

		/// <summary>
		/// Checks if the cell matches a cell mode:
		/// All matches every cell, Empty cells without and Assigned cells with a game object.
		/// </summary>
		public bool IsMode(GridCellMode mode)
		{
			if(GridCellMode.Empty == mode)
			{
				return this.gameObject == null;
			}
			else if(GridCellMode.Assigned == mode)
			{
				return this.gameObject != null;
			}
			return true;
		}

		public override string ToString()
		{
			return "(" + this.x + ", " + this.y + ", " + this.z + ")";
		}
	}
}
