/*
 * Returns the dimensions of the grid stored under a key as a Vector3 of its X, Y and Z lengths.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
	[EditorSettingInfo("Grid Size", "The size of a grid.", listName = "Game Object/Grid Size")]
	public class Vector3Value_GridSizeType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new()
	{
		[EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
		public StringValue<T>		gridKey = new StringValue<T>();


		/// <summary>
		/// Needs a call only when the key itself needs one.
		/// </summary>
		public		override	bool	NeedsCall { get { return gridKey.NeedsCall; } }
		public		override 	Vector3 GetValue(IDataCall call)
		{	
			GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(call));

			// A key with no grid yields Vector3.zero rather than an error.
			if(grid != null)
				return new Vector3(grid.LengthX, grid.LengthY, grid.LengthZ);

			return Vector3.zero;
		}

		public override string ToString()
		{
			return "Grid Size(" + gridKey.ToString() + ")";
		}
	}
}
