using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The number of game objects available in the defined game object
	/// </summary>
	[EditorSettingInfo("Game Object Count", "The number of game objects available in the defined game object.", listName = "Game Object/Game Object Count")]
	public class FloatValue_GameObjectCountType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// The object used for the count (e.g. the user or target)
		/// </summary>
		public T usedObject = new T();

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// The list comes from GetObjects and is handed to the pooling lists once it is
			// counted, so it must not be used after that point.
			List<GameObject> results = usedObject.GetObjects(call);
			// The count is read before the list goes back to the pool, because the pool may clear
			// or reuse it.
			int count = results.Count;
			// Returns the list to the game object list pool. Skipping this would leak one list per
			// evaluation.
			Maki.Pooling.GameObjectLists.Add(results);
			return count;
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			return usedObject.ToString();
		}
	}
}
