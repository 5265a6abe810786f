/*
 * Tracks the player's GameObject and any extra objects that count as players, and spawns, swaps,
 * destroys, saves and loads that object. Each spawn first gives the registered extension callbacks
 * a chance to handle it. If none does, the handler asks the game controls' player settings for a
 * prefab and a prefab index, which GetPrefab updates by reference. It replaces the current
 * instance only when there is none or that index has changed, then adds player components and
 * object variables. When conditional prefabs are configured, variable change events trigger
 * CheckSpawnedPrefab, which respawns in place if a different prefab now applies.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Player data handler object
    /// </summary>
    public class PlayerHandler : ISaveData
    {
        /// <summary>
        /// The instance of the prefab of the player
        /// </summary>
        protected GameObject prefabInstance;

        /// <summary>
        /// Event to call when a player object has been changed
        /// </summary>
        protected Notify changedHandler;
        /// <summary>
        /// Event that is called when a player object has been changed
        /// </summary>
        public event Notify Changed { add { changedHandler += value; } remove { changedHandler -= value; } }

        /// <summary>
        /// The current selected prefab index
        /// </summary>
        protected int prefabIndex = -1;

        // The list of other players
        protected List<GameObject> otherPlayers = new List<GameObject>();

        /// <summary>
        /// Clear the player
        /// </summary>
        public virtual void Clear()
        {
            // Only interaction controllers are cleared here; the prefab instance, prefabIndex and
            // the other players list are left untouched.
            Maki.Game.Interactions.ClearInteractionControllers(true);
        }

        /// <summary>
        /// Call the Changed event
        /// </summary>
        public virtual void FireChanged()
        {
            // The delegate is null while nobody is subscribed, and invoking it then would throw a
            // NullReferenceException.
            if (changedHandler != null)
            {
                changedHandler();
            }
        }

        /// <summary>
        /// Find and add player interaction controllers
        /// </summary>
        public virtual void FindInteractionControllers()
        {
            // Controllers on the current instance are added first, then each registered extension
            // callback runs in list order.
            Maki.Game.Interactions.AddInteractionControllersFrom(prefabInstance);

            for(int i = 0; i < MakiExtensionCalls.Player_FindInteractionControllers.Count; i++)
            {
                MakiExtensionCalls.Player_FindInteractionControllers[i]();
            }
        }

        /// <summary>
        /// The instance of the player's game object
        /// </summary>
        public virtual GameObject GameObject { get { return prefabInstance; } }

        /// <summary>
        /// The instance of the player object for formula calc
        /// </summary>
        public virtual object FormulaObject
        {
            get
            {
                // The first extension callback that returns a non-null object wins. For example,
                // callbacks returning null and then an object yield that object. If all return
                // null, the prefab instance is used, which may itself be null.
                for (int i = 0; i < MakiExtensionCalls.Player_FormulaObject.Count; i++)
                {
                    object result = MakiExtensionCalls.Player_FormulaObject[i]();
                    if (result != null)
                    {
                        return result;
                    }
                }
                return prefabInstance;
            }
        }

        /// <summary>
        /// Is the input GameObject the player?
        /// </summary>
        public virtual bool IsPlayer(GameObject gameObject)
        {
            return prefabInstance == gameObject || otherPlayers.Contains(gameObject);
        }

        /// <summary>
        /// Add another GameObject that is considered to be a player
        /// </summary>
        public virtual void AddOtherPlayer(GameObject gameObject)
        {
            // The Contains guard keeps the list free of duplicates, so the marker component is
            // only added on the first call for an object.
            if (!otherPlayers.Contains(gameObject))
            {
                otherPlayers.Add(gameObject);

                if (gameObject.GetComponent<OtherPlayerMarkerComponent>() == null)
                {
                    gameObject.AddComponent<OtherPlayerMarkerComponent>();
                }
            }
        }

        /// <summary>
        /// Remove another GameObject that is no longer considered be a player
        /// </summary>
        public virtual void RemoveOtherPlayer(GameObject gameObject)
        {
            // Only the list entry is removed; the OtherPlayerMarkerComponent added in
            // AddOtherPlayer stays on the object.
            if (otherPlayers.Contains(gameObject))
            {
                otherPlayers.Remove(gameObject);
            }
        }

        /// <summary>
        /// Set the existing GameObject of the player
        /// </summary>
        public virtual void SetPlayer(GameObject newPlayer, bool destroyOld, bool usePosition, bool useRotation, bool useScale)
        {
            // Passing the current instance again does nothing at all, and Changed is not raised.
            if (prefabInstance != newPlayer)
            {
                // With a null newPlayer, the transform copy and component changes are skipped, and
                // the old instance is simply forgotten below.
                if (newPlayer != null)
                {
                    if (prefabInstance != null)
                    {
                        // Both values are set in one call when both are wanted. Otherwise each is
                        // copied on its own, with rotation copied as world Euler angles.
                        if (usePosition && useRotation)
                        {
                            newPlayer.transform.SetPositionAndRotation(prefabInstance.transform.position, prefabInstance.transform.rotation);
                        }
                        else
                        {
                            if (usePosition)
                            {
                                newPlayer.transform.position = prefabInstance.transform.position;
                            }

                            if (useRotation)
                            {
                                newPlayer.transform.eulerAngles = prefabInstance.transform.eulerAngles;
                            }
                        }

                        if (useScale)
                        {
                            newPlayer.transform.localScale = prefabInstance.transform.localScale;
                        }

                        // Destroy acts on the prefabInstance field, so it must run before the
                        // field is overwritten below. It also raises Changed, which means Changed
                        // fires twice on this path.
                        if (destroyOld)
                        {
                            Destroy();
                        }
                        else
                        {
                            // Without destroying, the old object stays in the scene but is
                            // stripped of its player components.
                            Maki.GameControls.RemovePlayerComponents(prefabInstance);
                        }
                    }

                    Maki.GameControls.AddPlayerComponents(newPlayer, true);
                }

                prefabInstance = newPlayer;

                // Interaction controllers are reset after the swap so that none from the previous
                // player remain.
                Maki.Game.Interactions.ClearInteractionControllers(false);

                FireChanged();
            }
        }

        /// <summary>
        /// Spawn a new instance of the prefab based on a spawn point id
        /// </summary>
        public virtual void Spawn(int spawnID, Vector3 offset)
        {
            // The first extension callback that returns true has handled the spawn; the method
            // then returns without spawning and without raising Changed.
            for(int i = 0; i < MakiExtensionCalls.Player_SpawnAtSpawnPoint.Count; i++)
            {
                if (MakiExtensionCalls.Player_SpawnAtSpawnPoint[i](spawnID, offset))
                {
                    return;
                }
            }

            // An unknown spawn ID gives no spawn point, so nothing is spawned and Changed is not
            // raised.
            var spawnPoint = Components.SpawnPoint.GetSpawnPoint(spawnID);
            if (spawnPoint != null)
            {
                CreatePrefabInstance(spawnPoint, offset);
            }
        }

        /// <summary>
        /// Spawn a new instance of the prefab overriding the position, rotation, and scale from defaults
        /// </summary>
        public virtual void Spawn(Vector3 position, bool setRotation, Vector3 rotation, bool setScale, Vector3 scale)
        {
            // As in the spawn point overload, a callback returning true ends the call early with
            // no default spawn and no Changed event.
            for(int i = 0; i < MakiExtensionCalls.Player_SpawnAtPosition.Count; i++)
            {
                if (MakiExtensionCalls.Player_SpawnAtPosition[i](position, setRotation, rotation, setScale, scale))
                {
                    return;
                }
            }

            // prefabIndex is read before GetPrefab, because GetPrefab rewrites it through ref. For
            // example, if the index was 0 and GetPrefab now picks 2, the existing instance is
            // replaced. If it stays 0 and an instance exists, nothing is spawned.
            var index = prefabIndex;
            var prefab = GetPrefab();
            if (prefab != null && (prefabInstance == null || index != prefabIndex))
            {
                if (prefabInstance != null)
                {
                    // Controllers are taken off the old instance before it is destroyed.
                    Maki.Game.Interactions.RemoveInteractionControllersFrom(prefabInstance);

                    Destroy();
                }

                // The caller's Euler rotation is used only if setRotation is set; otherwise the
                // prefab's own rotation applies.
                prefabInstance = UnityWrapper.Instantiate(prefab, position, setRotation ? Quaternion.Euler(rotation) : prefab.transform.rotation);

                Maki.Game.Interactions.ClearInteractionControllers(false);

                if (prefabInstance != null)
                {
                    if (setScale)
                    {
                        prefabInstance.transform.localScale = scale;
                    }

                    if (Makinom.Maki.GameControls.player.useObjectVariables)
                    {
                        Makinom.Maki.GameControls.player.objectVariables.AddComponent(prefabInstance);
                    }

                    Maki.GameControls.AddPlayerComponents(prefabInstance, true);

                    // With conditional prefabs, both global variable changes and changes to object
                    // variables on the instance's children re-run CheckSpawnedPrefab. The
                    // immediate call handles the conditions as they stand at spawn time.
                    if (Makinom.Maki.GameControls.player.conditionalPrefab.Length > 0)
                    {
                        Makinom.Maki.Game.Variables.Changed += CheckSpawnedPrefab;

                        var handlers = prefabInstance.GetComponentsInChildren<ObjectVariablesComponent>();
                        foreach (var handler in handlers)
                        {
                            handler.Handler.Changed += CheckSpawnedPrefab;
                        }

                        CheckSpawnedPrefab();
                    }
                }
            }

            // Changed is raised here even when no new instance was created.
            FireChanged();
        }

        // Create a new instance of the prefab
        protected virtual GameObject CreatePrefabInstance()
        {
            // This overload instantiates at the prefab's own transform and otherwise follows the
            // same steps as the position-based Spawn.
            var index = prefabIndex;
            var prefab = GetPrefab();
            if (prefab != null && (prefabInstance == null || index != prefabIndex))
            {
                if (prefabInstance != null)
                {
                    Maki.Game.Interactions.RemoveInteractionControllersFrom(prefabInstance);

                    Destroy();
                }

                prefabInstance = UnityWrapper.Instantiate(prefab);

                Maki.Game.Interactions.ClearInteractionControllers(false);

                if (prefabInstance != null)
                {
                    if (Makinom.Maki.GameControls.player.useObjectVariables)
                    {
                        Makinom.Maki.GameControls.player.objectVariables.AddComponent(prefabInstance);
                    }

                    Maki.GameControls.AddPlayerComponents(prefabInstance, true);

                    if (Makinom.Maki.GameControls.player.conditionalPrefab.Length > 0)
                    {
                        Makinom.Maki.Game.Variables.Changed += CheckSpawnedPrefab;

                        var handlers = prefabInstance.GetComponentsInChildren<ObjectVariablesComponent>();
                        foreach (var handler in handlers)
                        {
                            handler.Handler.Changed += CheckSpawnedPrefab;
                        }

                        CheckSpawnedPrefab();
                    }
                }
            }

            FireChanged();

            return prefabInstance;
        }


        // Create a new instance of the prefab
        protected virtual GameObject CreatePrefabInstance(Components.SpawnPoint spawnPoint, Vector3 offset)
        {
            var index = prefabIndex;
            var prefab = GetPrefab();
            if (prefab != null && (prefabInstance == null || index != prefabIndex))
            {
                if (prefabInstance != null)
                {
                    Maki.Game.Interactions.RemoveInteractionControllersFrom(prefabInstance);

                    Destroy();
                }

                // These start as the prefab's transform values; GetVector3s may overwrite them
                // through ref with the spawn point's values.
                var position = prefab.transform.position;
                var rotation = prefab.transform.eulerAngles;
                var scale = prefab.transform.localScale;

                spawnPoint.GetVector3s(ref position, ref rotation, ref scale);

                // prefabIndex has already been updated by GetPrefab, so the offset for the newly
                // chosen prefab is used. For example, a spawn point at (10,0,5), a player offset
                // of (0,1,0) and a caller offset of (2,0,0) give (12,1,5).
                position += Makinom.Maki.GameControls.player.GetSpawnOffset(prefabIndex) + offset;

                prefabInstance = UnityWrapper.Instantiate(prefab, position, Quaternion.Euler(rotation));

                Maki.Game.Interactions.ClearInteractionControllers(false);

                if (prefabInstance != null)
                {
                    // Unlike the position-based Spawn, scale is always applied here, taken from
                    // the prefab or the spawn point.
                    prefabInstance.transform.localScale = scale;

                    if (Makinom.Maki.GameControls.player.useObjectVariables)
                    {
                        Makinom.Maki.GameControls.player.objectVariables.AddComponent(prefabInstance);
                    }

                    Maki.GameControls.AddPlayerComponents(prefabInstance, true);

                    if (Makinom.Maki.GameControls.player.conditionalPrefab.Length > 0)
                    {
                        Makinom.Maki.Game.Variables.Changed += CheckSpawnedPrefab;

                        var handlers = prefabInstance.GetComponentsInChildren<ObjectVariablesComponent>();
                        foreach (var handler in handlers)
                        {
                            handler.Handler.Changed += CheckSpawnedPrefab;
                        }

                        CheckSpawnedPrefab();
                    }
                }
            }

            FireChanged();

            return prefabInstance;
        }

        // Destroy the prefabe instance
        protected virtual void Destroy()
        {
            if (prefabInstance != null)
            {
                // The game variables subscription is removed regardless of the conditional prefab
                // setting. The child handlers are only unsubscribed when conditional prefabs are
                // configured, which mirrors how they were subscribed.
                Makinom.Maki.Game.Variables.Changed -= CheckSpawnedPrefab;

                if (Makinom.Maki.GameControls.player.conditionalPrefab.Length > 0)
                {
                    var handlers = prefabInstance.GetComponentsInChildren<ObjectVariablesComponent>();
                    foreach (var handler in handlers)
                    {
                        handler.Handler.Changed -= CheckSpawnedPrefab;
                    }
                }

                // The field is not cleared here; callers either overwrite it right after or leave
                // that to the caller.
                UnityWrapper.Destroy(prefabInstance);
            }

            // Changed is raised even when there was no instance to destroy.
            FireChanged();
        }

        // Has the prefab been changed?
        protected virtual void CheckSpawnedPrefab()
        {
            if (prefabInstance != null)
            {
                // A local index is used so that prefabIndex stays unchanged. Spawn then sees the
                // difference between its snapshot and the value GetPrefab writes, and replaces the
                // instance.
                var newIndex = -1;

                Maki.GameControls.player.GetPrefab(prefabInstance, ref newIndex);

                if (newIndex != prefabIndex)
                {
                    // For example, prefabIndex is 0 and the conditions now select 1. Spawn is
                    // called with the current position, rotation and scale, so the new prefab
                    // appears where the old one stood.
                    Spawn(prefabInstance.transform.position, true, prefabInstance.transform.eulerAngles, true, prefabInstance.transform.localScale);
                }
            }
        }

        // Get the prefab
        protected virtual GameObject GetPrefab()
        {
            // As a side effect, prefabIndex is updated through ref. Callers that need to detect a
            // change read it before this call.
            return Maki.GameControls.player.GetPrefab(prefabInstance, ref prefabIndex);
        }

        /// <summary>
        /// Get the object to save data to
        /// </summary>
        public virtual DataObject SaveGame()
        {
            // With no instance, an empty DataObject is returned, and LoadGame then skips spawning.
            var result = new DataObject();

            if (prefabInstance != null)
            {
                // Position and rotation are stored in world space and scale as local scale, which
                // matches how LoadGame passes them to Spawn.
                result.Set("position", prefabInstance.transform.position);
                result.Set("rotation", prefabInstance.transform.eulerAngles);
                result.Set("scale", prefabInstance.transform.localScale);
            }

            return result;
        }

        /// <summary>
        /// Load saved game data
        /// </summary>
        public virtual void LoadGame(DataObject data)
        {
            // Only the presence of a position float array is checked. Rotation and scale start as
            // zero and one before being read.
            if (data != null && data.ContainsArray<float>("position"))
            {
                var position = Vector3.zero;
                data.Get("position", ref position);

                var rotation = Vector3.zero;
                data.Get("rotation", ref rotation);

                var scale = Vector3.one;
                data.Get("scale", ref scale);

                // Spawn only creates an instance when none exists or the resolved prefab index
                // changed, so an existing instance of the same prefab is not moved by loading.
                Spawn(position, true, rotation, true, scale);
            }
        }
    }
}
