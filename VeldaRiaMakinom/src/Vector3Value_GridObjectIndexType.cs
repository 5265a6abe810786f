/*
 * Looks up a grid by key and returns the index of the cell that holds the selected objects, or
 * Vector3.zero when no grid is stored under that key.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
	[EditorSettingInfo("Grid Object Index", "The index of a grid cell assigned with a defined game object (if not found X=-1, Y=-1, Z=-1).", listName = "Game Object/Grid Object Index")]
	public class Vector3Value_GridObjectIndexType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new()
	{
		[EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
		public StringValue<T>		gridKey = new StringValue<T>();
		public 	T					usedObject = new T();
		

		public		override 	Vector3 		GetValue(IDataCall call)
		{	
			GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(call));

			if(grid != null)
			{
				// The found list is added to Maki.Pooling.GameObjectLists once the index has been
				// read, so it must not be used after that point.
				var found = usedObject.GetObjects(call);
				Vector3 val = grid.GetObjectIndex(found);
				Maki.Pooling.GameObjectLists.Add(found);
				return val;
			}

			return Vector3.zero;
		}

		public override string ToString()
		{
			return "Grid Object Index(" + gridKey.ToString() + ", " + usedObject.ToString() + ")";
		}
	}
}
