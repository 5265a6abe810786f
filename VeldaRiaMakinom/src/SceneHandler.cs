/*
 * Holds save state for scenes, terrain edits, navigation markers and one stored scene target, and
 * writes it all into a DataObject and reads it back. Per-scene SceneData entries are keyed by
 * scene name and made on demand by GetSceneData when a setter asks for one; the getters pass add
 * as false, so they never make entries. Each marker edit sets a recalculation flag and raises
 * NavigationMarkerChanged, and GetNavigationMarkers hands that flag to every marker and extension
 * call before clearing it. SaveGame copies the registered saver components into the active scene's
 * entry before writing scenes, and both load methods call Clear first, so loading replaces state
 * instead of merging it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
    public class SceneHandler : ISaveData
	{
		/// <summary>
		/// Null until StoreCurrentScene, the StoredScene setter or a load sets it; SaveGame writes
		/// the "storedScene" key only when it is non-null.
		/// </summary>
		private SceneTargetInstance storedScene = null;
        
        /// <summary>
        /// Backing delegate for NavigationMarkerChanged; it is null while nobody subscribes, which
        /// FireNavigationMarkersChanged checks before invoking.
        /// </summary>
        private Notify navigationMarkerHandler;
        public event Notify NavigationMarkerChanged {
            add { navigationMarkerHandler += value; }
            remove { navigationMarkerHandler -= value; }
        }

		/// <summary>
		/// When true, SceneLoaded tells every SceneData to block auto removal, whatever the
		/// per-scene setting says; Clear does not reset it.
		/// </summary>
		protected bool blockSceneAutoRemove = false;
		protected Dictionary<string, SceneData> scenes = new Dictionary<string, SceneData>();
        /// <summary>
        /// Keyed by terrain id and filled only through GetTerrainChanges or a load.
        /// </summary>
        private Dictionary<string, TerrainDataChanges> terrainChanges = new Dictionary<string, TerrainDataChanges>();
		private Dictionary<string, NavigationMarker> navigationMarkers = new Dictionary<string, NavigationMarker>();
        /// <summary>
        /// Starts true so the first GetNavigationMarkers call makes every marker recalculate its
        /// path.
        /// </summary>
        private bool recalculateNavigationMarkerPaths = true;

        public SceneHandler()
		{
		}

        /// <summary>
        /// Goes through MarkNavigationMarkerRecalculation so listeners get an event for the emptied
        /// marker set and the next query recalculates.
        /// </summary>
        public virtual void Clear()
		{
			scenes.Clear();
            terrainChanges.Clear();
            navigationMarkers.Clear();
			storedScene = null;
            MarkNavigationMarkerRecalculation();
		}

        /// <summary>
        /// An empty name targets every stored scene and an unknown non-empty name does nothing.
        /// With both flags true the entries are dropped; otherwise SceneData.Clear gets the flags,
        /// so ClearScene("", true, false) keeps every entry but clears its game object saver part.
        /// </summary>
        public virtual void ClearScene(string sceneName, bool gameObjectSavers, bool prefabSavers)
		{
            if (sceneName == "")
			{
                if (gameObjectSavers && prefabSavers)
                {
                    scenes.Clear();
                }
                else
                {
                    foreach (KeyValuePair<string, SceneData> entry in scenes)
                    {
                        entry.Value.Clear(gameObjectSavers, prefabSavers);
                    }
                }
			}
            else if (scenes.ContainsKey(sceneName))
            {
                if (gameObjectSavers && prefabSavers)
                {
                    scenes.Remove(sceneName);
                }
                else
                {
                    scenes[sceneName].Clear(gameObjectSavers, prefabSavers);
                }
            }
		}

		public virtual bool BlockSceneAutoRemove
		{
			get { return blockSceneAutoRemove; }
			set { blockSceneAutoRemove = value; }
		}

        /// <summary>
        /// Returns null for an empty name even when add is true, and null for an unknown name when
        /// add is false; callers check for null instead of catching.
        /// </summary>
        protected virtual SceneData GetSceneData(string sceneName, bool add)
        {
			SceneData data = null;
            if (sceneName != "" && !scenes.TryGetValue(sceneName, out data) && add)
            {
				data = new SceneData();
                scenes.Add(sceneName, data);
            }
			return data;
        }

        /// <summary>
        /// Each stored scene hears about the load; the first argument is true only for the entry
        /// whose key equals the loaded name, and auto removal is blocked if either the handler flag
        /// or the per-scene save setting says so.
        /// </summary>
        public virtual void SceneLoaded(string sceneName)
        {
			foreach (KeyValuePair<string, SceneData> entry in scenes)
			{
				entry.Value.SceneLoaded(
                    entry.Key == sceneName, 
                    blockSceneAutoRemove || Maki.SaveGameSettings.BlockAutoRemoveSceneData(entry.Key));
			}
        }

        /// <summary>
        /// The scene index is given as -1. Position, rotation and scale are filled only when a
        /// player object exists; without one the target keeps its default position type.
        /// </summary>
        public virtual void StoreCurrentScene(SceneLoadType loadType)
        {
            storedScene = new SceneTargetInstance(SceneManager.GetActiveScene().name, -1);
            storedScene.loadType = loadType;
            // Store player position/rotation/scale
            GameObject player = Maki.Game.Player.GameObject;
            if (player != null)
            {
                storedScene.positionType = SceneTargetType.Position;
                storedScene.position = player.transform.position;
                storedScene.rotation = player.transform.eulerAngles;
                storedScene.scale = player.transform.localScale;
            }
        }

		public virtual SceneTargetInstance StoredScene
		{
			get { return storedScene; }
			set { storedScene = value; }
		}

		/// <summary>
		/// An empty scene name is silently ignored, because GetSceneData returns null for it.
		/// </summary>
		public void SetScenePosition(string sceneName, SceneTargetInstance position)
		{
            SceneData data = GetSceneData(sceneName, true);
			if (data != null)
			{
				data.ScenePosition = position;
			}
		}

		public SceneTargetInstance GetScenePosition(string sceneName)
        {
            SceneData data = GetSceneData(sceneName, false);
            if (data != null)
            {
                return data.ScenePosition;
            }
            return null;
        }

		/// <summary>
		/// Creates the scene entry on first use, so saving data for a scene that was never visited
		/// still works.
		/// </summary>
		public virtual void SetGameObjectSaverData(string sceneName, string sceneGUID, DataObject data)
		{
			SceneData sdata = GetSceneData(sceneName, true);
			if (sdata != null)
			{
				sdata.SetGameObjectSaverData(sceneGUID, data);
			}
		}

		public virtual DataObject GetGameObjectSaverData(string sceneName, string sceneGUID)
		{
            SceneData sdata = GetSceneData(sceneName, false);
			if (sdata != null)
			{
                return sdata.GetGameObjectSaverData(sceneGUID);
			}
			return null;
		}

        public virtual void AddPrefabSaverData(string sceneName, PrefabSaver prefabSaver, DataObject data)
        {
            SceneData sdata = GetSceneData(sceneName, true);
            if (sdata != null)
            {
                sdata.AddPrefabSaverData(prefabSaver, data);
            }
        }

        /// <summary>
        /// Returns null when terrain changes are set to Ignore, so callers must handle null.
        /// Otherwise the record is made and cached on first request, though SaveGame writes it only
        /// when the option is Save.
        /// </summary>
        public TerrainDataChanges GetTerrainChanges(String id)
        {
            if (Maki.SaveGameSettings.terrainChangesOption != SaveOption.Ignore)
            {
				TerrainDataChanges changes;
				if (!terrainChanges.TryGetValue(id, out changes))
				{
					changes = new TerrainDataChanges();
                    terrainChanges.Add(id, changes);
				}
				return changes;
            }
            return null;
        }

        public void FireNavigationMarkersChanged()
        {
            if (navigationMarkerHandler != null)
            {
                navigationMarkerHandler();
            }
        }

        public void ClearNavigationMarkers()
        {
			navigationMarkers.Clear();
            MarkNavigationMarkerRecalculation();
        }

        /// <summary>
        /// The indexer overwrites any marker already stored under the same name.
        /// </summary>
        public void SetNavigationMarker(string name, NavigationMarker marker)
        {
			navigationMarkers[name] = marker;
            MarkNavigationMarkerRecalculation();
		}

        /// <summary>
        /// The flag and event fire even when the name was not present.
        /// </summary>
        public void RemoveNavigationMarker(string name)
        {
            if (navigationMarkers.ContainsKey(name))
            {
                navigationMarkers.Remove(name);
            }
            MarkNavigationMarkerRecalculation();
        }

        public void MarkNavigationMarkerRecalculation()
        {
            recalculateNavigationMarkerPaths = true;
            FireNavigationMarkersChanged();
        }

        public bool RecalculateNavigationMarkerPaths
        {
            get { return recalculateNavigationMarkerPaths; }
        }

		/// <summary>
		/// Every marker is checked with the current flag, even those of another type, so each one
		/// sees the recalculation request before the flag is cleared. Only markers of the requested
		/// type whose Found is true are returned. The player position falls back to Vector3.zero
		/// when there is no player.
		/// </summary>
		public List<NavigationMarker> GetNavigationMarkers(string markerType)
		{
            string activeSceneName = SceneManager.GetActiveScene().name;

            List<NavigationMarker> result = new List<NavigationMarker>();
            Vector3 position = Maki.Game.Player.GameObject != null ? Maki.Game.Player.GameObject.transform.position : Vector3.zero;            
            DataCall dataCall = new DataCall();
			foreach (KeyValuePair<string, NavigationMarker> entry in navigationMarkers)
			{
				entry.Value.Check(dataCall, position, activeSceneName, recalculateNavigationMarkerPaths);
                if (entry.Value.markerType == markerType && entry.Value.Found)
				{
					result.Add(entry.Value);
				}
			}

			// Each registered extension call gets the same result list and may add its own markers
			// to it; null slots are skipped.
			for (int i = 0; i < MakiExtensionCalls.GameHandler_GetNavigationMarkers.Count; i++)
			{
                if (MakiExtensionCalls.GameHandler_GetNavigationMarkers[i] != null)
                {
                    MakiExtensionCalls.GameHandler_GetNavigationMarkers[i](
                        dataCall, position, markerType, activeSceneName, result, recalculateNavigationMarkerPaths);
                }
            }

            // Cleared only after markers and extensions have all seen true, so a later call with
            // no edits in between passes false.
            recalculateNavigationMarkerPaths = false;

            return result;
		}

        /// <summary>
        /// Writes "storedScene", "terrainChanges" (only when the option is Save),
        /// "navigationMarkers" and "scenes"; LoadGame reads the same keys.
        /// </summary>
        public virtual DataObject SaveGame()
        {
			DataObject data = new DataObject();
			if (storedScene != null)
			{
				data.Set("storedScene", storedScene.SaveGame());
			}
            if (SaveOption.Save == Maki.SaveGameSettings.terrainChangesOption)
            {
                DataObject tdata = new DataObject();
                foreach (KeyValuePair<string, TerrainDataChanges> entry in terrainChanges)
                {
                    tdata.Set(entry.Key, entry.Value.SaveGame());
                }
                data.Set("terrainChanges", tdata);
            }
			// Markers whose CanSave is false are left out, so the written array can be empty even
			// when markers exist.
			if (navigationMarkers.Count > 0)
			{
				List<DataObject> ndata = new List<DataObject>();
				foreach (KeyValuePair<string, NavigationMarker> entry in navigationMarkers)
				{
                    if (entry.Value.CanSave)
                    {
                        DataObject s = new DataObject();
                        s.Set("name", entry.Key);
                        s.Set("marker", entry.Value.SaveGame());
                        ndata.Add(s);
                    }
				}
				data.Set("navigationMarkers", ndata.ToArray());
            }
            // The active scene's entry is refreshed from the live registered components before
            // scenes are written, so the save holds their current state and not the state from the
            // last scene load.
            string sceneName = SceneManager.GetActiveScene().name;
			if (SceneSaveOption.None != Maki.SaveGameSettings.saveGameObjectSavers)
			{
				SceneData sceneData = GetSceneData(sceneName, true);
				if (sceneData != null)
				{
                    for (int i = 0; i < GameObjectSaverComponent.Registered.Count; i++)
                    {
                        sceneData.SetGameObjectSaverData(
                            GameObjectSaverComponent.Registered[i].SceneGUID, 
                            GameObjectSaverComponent.Registered[i].SaveGame());
                    }
				}
			}
            if (SceneSaveOption.None != Maki.SaveGameSettings.savePrefabSavers)
            {
                SceneData sceneData = GetSceneData(sceneName, true);
                if (sceneData != null)
                {
                    for (int i = 0; i < PrefabSaverComponent.Registered.Count; i++)
                    {
                        sceneData.AddPrefabSaverData(
                            PrefabSaverComponent.Registered[i].PrefabSaver,
                            PrefabSaverComponent.Registered[i].SaveGame());
                    }
                }
            }
			// The array is sized to the scene count and filled in enumeration order; the second
			// argument is true only for the active scene's entry.
			if (scenes.Count > 0 && (SceneSaveOption.None != Maki.SaveGameSettings.saveGameObjectSavers ||
				SceneSaveOption.None != Maki.SaveGameSettings.savePrefabSavers))
			{
				DataObject[] sdataList = new DataObject[scenes.Count];
				int sdataCount = 0;
				foreach (KeyValuePair<string, SceneData> entry in scenes)
				{
                    sdataList[sdataCount] = entry.Value.SaveGame(entry.Key, entry.Key == sceneName);
					++sdataCount;
				}
				data.Set("scenes", sdataList);
			}
			return data;
        }

        /// <summary>
        /// Keys missing from data leave the values Clear just reset. Terrain changes and scenes are
        /// read only when the current settings would have saved them, while markers are read
        /// whatever the settings are.
        /// </summary>
        public virtual void LoadGame(DataObject data)
        {
			Clear();

			if (data != null)
			{
				DataObject storedSceneData = data.GetFile("storedScene");
				if (storedSceneData != null)
				{
					storedScene = new SceneTargetInstance();
					storedScene.LoadGame(storedSceneData);
				}
                if (SaveOption.Save == Maki.SaveGameSettings.terrainChangesOption)
                {
                    DataObject tdata = data.GetFile("terrainChanges");
                    if (tdata != null)
                    {
                        // Returns the sub-objects keyed by terrain id, matching the per-id layout
                        // SaveGame writes under "terrainChanges".
                        Dictionary<string, DataObject> dict = tdata.GetData<DataObject>(typeof(DataObject));
                        if (dict != null && dict.Count > 0)
                        {
							foreach (KeyValuePair<string, DataObject> entry in dict)
							{
                                TerrainDataChanges changes = new TerrainDataChanges();
                                changes.LoadGame(entry.Value);
                                terrainChanges.Add(entry.Key, changes);
							}
                        }
                    }
                }
                DataObject[] navigationMarkersData = data.GetFileArray("navigationMarkers");
				if (navigationMarkersData != null)
				{
					for (int i = 0; i < navigationMarkersData.Length; ++i)
					{
						string name = "";
						navigationMarkersData[i].Get("name", ref name);
						// Dictionary.Add throws on a repeated name, so the array must hold each
						// marker name once.
						navigationMarkers.Add(
							name, new NavigationMarker(navigationMarkersData[i].GetFile("marker")));
					}
				}
				if (SceneSaveOption.None != Maki.SaveGameSettings.saveGameObjectSavers ||
					SceneSaveOption.None != Maki.SaveGameSettings.savePrefabSavers)
				{
					DataObject[] sceneDataList = data.GetFileArray("scenes");
					if (sceneDataList != null)
					{
						for (int j = 0; j < sceneDataList.Length; ++j)
						{
							string sceneName = "";
							sceneDataList[j].Get("sceneName", ref sceneName);
							// Dictionary.Add throws on a repeated scene name, so each name may
							// appear only once in "scenes".
							scenes.Add(sceneName, new SceneData(sceneDataList[j]));
						}
					}
				}
            }
        }

        /// <summary>
        /// Reads a layout where scene positions sit in their own "scenePositions" array instead of
        /// inside per-scene data; each position is routed by its own sceneName through
        /// SetScenePosition, which makes entries as needed.
        /// </summary>
        public virtual void UpgradeOldData(DataObject data)
        {
            Clear();

            if (data != null)
            {
                DataObject storedSceneData = data.GetFile("storedScene");
                if (storedSceneData != null)
                {
                    storedScene = new SceneTargetInstance();
                    storedScene.LoadGame(storedSceneData);
                }
                if (Maki.SaveGameSettings.saveScenePosition)
                {
                    DataObject[] scenePositions = data.GetFileArray("scenePositions");
                    if (scenePositions != null)
                    {
                        for (int i = 0; i < scenePositions.Length; ++i)
                        {
                            SceneTargetInstance position = new SceneTargetInstance();
                            position.LoadGame(scenePositions[i]);
                            // Positions whose sceneName is empty are dropped here, because
                            // GetSceneData returns null for an empty name.
                            SetScenePosition(position.sceneName, position);
                        }
                    }
                }
                DataObject[] navigationMarkersData = data.GetFileArray("navigationMarkers");
                if (navigationMarkersData != null)
                {
                    for (int i = 0; i < navigationMarkersData.Length; ++i)
                    {
                        string name = "";
                        navigationMarkersData[i].Get("name", ref name);
                        navigationMarkers.Add(
                            name, new NavigationMarker(navigationMarkersData[i].GetFile("marker")));
                    }
                }
                if (SaveOption.Save == Maki.SaveGameSettings.terrainChangesOption)
                {
                    DataObject tdata = data.GetFile("terrainChanges");
                    if (tdata != null)
                    {
                        Dictionary<string, DataObject> dict = tdata.GetData<DataObject>(typeof(DataObject));
                        if (dict != null && dict.Count > 0)
                        {
                            foreach (KeyValuePair<string, DataObject> entry in dict)
                            {
                                TerrainDataChanges changes = new TerrainDataChanges();
                                changes.LoadGame(entry.Value);
                                terrainChanges.Add(entry.Key, changes);
                            }
                        }
                    }
                }
            }
		}
	}
}
