using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Swaps the game objects of two grid cells, which can belong to the same or different grids.
	/// </summary>
	public class GridCellSwap
	{
		private GameObjectGrid grid;
		private GridCell cell;
		private GameObjectGrid grid2;
		private GridCell cell2;

		private bool setPosition = true;
		private bool setRotation = true;
		private bool mount = true;

		/// <summary>
		/// Prevents swapping back, e.g. when the swap is called by more than one finished animation.
		/// </summary>
		private bool swapped = false;

		/// <summary>
		/// Creates a swap between two cells.
		/// </summary>
		/// <param name="grid">The grid of the 1st cell.</param>
		/// <param name="cell">The 1st cell.</param>
		/// <param name="grid2">The grid of the 2nd cell.</param>
		/// <param name="cell2">The 2nd cell.</param>
		/// <param name="setPosition">Set the game objects' positions to their new cells' positions.</param>
		/// <param name="setRotation">Set the game objects' rotations to their new cells' rotations.</param>
		/// <param name="mount">Mount the game objects to their new grid's root game object.</param>
		public GridCellSwap(GameObjectGrid grid, GridCell cell, GameObjectGrid grid2, GridCell cell2, bool setPosition, bool setRotation, bool mount)
		{
			this.grid = grid;
			this.cell = cell;
			this.grid2 = grid2;
			this.cell2 = cell2;
			this.setPosition = setPosition;
			this.setRotation = setRotation;
			this.mount = mount;
		}

		/// <summary>
		/// Swaps the game objects of the cells and places them at their new cells.
		/// </summary>
		public void Swap()
		{
			if(this.swapped || this.cell == null || this.cell2 == null)
			{
				return;
			}
			this.swapped = true;

			GameObject gameObject = this.cell.GameObject;
			GameObject gameObject2 = this.cell2.GameObject;

			this.cell.GameObject = gameObject2;
			this.cell2.GameObject = gameObject;

			this.Place(gameObject, this.grid2, this.cell2, this.cell.Hidden);
			this.Place(gameObject2, this.grid, this.cell, this.cell2.Hidden);
		}

		/// <summary>
		/// Places a game object at its new cell.
		/// </summary>
		private void Place(GameObject gameObject, GameObjectGrid targetGrid, GridCell target, bool wasHidden)
		{
			if(gameObject != null)
			{
				Transform root = targetGrid != null && targetGrid.GameObject != null ? targetGrid.GameObject.transform : null;
				if(root != null)
				{
					if(this.setPosition)
					{
						gameObject.transform.position = root.TransformPoint(target.Position);
					}
					if(this.setRotation)
					{
						gameObject.transform.eulerAngles = root.eulerAngles + target.Rotation;
					}
					if(this.mount)
					{
						gameObject.transform.SetParent(root);
					}
				}
				// Game objects of hidden cells are disabled.
				if(wasHidden || target.Hidden)
				{
					gameObject.SetActive(!target.Hidden);
				}
			}
		}
	}
}
