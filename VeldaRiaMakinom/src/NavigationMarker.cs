/*
 * Represents a navigation marker of a given type that Check resolves to one or more world
 * positions or game objects for the current scene, caching the result until a recalculation is
 * asked for. Readers then use Found, Count, IsGameObject, GetGameObject and the indexer, where
 * game objects win over stored positions. A marker built around a single game object skips
 * searching and reports that it cannot be saved.
 */
using System.Collections.Generic;
using static VeldaRia.Makinom.Maki;
using UnityEngine;

namespace VeldaRia.Makinom
{
	public class NavigationMarker : BaseData, ISaveData
	{
		[EditorHelp("Marker Type", "Define the type of the marker.\nNavigation HUDs use marker types to distinguish between different markers and display them with different labels.")]
		[EditorWidth(true)]
		public string markerType = "";
		[EditorHelp("Scene Name", "The name of the scene this marker will be in.")]
		[EditorWidth(true)]
		public string sceneName = "";
		[EditorHelp("Find Object", "Use the position of game objects in the scene.\nIf disabled, a fixed position is used.")]
		public bool isFindObject = false;
		[EditorHelp("Position", "The position of the marker in the scene.")]
		[EditorElseCondition, EditorEndCondition]
		public Vector3 position = Vector3.zero;
		[EditorCondition("isFindObject", true)]
		[EditorAutoInit]
		public FindObjectSetting findObject;

		/// <summary>
		/// Taken from and given back to Maki.Pooling.GameObjectLists; null whenever no object
		/// search result is held.
		/// </summary>
		private List<GameObject> foundObjects;
		private bool calculated = false;
		private bool canSave = true;
		/// <summary>
		/// Set only by the game object constructor, so Check never replaces that fixed object.
		/// </summary>
		private bool noCalculation = false;
		private List<Vector3> foundPositions = new List<Vector3>();

		public NavigationMarker() { }
		public NavigationMarker(DataObject data)
		{
			LoadGame(data);
		}
		/// <summary>
		/// Wraps one existing object in a pooled list; such markers are not meant to be saved, as
		/// CanSave returns false.
		/// </summary>
		public NavigationMarker(string markerType, GameObject gameObject)
		{
			this.markerType = markerType;
			foundObjects = Maki.Pooling.GameObjectLists.Get();
			foundObjects.Add(gameObject);
			noCalculation = true;
			canSave = false;
		}

		public bool CanSave => canSave;

		/// <summary>
		/// Re-resolves only on the first call or when recalculate is true; the previous pooled list
		/// goes back to the pool and old positions are cleared before the new lookup. For a marker
		/// in another scene the lookup is handed to SceneConnections.Find along with this marker.
		/// </summary>
		public virtual void Check(DataCall call, Vector3 checkPosition, string currentSceneName, bool recalculate)
		{
			if (!noCalculation && (!calculated || recalculate))
			{
				if (foundObjects != null)
				{
					Maki.Pooling.GameObjectLists.Add(foundObjects);
					foundObjects = null;
				}
				foundPositions.Clear();
				if (sceneName == currentSceneName)
				{
					if (isFindObject)
					{
						foundObjects = findObject.Find(checkPosition, call);
					}
					else foundPositions.Add(position);
				}
				else SceneConnections.Find(currentSceneName, sceneName, this);
				calculated = true;
			}
		}

		public virtual void AddPosition(Vector3 pos)
		{
			foundPositions.Add(pos);
		}

		public virtual bool IsGameObject => foundObjects != null && foundObjects.Count > 0;
		public virtual bool Found => foundPositions.Count > 0 || foundObjects != null && foundObjects.Count > 0;
		/// <summary>
		/// Uses the object list's count whenever that list exists, even if empty, and ignores
		/// positions then.
		/// </summary>
		public virtual int Count => foundObjects != null ? foundObjects.Count : foundPositions.Count;

		public virtual GameObject GetGameObject(int index)
		{
			if (foundObjects != null && index >= 0 && index < foundObjects.Count)
				return foundObjects[index];
			else return null;
		}

		public virtual Vector3 this[int index]
		{
			// An object list entry that is null or out of range falls through to foundPositions at
			// the same index; a negative or unmatched index gives Vector3.zero.
			get
			{
				if (index >= 0)
				{
					if (foundObjects != null)
					{
						if (index < foundObjects.Count && foundObjects[index] != null)
						{
							return foundObjects[index].transform.position;
						}
					}
					if (index < foundPositions.Count)
					{
						return foundPositions[index];
					}
				}
				return Vector3.zero;
			}
		}

		public virtual DataObject SaveGame()
		{
			return GetData();
		}

		public virtual void LoadGame(DataObject data)
		{
			SetData(data);
		}
	}
}
