using System.Collections.Generic;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// This is used for save games and auto saves.
	/// </summary>
	public class SceneData : ISaveData
	{
		// Scene position is saved if saveScenePosition == true
		protected SceneTargetInstance scenePosition;

		// Save Maki.SaveGameSettings.saveGameObjectSavers if DataObjectSavers with guid of scene exist (after load if needed)
		protected Dictionary<string, DataObject> gameObjectSaverData = new Dictionary<string, DataObject>();
		protected int gameObjectSaverRemoveAfter = -1;

		// Save Maki.SaveGameSettings.savePrefabSavers, saves guids of PrefabSaver and arrays of their DataObjects
		protected Dictionary<PrefabSaver, List<DataObject>> prefabSaverData = new Dictionary<PrefabSaver, List<DataObject>>();
		protected int prefabSaverRemoveAfter = -1;


		public SceneData()
		{
			SetAutoRemove();
		}

		/// <summary>
		/// Loads the data from the specified DataObject file.
		/// </summary>
		/// <param name="data">DataObject file.</param>
		public SceneData(DataObject data)
		{
			// SetAutoRemove is not called here, so the counters stay -1 unless the loaded data
			// sets them.
			LoadGame(data);
		}

		/// <summary>
		/// Clears the specified DataObject savers.
		/// </summary>
		/// <param name="gameObjectSavers">Clear GameObject savers if set to <c>true</c>.</param>
		/// <param name="prefabSavers">Clear Prefab savers if set to <c>true</c>.</param>
		public virtual void Clear(bool gameObjectSavers, bool prefabSavers)
		{
			if (gameObjectSavers)
			{
				gameObjectSaverData.Clear();
				gameObjectSaverRemoveAfter = -1;
			}

			if (prefabSavers)
			{
				prefabSaverData.Clear();
				prefabSaverRemoveAfter = -1;
			}
		}

		/// <summary>
		/// Sets setting as selected from Maki.SaveGameSettings
		/// </summary>
		public virtual void SetAutoRemove()
		{
			// Set remove after settings
			if (Maki.SaveGameSettings.gameObjectSaversAutoRemove)
			{
				// Worked example: an auto-remove setting of 2 stores 3, so the data is cleared on
				// the third load of another scene.
				gameObjectSaverRemoveAfter = Maki.SaveGameSettings.gameObjectSaversAutoRemoveAfter + 1; // We add 1 because in SceneLoaded we remove 1 to show as active
			}
			if (Maki.SaveGameSettings.prefabSaversAutoRemove)
			{
				prefabSaverRemoveAfter = Maki.SaveGameSettings.prefabSaversAutoRemoveAfter + 1; // We add 1 because in SceneLoaded we remove 1 to show as active
			}
		}

		/// <summary>
		/// Scene loaded, for scene of these data.
		/// </summary>
		/// <param name="isScene">Is 'this' scene (scene of this data).</param>
		/// <param name="blockAutoRemove">Block auto remove</param>
		public virtual void SceneLoaded(bool isScene, bool blockAutoRemove)
		{
			if (isScene)
			{
				// Spawning comes before SetAutoRemove, so the countdown restarts only after the
				// saved prefab data has been consumed.
				SpawnAllPrefabSavers();
				SetAutoRemove();
			}
			else if (!blockAutoRemove)
			{
				// A counter of -1 (auto remove off) or 0 (already cleared) is never decremented,
				// so only a positive counter can trigger clearing.
				if (gameObjectSaverRemoveAfter > 0)
				{
					gameObjectSaverRemoveAfter--;
					if (gameObjectSaverRemoveAfter <= 0)
					{
						gameObjectSaverData.Clear();
					}
				}
				if (prefabSaverRemoveAfter > 0)
				{
					prefabSaverRemoveAfter--;
					if (prefabSaverRemoveAfter <= 0)
					{
						prefabSaverData.Clear();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the saved scene position.
		/// </summary>
		/// <value>The scene position.</value>
		public virtual SceneTargetInstance ScenePosition
		{
			get { return scenePosition; }
			set { scenePosition = value; }
		}

		/// <summary>
		/// Sets the saved DataObject for the DataObjectSaver in the scene with the specified scene GUID.
		/// </summary>
		/// <param name="sceneGUID">Scene GUID.</param>
		/// <param name="data">DataObject.</param>
		public virtual void SetGameObjectSaverData(string sceneGUID, DataObject data)
		{
			// Setting the same GUID again replaces the earlier data.
			gameObjectSaverData[sceneGUID] = data;
		}
		/// <summary>
		/// Gets and removes the saved DataObject for the DataObjectSaver in the scene with the specified scene GUID.
		/// </summary>
		/// <returns>The GameObjectSaver data.</returns>
		/// <param name="sceneGUID">Scene GUID.</param>
		public virtual DataObject GetGameObjectSaverData(string sceneGUID)
		{
			// Each entry is handed out only once. A later save includes it again only if
			// SetGameObjectSaverData stores it again.
			if (gameObjectSaverData.ContainsKey(sceneGUID))
			{
				DataObject data = gameObjectSaverData[sceneGUID];
				gameObjectSaverData.Remove(sceneGUID);
				return data;
			}
			return null;
		}


		/// <summary>
		/// Adds the saved DataObject for the specified PrefabSaver.
		/// </summary>
		/// <param name="guid">PrefabSaver.</param>
		/// <param name="data">DataObject.</param>
		public virtual void AddPrefabSaverData(PrefabSaver guid, DataObject data)
		{
			List<DataObject> saverData = null;
			if (!prefabSaverData.TryGetValue(guid, out saverData))
			{
				saverData = new List<DataObject>();
				// The first data for a PrefabSaver creates its list. Later calls append, so one
				// saver can hold many spawned instances.
				prefabSaverData.Add(guid, saverData);
			}
			saverData.Add(data);
		}

		/// <summary>
		/// Spawns all prefab savers saved in this data.
		/// </summary>
		public virtual void SpawnAllPrefabSavers()
		{
			// Add savers
			foreach (KeyValuePair<PrefabSaver, List<DataObject>> kv in prefabSaverData)
			{
				// Without a stored asset nothing spawns and the list is kept, so its data survives
				// into the next save.
				if (kv.Key.prefab.StoredAsset != null)
				{
					for (int i = 0; i < kv.Value.Count; i++)
					{
						var go = UnityWrapper.Instantiate(kv.Key.prefab.StoredAsset);
						if (go != null)
						{
							PrefabSaverComponent saver = go.AddComponent<PrefabSaverComponent>();
							saver.PrefabSaver = kv.Key;
							kv.Key.saveSettings.LoadGame(go, kv.Value[i]);
						}
					}
					// Emptying the list keeps the objects from spawning again on the next load of
					// this scene. The key stays, so a later save writes an empty objectData array
					// for it.
					kv.Value.Clear();
				}
			}
		}

		/// <summary>
		/// Saves to DataObject.
		/// </summary>
		/// <returns>DataObject file.</returns>
		/// <param name="sceneName">Scene name.</param>
		/// <param name="isCurrentScene">Should saver see if this is current scene (when saving SceneData for saving).</param>
		public virtual DataObject SaveGame(string sceneName, bool isCurrentScene)
		{
			// The base save supplies the scene position. The scene name and saver data are added
			// on top of it.
			DataObject data = SaveGame();
			data.Set("sceneName", sceneName);

			// Save Maki.SaveGameSettings.saveGameObjectSavers if DataObjectSavers with guid of scene exist (after load if needed)
			if (gameObjectSaverData.Count > 0 && (SceneSaveOption.All == Maki.SaveGameSettings.saveGameObjectSavers || (SceneSaveOption.Current == Maki.SaveGameSettings.saveGameObjectSavers & isCurrentScene)))
			{
				var gameObjectSaverDataObjects = new DataObject[gameObjectSaverData.Count];
				int i = 0;
				foreach (var kv in gameObjectSaverData)
				{
					gameObjectSaverDataObjects[i] = new DataObject();
					gameObjectSaverDataObjects[i].Set("guid", kv.Key);
					gameObjectSaverDataObjects[i].Set("objectData", kv.Value);
					i++;
				}
				data.Set("gameObjectSaverData", gameObjectSaverDataObjects);
				// The countdown is only written together with the data it governs.
				data.Set("gameObjectSaverRemoveAfter", gameObjectSaverRemoveAfter);
			}

			// Save Maki.SaveGameSettings.savePrefabSavers, saves guids of PrefabSaver and arrays of their DataObjects
			if (prefabSaverData.Count > 0 && (SceneSaveOption.All == Maki.SaveGameSettings.savePrefabSavers || (SceneSaveOption.Current == Maki.SaveGameSettings.savePrefabSavers && isCurrentScene)))
			{
				var prefabSaverDataObjects = new DataObject[prefabSaverData.Count];
				int i = 0;
				foreach (var kv in prefabSaverData)
				{
					prefabSaverDataObjects[i] = new DataObject();
					prefabSaverDataObjects[i].Set("guid", kv.Key.GUID);
					prefabSaverDataObjects[i].Set("objectData", kv.Value.ToArray());
					i++;
				}
				data.Set("prefabSaverData", prefabSaverDataObjects);
				data.Set("prefabSaverRemoveAfter", prefabSaverRemoveAfter);
			}
			return data;
		}

		/// <summary>
		/// Saves to DataObject.
		/// </summary>
		/// <returns>DataObject file.</returns>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			// Save scene position
			if (Maki.SaveGameSettings.saveScenePosition && scenePosition != null)
			{
				// The position is written only when the setting is on and a position has been set.
				data.Set("scenePosition", scenePosition.SaveGame());
			}
			return data;
		}

		/// <summary>
		/// Loads from DataObject.
		/// </summary>
		/// <param name="data">DataObject file.</param>
		public virtual void LoadGame(DataObject data)
		{
			if (data != null)
			{
				if (Maki.SaveGameSettings.saveScenePosition)
				{
					DataObject scenePositionData = data.GetFile("scenePosition");
					if (scenePositionData != null)
					{
						scenePosition = new SceneTargetInstance();
						scenePosition.LoadGame(scenePositionData);
					}
				}

				// Load the DataObjectSaver data if Maki.SaveGameSettings.saveGameObjectSavers is used
				if (Maki.SaveGameSettings.saveGameObjectSavers != SceneSaveOption.None)
				{
					DataObject[] gameObjectSaverDataObjects = data.GetFileArray("gameObjectSaverData");
					if (gameObjectSaverDataObjects != null)
					{
						for (int i = 0; i < gameObjectSaverDataObjects.Length; i++)
						{
							string guid = "";
							gameObjectSaverDataObjects[i].Get("guid", ref guid);
							// Entries are added to the existing contents. A guid that is already
							// present makes Dictionary.Add throw.
							gameObjectSaverData.Add(guid, gameObjectSaverDataObjects[i].GetFile("objectData"));
						}
					}
					data.Get("gameObjectSaverRemoveAfter", ref gameObjectSaverRemoveAfter);
				}

				// Load the PrefabSaver data if Maki.SaveGameSettings.savePrefabSavers is used
				if (Maki.SaveGameSettings.savePrefabSavers != SceneSaveOption.None)
				{
					DataObject[] prefabSaverDataObjects = data.GetFileArray("prefabSaverData");
					if (prefabSaverDataObjects != null)
					{
						for (int i = 0; i < prefabSaverDataObjects.Length; i++)
						{
							string guid = "";
							prefabSaverDataObjects[i].Get("guid", ref guid);
							// Saved data whose PrefabSaver guid is no longer known is dropped.
							var prefabSaver = Maki.PrefabSavers.Get(guid);
							if (prefabSaver != null)
							{
								DataObject[] prefabSaverObjectData = prefabSaverDataObjects[i].GetFileArray("objectData");
								if (prefabSaverObjectData != null)
								{
									// Dictionary.Add throws if this PrefabSaver already has an
									// entry, for example when the same guid appears twice.
									prefabSaverData.Add(prefabSaver, new List<DataObject>(prefabSaverObjectData));
								}
							}
						}
					}
					data.Get("prefabSaverRemoveAfter", ref prefabSaverRemoveAfter);
				}
			}
		}
	}
}
