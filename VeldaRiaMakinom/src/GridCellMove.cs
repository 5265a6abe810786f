using System.Collections;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Moves the game object of a grid cell to another cell of the same grid.
	/// </summary>
	public class GridCellMove
	{
		private GameObjectGrid grid;
		private GridCell source;
		private GridCell target;

		private bool setPosition = true;
		private bool setRotation = true;
		private bool mount = true;
		private bool destroy = true;

		/// <summary>
		/// Prevents moving twice, e.g. when a delayed move is started and the move is also called.
		/// </summary>
		private bool moved = false;

		/// <summary>
		/// Creates a move from a source cell to a target cell.
		/// </summary>
		/// <param name="grid">The grid of the cells.</param>
		/// <param name="source">The cell the game object is moved from.</param>
		/// <param name="target">The cell the game object is moved to.</param>
		/// <param name="setPosition">Set the game object's position to the target cell's position.</param>
		/// <param name="setRotation">Set the game object's rotation to the target cell's rotation.</param>
		/// <param name="mount">Mount the game object to the grid's root game object.</param>
		/// <param name="destroy">Destroy the target cell's current game object, otherwise it's unmounted from the grid's root game object.</param>
		public GridCellMove(GameObjectGrid grid, GridCell source, GridCell target, bool setPosition, bool setRotation, bool mount, bool destroy)
		{
			this.grid = grid;
			this.source = source;
			this.target = target;
			this.setPosition = setPosition;
			this.setRotation = setRotation;
			this.mount = mount;
			this.destroy = destroy;
		}

		/// <summary>
		/// Moves the game object now: the target cell's current game object is removed, the source
		/// cell's game object is assigned to the target cell and the source cell becomes empty.
		/// </summary>
		public void Move()
		{
			if(this.moved || this.source == null || this.target == null)
			{
				return;
			}
			this.moved = true;

			GameObject gameObject = this.source.GameObject;
			if(this.target.GameObject != gameObject)
			{
				this.grid.RemoveObject(this.target, this.destroy);
			}

			this.source.GameObject = null;
			this.target.GameObject = gameObject;

			if(gameObject != null)
			{
				Transform root = this.grid.GameObject != null ? this.grid.GameObject.transform : null;
				if(root != null)
				{
					if(this.setPosition)
					{
						gameObject.transform.position = root.TransformPoint(this.target.Position);
					}
					if(this.setRotation)
					{
						gameObject.transform.eulerAngles = root.eulerAngles + this.target.Rotation;
					}
					if(this.mount)
					{
						gameObject.transform.SetParent(root);
					}
				}
				// Game objects of hidden cells are disabled.
				if(this.source.Hidden || this.target.Hidden)
				{
					gameObject.SetActive(!this.target.Hidden);
				}
			}
		}

		/// <summary>
		/// Moves the game object after a time, e.g. after the game object was animated to the target
		/// cell. Without a running Makinom handler to wait with, the move happens at once.
		/// </summary>
		/// <param name="time">The time in seconds.</param>
		public void Set(float time)
		{
			if(time <= 0 || Maki.StartCoroutine(this.MoveAfter(time)) == null)
			{
				this.Move();
			}
		}

		private IEnumerator MoveAfter(float time)
		{
			yield return new WaitForSeconds(time);
			this.Move();
		}
	}
}
