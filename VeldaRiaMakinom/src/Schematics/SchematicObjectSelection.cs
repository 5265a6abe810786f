/*
 * Resolves one configured object source, chosen by the type field, against a running Schematic and
 * turns it into game objects, plain objects, components, variable handlers or selected data
 * handlers. Each public query works in two phases: a type switch first gathers either a single
 * game object or a list of game objects, then a shared tail moves each result to its hierarchy
 * root when useRoot is set and afterwards to a child when childObject asks for one. Lists come
 * from the Maki.Pooling pools and go back there once they are no longer needed, while lists handed
 * to the caller are not returned here. Editor code keeps actorID and prefabID in step with the
 * schematic's lists through ActorRemoved and PrefabRemoved.
 */
using UnityEngine;
using VeldaRia.Makinom.Components;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics
{
    /// <summary>
    /// Each query reads only the fields that belong to the current type. For example, gridKey
    /// matters only for GridRoot and actorID only for Actor, so values left in the other fields
    /// have no effect on the result.
    /// </summary>
    [HighlightSettings(4)]
    public class SchematicObjectSelection : BaseData, ICustomVisualization, IObjectSelection
    {
        /// <summary>
        /// Read only when type is SelectedData. It supplies the handler list through GetHandlers
        /// and the key through key.GetValue, and both are resolved against the schematic on every
        /// call.
        /// </summary>
        [EditorCondition("type", SchematicObjectType.SelectedData)]
        [EditorAutoInit]
        public SelectedData<SchematicObjectSelection> selectedData;

        /// <summary>
        /// Resolved per call with GetValue(schematic), and the result is passed to
        /// Maki.Game.GetGrid. If no grid is found for the key, or the grid has no game object, the
        /// GridRoot branches produce nothing.
        /// </summary>
        [EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.")]
        [EditorCondition("type", SchematicObjectType.GridRoot)]
        [EditorEndCondition]
        [EditorAutoInit]
        public StringValue<SchematicObjectSelection> gridKey;
        /// <summary>
        /// Used for GridCell. GetObjects and GetAllAsObjects collect every cell object through
        /// GetCellObjects, while the single-object and component queries use only
        /// GetFirstCellObject. ToString shows its own gridKey.
        /// </summary>
        [EditorCondition("type", SchematicObjectType.GridCell)]
        [EditorEndCondition]
        [EditorAutoInit]
        public GridIndex<SchematicObjectSelection> gridIndex;


        /// <summary>
        /// Selects which branch every query takes. The default is MachineObject. A value that
        /// matches no branch leaves the query with no object, so list methods return an empty
        /// pooled list and single-object methods return null.
        /// </summary>
        [EditorHelp("Object",
            "Select the type of object that will be used:\n- Actors: An actor will be used.\n- Prefabs: A prefab spawned by the schematic will be used.\n- Player: The player's game object.\n- Machine Object: The machine's game object.\n- Starting Object: The game object that started the machine.\n- Camera: The camera used by the schematic.\n- Selected Data: Game object(s) stored in selected data. If none is found, no object will be used.\n- Selected Object: The currently selected object (see 'Base/Control > Game Controls > Object Selection' for details).\n- Grid Root: The root game object of a grid.\n- Grid Cell: The game object(s) of grid cells.")]
        [EditorHide]
        public SchematicObjectType type = SchematicObjectType.MachineObject;

        /// <summary>
        /// Index passed to schematic.GetActor, GetActorObject and GetFirstActorObject. ActorRemoved
        /// shifts or resets it when an actor earlier in the schematic's list is deleted.
        /// </summary>
        [EditorHide]
        public int actorID = 0;
        /// <summary>
        /// Index of the prefab in the schematic, used together with prefabID2 for every
        /// spawned-prefab lookup. PrefabRemoved keeps it aligned when a prefab is removed.
        /// </summary>
        [EditorHide]
        public int prefabID = 0;
        /// <summary>
        /// Instance selector handed to GetSpawnedPrefab and GetFirstSpawnedPrefab. The component
        /// and variable queries test for -1 to collect every instance into a list; any other value
        /// gives a single game object. ToString renders -1 as "(All)" and -2 as "(Last)".
        /// </summary>
        [EditorHelp("Spawned Prefab ID", "Set the id of the spawned prefab.\nEach prefab keeps track of it's spawned instances - the first spawned instance will have ID 0, the second ID 1, etc.\nUse -1 for all spawned instances of the selected prefab.\nUse -2 for the last spawned instance of the selected prefab.")]
        [EditorHide]
        [EditorWidth(150, true, noHorizontal=true)]
        [EditorCondition("type", SchematicObjectType.Prefab)]
        [EditorEndCondition]
        [EditorLimit(-2, false)]
        public int prefabID2 = -1;

        /// <summary>
        /// Switches every SelectedData branch between the handler calls that return only stored
        /// game objects (GetOnlyGameObjects, GetOnlyGameObject) and the broader calls (Get,
        /// GetGameObjects, GetComponent, GetComponents, GetVariableHandlers). Equals compares it
        /// only for the SelectedData type.
        /// </summary>
        [EditorHelp("Only Game Objects", "Only use actual stored game objects, e.g. game objects of stored components will not be used.")]
        [EditorEndCondition]
        public bool selectedOnlyGameObjects = false;

        /// <summary>
        /// Applied in every query before the child lookup, so the child is searched below the root.
        /// For example, with both set, a hand object under a character becomes the character root
        /// first, and the child is then looked up from there.
        /// </summary>
        [EditorHelp("Use Root", "Use the root of the game object (i.e. the uppermost parent game object).\nWhen using 'Child Object' they'll be searched from the root.")]
        public bool useRoot = false;
        /// <summary>
        /// Its UseChild flag gates each GetChild call. Equals compares it for every type, so two
        /// selections that differ only in child settings are never equal.
        /// </summary>
        [EditorHelp("Child Object","Use a child object of the selected object.")]
        public ChildObjectSettings childObject = new ChildObjectSettings();

        /// <summary>
        /// Leaves selectedData, gridKey and gridIndex as their field defaults, since no field
        /// initializer creates them. The type stays MachineObject, which reads none of them.
        /// </summary>
        public SchematicObjectSelection()
        {

        }

        /// <summary>
        /// Creates only the sub-settings object that the given type reads. The other two stay
        /// unset, so changing type afterwards to SelectedData, GridRoot or GridCell depends on the
        /// matching field being filled in elsewhere.
        /// </summary>
        public SchematicObjectSelection(SchematicObjectType type)
        {
            this.type = type;

            if (SchematicObjectType.SelectedData == this.type)
            {
                this.selectedData = new SelectedData<SchematicObjectSelection>();
            }
            else if (SchematicObjectType.GridRoot == this.type)
            {
                this.gridKey = new StringValue<SchematicObjectSelection>();
            }
            else if (SchematicObjectType.GridCell == this.type)
            {
                this.gridIndex = new GridIndex<SchematicObjectSelection>();
            }
        }

        /// <summary>
        /// Shortcut for a SelectedData selection. The key and origin are passed straight to the
        /// SelectedData constructor, and the other type-specific fields stay unset.
        /// </summary>
        public SchematicObjectSelection(string selectedKey, SelectedDataOriginType origin)
        {
            this.type = SchematicObjectType.SelectedData;
            this.selectedData = new SelectedData<SchematicObjectSelection>(selectedKey, origin);
        }

        /// <summary>
        /// The base call must come first so that the regular fields, childObject included, are
        /// already loaded. Upgrade then reads the "childName" entry from the same data object and
        /// applies it to the loaded childObject.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            //Upgrade from previous version where childObject was a simple string
            this.childObject.Upgrade(data, "childName");
        }

        /// <summary>
        /// Two-stage comparison. The fields shared by every type are checked first, and then only
        /// the fields the current type reads. For example, two Player selections with different
        /// actorID values are equal, while two Actor selections differ as soon as actorID differs.
        /// </summary>
        public bool Equals(SchematicObjectSelection check)
        {
            if (this.type == check.type
                    && this.useRoot == check.useRoot
                    && this.childObject.Equals(check.childObject))
            {
                // Only one type-specific test decides the result. Fields that belong to other
                // types, such as prefabID2 on an Actor selection, are ignored.
                if (this.type == SchematicObjectType.Actor)
                {
                    return this.actorID == check.actorID;
                }
                else if (SchematicObjectType.Prefab == this.type)
                {
                    return this.prefabID == check.prefabID && this.prefabID2 == check.prefabID2;
                }
                else if (SchematicObjectType.SelectedData == this.type)
                {
                    // Compares the flag before delegating to SelectedData.Equals, so two
                    // selections with the same key but different only-game-objects settings are
                    // not equal.
                    return this.selectedOnlyGameObjects == check.selectedOnlyGameObjects && this.selectedData.Equals(check.selectedData);
                }
                else if (SchematicObjectType.GridRoot == this.type)
                {
                    return this.gridKey.Equals(check.gridKey);
                }
                else if (SchematicObjectType.GridCell == this.type)
                {
                    return this.gridIndex.Equals(check.gridIndex);
                }
                else if (SchematicObjectType.Player == this.type
                            || SchematicObjectType.MachineObject == this.type
                            || SchematicObjectType.StartingObject == this.type
                            || SchematicObjectType.Camera == this.type
                            || SchematicObjectType.SelectedObject == this.type)
                {
                    // These types carry no settings of their own, so matching type, useRoot and
                    // childObject is enough.
                    return true;
                }
            }

            // Reached when a shared field differs, or when the type matches none of the branches
            // above.
            return false;
        }

        /// <summary>
        /// Returns a list from ObjectLists. A missing schematic or an empty source gives a fresh
        /// pooled list instead of null. Ownership of the returned list passes to the caller,
        /// because this method never puts it back into the pool.
        /// </summary>
        public List<object> GetAllAsObjects(Schematic schematic)
        {
            List<object> objects = null;

            if (schematic != null)
            {
                if (this.type == SchematicObjectType.Actor)
                {
                    // The actor result is taken as it comes from RemoveAllNull and is not copied
                    // into a pooled list, unlike the Prefab branch below.
                    objects = schematic.GetActor(this.actorID).GetAllAsObjects(schematic).RemoveAllNull();
                }
                else if (SchematicObjectType.Prefab == this.type)
                {
                    // The spawned-prefab result is copied into a pooled object list because
                    // GetSpawnedPrefab yields game objects, while this method returns a List of
                    // object.
                    objects = Maki.Pooling.ObjectLists.Get();
                    objects.AddRange(schematic.GetSpawnedPrefab(this.prefabID, prefabID2).RemoveAllNull());
                }
                else if (SchematicObjectType.Player == this.type)
                {
                    if (Maki.Game.Player.GameObject != null)
                    {
                        objects = Maki.Pooling.ObjectLists.Get();
                        objects.Add(Maki.Game.Player.GameObject);
                    }
                }
                else if (SchematicObjectType.MachineObject == this.type)
                {
                    if (schematic.MachineObject != null)
                    {
                        objects = schematic.MachineObject.GetAllAsObjects(schematic).RemoveAllNull();
                    }
                }
                else if (SchematicObjectType.StartingObject == this.type)
                {
                    if (schematic.StartingObject != null)
                    {
                        objects = schematic.StartingObject.GetAllAsObjects(schematic).RemoveAllNull();
                    }
                }
                else if (SchematicObjectType.Camera == this.type)
                {
                    Camera camera = schematic.GetCamera();
                    if (camera != null)
                    {
                        objects = Maki.Pooling.ObjectLists.Get();
                        objects.Add(camera.gameObject);
                    }
                }
                else if (SchematicObjectType.SelectedData == this.type)
                {
                    // The handler list is used directly after GetHandlers, so the Count check
                    // depends on GetHandlers returning a list and not null. The list goes back to
                    // its pool at the end of the branch, whether or not it held any handlers.
                    List<SelectedDataHandler> handlers = this.selectedData.GetHandlers(schematic);

                    if (handlers.Count > 0)
                    {
                        objects = Maki.Pooling.ObjectLists.Get();
                        // Resolved once, outside the loop, so every handler is queried with the
                        // same key value.
                        string key = this.selectedData.key.GetValue(schematic);

                        for (int i = 0; i < handlers.Count; i++)
                        {
                            if (handlers[i] != null)
                            {
                                if (this.selectedOnlyGameObjects)
                                {
                                    // Borrowed list that receives each handler's game objects. Its
                                    // contents are copied into the object list, and it is returned
                                    // to the pool right away, so it is never exposed to the
                                    // caller.
                                    List<GameObject> objects2 = Maki.Pooling.GameObjectLists.Get();
                                    handlers[i].GetOnlyGameObjects(key, ref objects2);

                                    objects.AddRange(objects2);

                                    Maki.Pooling.GameObjectLists.Add(objects2);
                                }
                                else
                                {
                                    // Get can yield null when a handler has nothing under the key.
                                    // Such handlers are skipped and add nothing to the result.
                                    List<object> selected = handlers[i].Get(key);

                                    if (selected != null)
                                    {
                                        objects.AddRange(selected);
                                    }
                                }
                            }
                        }
                    }

                    // Executed on every path of this branch, including when the count is zero, so
                    // the handler list borrowed from the pool is always given back.
                    Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
                }
                else if (SchematicObjectType.SelectedObject == this.type)
                {
                    if (Maki.Game.Interactions.Selected != null)
                    {
                        objects = Maki.Pooling.ObjectLists.Get();
                        objects.Add(Maki.Game.Interactions.Selected.gameObject);
                    }
                }
                else if (SchematicObjectType.GridRoot == this.type)
                {
                    GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(schematic));
                    if (grid != null && grid.GameObject != null)
                    {
                        objects = Maki.Pooling.ObjectLists.Get();
                        objects.Add(grid.GameObject);
                    }
                }
                else if (SchematicObjectType.GridCell == this.type)
                {
                    // Unlike GridRoot, there is no null check here: a pooled list is created first
                    // and then filled by GetCellObjects. If the grid has no cells, the list simply
                    // stays empty.
                    objects = Maki.Pooling.ObjectLists.Get();
                    List<GameObject> objects2 = Maki.Pooling.GameObjectLists.Get();
                    this.gridIndex.GetCellObjects(ref objects2, schematic);
                    objects.AddRange(objects2);
                    Maki.Pooling.GameObjectLists.Add(objects2);
                }
            }

            // The null case gets a fresh pooled list and skips the transforms below, because there
            // is nothing in it to transform.
            if (objects == null)
            {
                objects = Maki.Pooling.ObjectLists.Get();
            }
            else if (objects.Count > 0)
            {
                // Only GameObject and Transform entries can be mapped to a root. A Transform entry
                // is replaced by its root's GameObject. Other stored objects, such as
                // non-transform components, pass through unchanged.
                if (this.useRoot)
                {
                    for (int i = 0; i < objects.Count; i++)
                    {
                        if (objects[i] is GameObject)
                        {
                            objects[i] = ((GameObject)objects[i]).transform.root.gameObject;
                        }
                        else if (objects[i] is Transform)
                        {
                            objects[i] = ((Transform)objects[i]).root.gameObject;
                        }
                    }
                }

                // Runs after the root step, so each entry is resolved to a child relative to the
                // root when useRoot is set. GetChild receives the raw object, which may not be a
                // game object.
                if (this.childObject.UseChild)
                {
                    for (int i = 0; i < objects.Count; i++)
                    {
                        objects[i] = this.childObject.GetChild(objects[i]);
                    }
                }
            }

            return objects;
        }

        /// <summary>
        /// The as cast turns any call that is not a Schematic into null, and the Schematic overload
        /// returns null for that case.
        /// </summary>
        public object GetFormulaObject(IDataCall call)
        {
            return GetFormulaObject(call as Schematic);
        }

        /// <summary>
        /// Actor, MachineObject and StartingObject go through ActorToObject, which prefers stored
        /// values over game objects. Player uses the player's formula object. Every other type
        /// falls back to GetObject, so root and child settings apply only on that fallback path.
        /// </summary>
        public object GetFormulaObject(Schematic schematic)
        {
            if (schematic != null)
            {
                if (this.type == SchematicObjectType.Actor)
                {
                    return ActorToObject(schematic.GetActor(this.actorID), schematic);
                }
                else if (SchematicObjectType.Player == this.type)
                {
                    // Returned as is, without useRoot or childObject being applied.
                    return Maki.Game.Player.FormulaObject;
                }
                else if (SchematicObjectType.MachineObject == this.type)
                {
                    return ActorToObject(schematic.MachineObject, schematic);
                }
                else if (SchematicObjectType.StartingObject == this.type)
                {
                    return ActorToObject(schematic.StartingObject, schematic);
                }
                else
                {
                    // Covers Prefab, Camera, SelectedData, SelectedObject and the grid types, and
                    // returns the first resolved game object, or null.
                    return GetObject(schematic);
                }
            }

            return null;
        }

        /// <summary>
        /// Three-stage fallback. The first non-null entry in actor.Objects is tried first, then the
        /// first non-null entry from GetObjects, and finally GetFirst. For example, if Objects
        /// holds [null, a component], that component is returned and GetObjects is never called.
        /// </summary>
        static object ActorToObject(SchematicRuntimeActor actor, Schematic schematic)
        {
            if (actor != null)
            {
                //Try to find a stored object first
                for (int i = 0; i < actor.Objects.Count; i++)
                {
                    if (actor.Objects[i] != null)
                    {
                        return actor.Objects[i];
                    }
                }

                //Try to find an object
                List<object> list = actor.GetObjects(schematic);
                // A null list is skipped entirely and does not reach the pool. A list with no
                // non-null entries goes back to the pool after the loop.
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] != null)
                        {
                            object obj = list[i];
                            // The entry is read before the list is returned to the pool, so it
                            // stays valid after the list is reused.
                            Maki.Pooling.ObjectLists.Add(list);
                            return obj;
                        }
                    }

                    Maki.Pooling.ObjectLists.Add(list);
                }

                //Otherwise return the first object
                return actor.GetFirst(schematic);
            }

            return null;
        }

        /// <summary>
        /// Same as cast as above: a call that is not a Schematic yields null.
        /// </summary>
        public GameObject GetObject(IDataCall call)
        {
            return GetObject(call as Schematic);
        }

        /// <summary>
        /// Returns the first game object from the source, or null. The root and child steps run
        /// only when a game object was found, so a missing source never reaches transform.root.
        /// </summary>
        public GameObject GetObject(Schematic schematic)
        {
            GameObject go = null;

            if (schematic != null)
            {
                if (this.type == SchematicObjectType.Actor)
                {
                    go = schematic.GetFirstActorObject(this.actorID);
                }
                else if (SchematicObjectType.Prefab == this.type)
                {
                    go = schematic.GetFirstSpawnedPrefab(this.prefabID, prefabID2);
                }
                else if (SchematicObjectType.Player == this.type)
                {
                    if (Maki.Game.Player.GameObject != null)
                    {
                        go = Maki.Game.Player.GameObject;
                    }
                }
                else if (SchematicObjectType.MachineObject == this.type)
                {
                    if (schematic.MachineObject != null)
                    {
                        go = schematic.MachineObject.GetFirst(schematic);
                    }
                }
                else if (SchematicObjectType.StartingObject == this.type)
                {
                    if (schematic.StartingObject != null)
                    {
                        go = schematic.StartingObject.GetFirst(schematic);
                    }
                }
                else if (SchematicObjectType.Camera == this.type)
                {
                    Camera camera = schematic.GetCamera();
                    if (camera != null)
                    {
                        go = camera.gameObject;
                    }
                }
                else if (SchematicObjectType.SelectedData == this.type)
                {
                    // Handlers are asked one at a time, and the loop stops at the first one that
                    // yields a game object for the key. Later handlers are not consulted, and the
                    // handler list goes back to its pool afterwards.
                    List<SelectedDataHandler> handlers = this.selectedData.GetHandlers(schematic);

                    if (handlers.Count > 0)
                    {
                        string key = this.selectedData.key.GetValue(schematic);

                        for (int i = 0; i < handlers.Count; i++)
                        {
                            if (handlers[i] != null)
                            {
                                // The flag decides whether only stored game objects count
                                // (GetOnlyGameObject) or whether game objects derived from other
                                // stored values are accepted too (GetGameObject).
                                go = this.selectedOnlyGameObjects ? handlers[i].GetOnlyGameObject(key) : handlers[i].GetGameObject(key);

                                if (go != null)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
                }
                else if (SchematicObjectType.SelectedObject == this.type)
                {
                    if (Maki.Game.Interactions.Selected != null)
                    {
                        go = Maki.Game.Interactions.Selected.gameObject;
                    }
                }
                else if (SchematicObjectType.GridRoot == this.type)
                {
                    GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(schematic));
                    // Unlike the list methods, only the grid is null-checked here. A grid whose
                    // GameObject is null leaves go null, and the final block then skips it.
                    if (grid != null)
                    {
                        go = grid.GameObject;
                    }
                }
                else if (SchematicObjectType.GridCell == this.type)
                {
                    go = this.gridIndex.GetFirstCellObject(schematic);
                }

                // useRoot comes first, so a child lookup on a nested object searches from the top
                // of its hierarchy and not from the object itself.
                if (go != null)
                {
                    if (this.useRoot)
                    {
                        go = go.transform.root.gameObject;
                    }

                    if (this.childObject.UseChild)
                    {
                        go = this.childObject.GetChild(go);
                    }
                }
            }

            return go;
        }

        /// <summary>
        /// A call that is not a Schematic becomes null, and the Schematic overload then returns an
        /// empty pooled list.
        /// </summary>
        public List<GameObject> GetObjects(IDataCall call)
        {
            return GetObjects(call as Schematic);
        }

        /// <summary>
        /// Typed variant of GetAllAsObjects. Branches that find nothing leave list null, which is
        /// replaced by a fresh GameObjectLists list, so callers get a list and not null.
        /// </summary>
        public List<GameObject> GetObjects(Schematic schematic)
        {
            List<GameObject> list = null;

            if (schematic != null)
            {
                if (this.type == SchematicObjectType.Actor)
                {
                    // Actor, Prefab, MachineObject and StartingObject return the lookup's own list
                    // after RemoveAllNull, without copying it into a pooled list.
                    list = schematic.GetActorObject(this.actorID).RemoveAllNull();
                }
                else if (SchematicObjectType.Prefab == this.type)
                {
                    list = schematic.GetSpawnedPrefab(this.prefabID, prefabID2).RemoveAllNull();
                }
                else if (SchematicObjectType.Player == this.type)
                {
                    if (Maki.Game.Player.GameObject != null)
                    {
                        list = Maki.Pooling.GameObjectLists.Get();
                        list.Add(Maki.Game.Player.GameObject);
                    }
                }
                else if (SchematicObjectType.MachineObject == this.type)
                {
                    if (schematic.MachineObject != null)
                    {
                        list = schematic.MachineObject.Get(schematic).RemoveAllNull();
                    }
                }
                else if (SchematicObjectType.StartingObject == this.type)
                {
                    if (schematic.StartingObject != null)
                    {
                        list = schematic.StartingObject.Get(schematic).RemoveAllNull();
                    }
                }
                else if (SchematicObjectType.Camera == this.type)
                {
                    Camera camera = schematic.GetCamera();
                    if (camera != null)
                    {
                        list = Maki.Pooling.GameObjectLists.Get();
                        list.Add(camera.gameObject);
                    }
                }
                else if (SchematicObjectType.SelectedData == this.type)
                {
                    // All handlers write into one shared pooled list, so objects from several
                    // handlers are collected in handler order.
                    List<SelectedDataHandler> handlers = this.selectedData.GetHandlers(schematic);

                    if (handlers.Count > 0)
                    {
                        list = Maki.Pooling.GameObjectLists.Get();
                        string key = this.selectedData.key.GetValue(schematic);

                        for (int i = 0; i < handlers.Count; i++)
                        {
                            if (handlers[i] != null)
                            {
                                if (this.selectedOnlyGameObjects)
                                {
                                    // The list is passed by ref, so each handler appends to the
                                    // same list. The results of the first handler come first in
                                    // the output.
                                    handlers[i].GetOnlyGameObjects(key, ref list);
                                }
                                else
                                {
                                    handlers[i].GetGameObjects(key, ref list);
                                }
                            }
                        }
                    }

                    Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
                }
                else if (SchematicObjectType.SelectedObject == this.type)
                {
                    if (Maki.Game.Interactions.Selected != null)
                    {
                        list = Maki.Pooling.GameObjectLists.Get();
                        list.Add(Maki.Game.Interactions.Selected.gameObject);
                    }
                }
                else if (SchematicObjectType.GridRoot == this.type)
                {
                    GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(schematic));
                    if (grid != null && grid.GameObject != null)
                    {
                        list = Maki.Pooling.GameObjectLists.Get();
                        list.Add(grid.GameObject);
                    }
                }
                else if (SchematicObjectType.GridCell == this.type)
                {
                    // Collects every cell object matched by gridIndex. The component queries use
                    // only the first cell object.
                    list = Maki.Pooling.GameObjectLists.Get();
                    this.gridIndex.GetCellObjects(ref list, schematic);
                }
            }

            // Every entry is dereferenced through transform in the loops below. Entries collected
            // with RemoveAllNull carry no nulls into them.
            if (list == null)
            {
                list = Maki.Pooling.GameObjectLists.Get();
            }
            else if (list.Count > 0)
            {
                if (this.useRoot)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        list[i] = list[i].transform.root.gameObject;
                    }
                }

                if (this.childObject.UseChild)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        list[i] = this.childObject.GetChild(list[i]);
                    }
                }
            }

            return list;

        }

        /// <summary>
        /// Forwards with an as cast, so a call that is not a Schematic goes down the null-schematic
        /// path and yields null.
        /// </summary>
        public T GetFirstComponent<T>(IDataCall call, ComponentScopeSingle scope) where T : Component
        {
            return GetFirstComponent<T>(call as Schematic, scope);
        }

        /// <summary>
        /// Resolves either one game object (go) or a list (objects) and searches the component
        /// there. The go path wins when both are set. A list path returns the first match found
        /// across all objects and gives the list back to the pool.
        /// </summary>
        public T GetFirstComponent<T>(Schematic schematic, ComponentScopeSingle scope) where T : Component
        {
            List<GameObject> objects = null;
            GameObject go = null;

            if (schematic != null)
            {
                if (this.type == SchematicObjectType.Actor)
                {
                    objects = schematic.GetActorObject(this.actorID).RemoveAllNull();
                }
                else if (SchematicObjectType.Prefab == this.type)
                {
                    // Only -1 can refer to several instances. Every other value, including -2 for
                    // the last one, resolves to one game object, so that path uses the
                    // single-object branch.
                    if (prefabID2 == -1)
                    {
                        //We need to loop through all spawned prefabs to get the first component
                        objects = schematic.GetSpawnedPrefab(this.prefabID, prefabID2).RemoveAllNull();
                    }
                    else
                    {
                        go = schematic.GetFirstSpawnedPrefab(this.prefabID, prefabID2);
                    }
                }
                else if (SchematicObjectType.Player == this.type)
                {
                    if (Maki.Game.Player.GameObject != null)
                    {
                        go = Maki.Game.Player.GameObject;
                    }
                }
                else if (SchematicObjectType.MachineObject == this.type)
                {
                    if (schematic.MachineObject != null)
                    {
                        objects = schematic.MachineObject.Get(schematic).RemoveAllNull();
                    }
                }
                else if (SchematicObjectType.StartingObject == this.type)
                {
                    if (schematic.StartingObject != null)
                    {
                        objects = schematic.StartingObject.Get(schematic).RemoveAllNull();
                    }
                }
                else if (SchematicObjectType.Camera == this.type)
                {
                    Camera camera = schematic.GetCamera();
                    if (camera != null)
                    {
                        go = camera.gameObject;
                    }
                }
                else if (SchematicObjectType.SelectedData == this.type)
                {
                    List<SelectedDataHandler> handlers = this.selectedData.GetHandlers(schematic);

                    if (handlers.Count > 0)
                    {
                        // With the flag set, a list is borrowed and filled with stored game
                        // objects and searched in the tail. Without it, the handlers are asked for
                        // the component directly, and objects stays null.
                        if (this.selectedOnlyGameObjects)
                        {
                            objects = Maki.Pooling.GameObjectLists.Get();
                        }
                        string key = this.selectedData.key.GetValue(schematic);
                        for (int i = 0; i < handlers.Count; i++)
                        {
                            if (handlers[i] != null)
                            {
                                if (this.selectedOnlyGameObjects)
                                {
                                    handlers[i].GetOnlyGameObjects(key, ref objects);
                                }
                                else
                                {
                                    // FromSingleScope converts the single-object scope into the
                                    // form the handler's GetComponent expects.
                                    T comp = handlers[i].GetComponent<T>(key, scope.FromSingleScope());
                                    if (comp != null)
                                    {
                                        // Early return, so the handler list goes back to the pool
                                        // here. Otherwise the pool return after the loop would be
                                        // skipped.
                                        Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
                                        return comp;
                                    }
                                }
                            }
                        }
                    }

                    Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
                }
                else if (SchematicObjectType.SelectedObject == this.type)
                {
                    if (Maki.Game.Interactions.Selected != null)
                    {
                        go = Maki.Game.Interactions.Selected.gameObject;
                    }
                }
                else if (SchematicObjectType.GridRoot == this.type)
                {
                    GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(schematic));
                    if (grid != null)
                    {
                        go = grid.GameObject;
                    }
                }
                else if (SchematicObjectType.GridCell == this.type)
                {
                    go = this.gridIndex.GetFirstCellObject(schematic);
                }
            }

            // Single-object path. useRoot and childObject are applied, and then Get with the scope
            // looks the component up on that one object.
            if (go != null)
            {
                if (this.useRoot)
                {
                    go = go.transform.root.gameObject;
                }

                if (this.childObject.UseChild)
                {
                    go = this.childObject.GetChild(go);
                }

                //Get component from game object
                return go.Get<T>(scope);
            }
            else
            {
                //Get components from objects
                if (objects != null)
                {
                    // An empty list skips the transforms and the search, but the list still goes
                    // back to the pool below.
                    if (objects.Count > 0)
                    {
                        T comp;

                        if (this.useRoot)
                        {
                            for (int i = 0; i < objects.Count; i++)
                            {
                                objects[i] = objects[i].transform.root.gameObject;
                            }
                        }

                        if (this.childObject.UseChild)
                        {
                            for (int i = 0; i < objects.Count; i++)
                            {
                                objects[i] = this.childObject.GetChild(objects[i]);
                            }
                        }

                        // Get runs over the whole list after the root and child transforms, so it
                        // sees the final objects and not the raw source.
                        comp = objects.Get<T>(scope);

                        if (comp != null)
                        {
                            // Returned before the method exits, since the early return bypasses
                            // the pool return further down.
                            Maki.Pooling.GameObjectLists.Add(objects);
                            return comp;
                        }
                    }
                    //Must be done after For-Loop
                    Maki.Pooling.GameObjectLists.Add(objects);
                }

                // Reached when nothing was found, including when the SelectedData branch searched
                // its handlers directly without finding a component.
                return null;
            }
        }

        /// <summary>
        /// The result list is created up front, so the caller always gets a List of T. It holds at
        /// most one component per resolved game object: one from the single object, or one per list
        /// entry. SelectedData without the only-game-objects flag lets its handlers append straight
        /// into it.
        /// </summary>
        public List<T> GetAllComponents<T>(Schematic schematic, ComponentScopeSingle scope) where T : Component
        {
            List<T> comps = new List<T>();
            List<GameObject> objects = null;
            GameObject go = null;

            if (this.type == SchematicObjectType.Actor)
            {
                objects = schematic.GetActorObject(this.actorID).RemoveAllNull();
            }
            else if (SchematicObjectType.Prefab == this.type)
            {
                // Same split as in GetFirstComponent: -1 gathers every spawned instance into a
                // list, and any other value resolves a single instance.
                if (prefabID2 == -1)
                {
                    //We need to loop through all spawned prefabs to get all components
                    objects = schematic.GetSpawnedPrefab(this.prefabID, prefabID2).RemoveAllNull();
                }
                else
                {
                    go = schematic.GetFirstSpawnedPrefab(this.prefabID, prefabID2);
                }
            }
            else if (SchematicObjectType.Player == this.type)
            {
                if (Maki.Game.Player.GameObject != null)
                {
                    go = Maki.Game.Player.GameObject;
                }
            }
            else if (SchematicObjectType.MachineObject == this.type)
            {
                if (schematic.MachineObject != null)
                {
                    objects = schematic.MachineObject.Get(schematic).RemoveAllNull();
                }
            }
            else if (SchematicObjectType.StartingObject == this.type)
            {
                if (schematic.StartingObject != null)
                {
                    objects = schematic.StartingObject.Get(schematic).RemoveAllNull();
                }
            }
            else if (SchematicObjectType.Camera == this.type)
            {
                Camera camera = schematic.GetCamera();
                if (camera != null)
                {
                    go = camera.gameObject;
                }
            }
            else if (SchematicObjectType.SelectedData == this.type)
            {
                List<SelectedDataHandler> handlers = this.selectedData.GetHandlers(schematic);

                if (handlers.Count > 0)
                {
                    if (this.selectedOnlyGameObjects)
                    {
                        objects = Maki.Pooling.GameObjectLists.Get();
                    }
                    string key = this.selectedData.key.GetValue(schematic);
                    for (int i = 0; i < handlers.Count; i++)
                    {
                        if (handlers[i] != null)
                        {
                            if (this.selectedOnlyGameObjects)
                            {
                                handlers[i].GetOnlyGameObjects(key, ref objects);
                            }
                            else
                            {
                                // Handlers append directly into comps by ref. In that case objects
                                // stays null and go stays null, so neither tail branch runs and
                                // comps is returned as the handlers filled it.
                                handlers[i].GetComponents<T>(key, ref comps, scope.FromSingleScope());
                            }
                        }
                    }
                }

                Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
            }
            else if (SchematicObjectType.SelectedObject == this.type)
            {
                if (Maki.Game.Interactions.Selected != null)
                {
                    go = Maki.Game.Interactions.Selected.gameObject;
                }
            }
            else if (SchematicObjectType.GridRoot == this.type)
            {
                GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(schematic));
                if (grid != null)
                {
                    go = grid.GameObject;
                }
            }
            else if (SchematicObjectType.GridCell == this.type)
            {
                go = this.gridIndex.GetFirstCellObject(schematic);
            }

            if (go != null)
            {
                if (this.useRoot)
                {
                    go = go.transform.root.gameObject;
                }

                if (this.childObject.UseChild)
                {
                    go = this.childObject.GetChild(go);
                }

                // Only one component is taken from the single object, so this overload never
                // yields more than one entry on the go path.
                T comp = go.Get<T>(scope);
                if (comp != null)
                {
                    comps.Add(comp);
                }
            }
            else if (objects != null)
            {
                if (objects.Count > 0)
                {
                    if (this.useRoot)
                    {
                        for (int i = 0; i < objects.Count; i++)
                        {
                            objects[i] = objects[i].transform.root.gameObject;
                        }
                    }

                    if (this.childObject.UseChild)
                    {
                        for (int i = 0; i < objects.Count; i++)
                        {
                            objects[i] = this.childObject.GetChild(objects[i]);
                        }
                    }

                    // Checks each entry separately, so objects without the component are skipped,
                    // and objects that have it add one entry each, in list order.
                    for (int i = 0; i < objects.Count; i++)
                    {
                        T comp = objects[i].Get<T>(scope);
                        if (comp != null)
                        {
                            comps.Add(comp);
                        }
                    }
                }
                //Must be done after For-Loop
                Maki.Pooling.GameObjectLists.Add(objects);
            }

            return comps;
        }

        /// <summary>
        /// Variant with a full ComponentScope. On the single-object path, IsSingleScope chooses
        /// between one component and all matches. On the list path, the list Get call returns the
        /// result list, and a null result at the end becomes an empty list.
        /// </summary>
        public List<T> GetAllComponents<T>(Schematic schematic, ComponentScope scope) where T : Component
        {
            List<T> comps = null;
            List<GameObject> objects = null;
            GameObject go = null;

            if (this.type == SchematicObjectType.Actor)
            {
                objects = schematic.GetActorObject(this.actorID).RemoveAllNull();
            }
            else if (SchematicObjectType.Prefab == this.type)
            {
                if (prefabID2 == -1)
                {
                    //We need to loop through all spawned prefabs to get all components
                    objects = schematic.GetSpawnedPrefab(this.prefabID, prefabID2).RemoveAllNull();
                }
                else
                {
                    go = schematic.GetFirstSpawnedPrefab(this.prefabID, prefabID2);
                }
            }
            else if (SchematicObjectType.Player == this.type)
            {
                if (Maki.Game.Player.GameObject != null)
                {
                    go = Maki.Game.Player.GameObject;
                }
            }
            else if (SchematicObjectType.MachineObject == this.type)
            {
                if (schematic.MachineObject != null)
                {
                    objects = schematic.MachineObject.Get(schematic).RemoveAllNull();
                }
            }
            else if (SchematicObjectType.StartingObject == this.type)
            {
                if (schematic.StartingObject != null)
                {
                    objects = schematic.StartingObject.Get(schematic).RemoveAllNull();
                }
            }
            else if (SchematicObjectType.Camera == this.type)
            {
                Camera camera = schematic.GetCamera();
                if (camera != null)
                {
                    go = camera.gameObject;
                }
            }
            else if (SchematicObjectType.SelectedData == this.type)
            {
                List<SelectedDataHandler> handlers = this.selectedData.GetHandlers(schematic);

                if (handlers.Count > 0)
                {
                    if (this.selectedOnlyGameObjects)
                    {
                        objects = Maki.Pooling.GameObjectLists.Get();
                    }
                    // Created before the handler loop, so the direct GetComponents path has a
                    // target. With the only-game-objects flag, this list is replaced further down
                    // when the collected objects are searched.
                    comps = new List<T>();
                    string key = this.selectedData.key.GetValue(schematic);
                    for (int i = 0; i < handlers.Count; i++)
                    {
                        if (handlers[i] != null)
                        {
                            if (this.selectedOnlyGameObjects)
                            {
                                handlers[i].GetOnlyGameObjects(key, ref objects);
                            }
                            else
                            {
                                // The scope is passed unchanged here, while the single-scope
                                // overload converts it with FromSingleScope.
                                handlers[i].GetComponents<T>(key, ref comps, scope);
                            }
                        }
                    }
                }

                Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
            }
            else if (SchematicObjectType.SelectedObject == this.type)
            {
                if (Maki.Game.Interactions.Selected != null)
                {
                    go = Maki.Game.Interactions.Selected.gameObject;
                }
            }
            else if (SchematicObjectType.GridRoot == this.type)
            {
                GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(schematic));
                if (grid != null)
                {
                    go = grid.GameObject;
                }
            }
            else if (SchematicObjectType.GridCell == this.type)
            {
                go = this.gridIndex.GetFirstCellObject(schematic);
            }

            if (go != null)
            {
                if (this.useRoot)
                {
                    go = go.transform.root.gameObject;
                }

                if (this.childObject.UseChild)
                {
                    go = this.childObject.GetChild(go);
                }

                //Get component from game object
                comps = new List<T>();

                // A single scope yields at most one component through GetSingle. Any other scope
                // collects every match through GetAll, and a null array adds nothing.
                if (scope.IsSingleScope())
                {
                    T comp = go.GetSingle<T>(scope);
                    if (comp != null)
                    {
                        comps.Add(comp);
                    }
                }
                else
                {
                    T[] found = go.GetAll<T>(scope);
                    if (found != null)
                    {
                        comps.AddRange(found);
                    }
                }
            }
            else if (objects != null)
            {
                // When the list is non-empty, comps is replaced by the result of the list Get.
                // When it is empty, comps keeps its earlier value, which may be the list created
                // in the SelectedData branch or null.
                if (objects.Count > 0)
                {
                    if (this.useRoot)
                    {
                        for (int i = 0; i < objects.Count; i++)
                        {
                            objects[i] = objects[i].transform.root.gameObject;
                        }
                    }

                    if (this.childObject.UseChild)
                    {
                        for (int i = 0; i < objects.Count; i++)
                        {
                            objects[i] = this.childObject.GetChild(objects[i]);
                        }
                    }

                    //Get components from objects
                    comps = objects.Get<T>(scope);
                }
                //Must be done after For-Loop
                Maki.Pooling.GameObjectLists.Add(objects);
            }

            // Final guard, so callers get an empty list and not null when no branch produced a
            // result.
            if (comps == null)
            {
                comps = new List<T>();
            }

            return comps;
        }

        /// <summary>
        /// Same flow as the generic overload, but the components are matched by componentName
        /// through the name-based Get, GetSingle and GetAll calls, and they are returned as
        /// Component.
        /// </summary>
        public List<Component> GetAllComponents(Schematic schematic, ComponentScope scope, string componentName)
        {
            List<Component> comps = null;
            List<GameObject> objects = null;
            GameObject go = null;

            if (this.type == SchematicObjectType.Actor)
            {
                objects = schematic.GetActorObject(this.actorID).RemoveAllNull();
            }
            else if (SchematicObjectType.Prefab == this.type)
            {
                if (prefabID2 == -1)
                {
                    //We need to loop through all spawned prefabs to get all components
                    objects = schematic.GetSpawnedPrefab(this.prefabID, prefabID2).RemoveAllNull();
                }
                else
                {
                    go = schematic.GetFirstSpawnedPrefab(this.prefabID, prefabID2);
                }
            }
            else if (SchematicObjectType.Player == this.type)
            {
                if (Maki.Game.Player.GameObject != null)
                {
                    go = Maki.Game.Player.GameObject;
                }
            }
            else if (SchematicObjectType.MachineObject == this.type)
            {
                if (schematic.MachineObject != null)
                {
                    objects = schematic.MachineObject.Get(schematic).RemoveAllNull();
                }
            }
            else if (SchematicObjectType.StartingObject == this.type)
            {
                if (schematic.StartingObject != null)
                {
                    objects = schematic.StartingObject.Get(schematic).RemoveAllNull();
                }
            }
            else if (SchematicObjectType.Camera == this.type)
            {
                Camera camera = schematic.GetCamera();
                if (camera != null)
                {
                    go = camera.gameObject;
                }
            }
            else if (SchematicObjectType.SelectedData == this.type)
            {
                List<SelectedDataHandler> handlers = this.selectedData.GetHandlers(schematic);

                if (handlers.Count > 0)
                {
                    // Exactly one of objects and comps is prepared here. The only-game-objects
                    // path fills objects for the search in the tail. The other path lets handlers
                    // append named components straight into comps.
                    if (this.selectedOnlyGameObjects)
                    {
                        objects = Maki.Pooling.GameObjectLists.Get();
                    }
                    else
                    {
                        comps = new List<Component>();
                    }

                    string key = this.selectedData.key.GetValue(schematic);
                    for (int i = 0; i < handlers.Count; i++)
                    {
                        if (handlers[i] != null)
                        {
                            if (this.selectedOnlyGameObjects)
                            {
                                handlers[i].GetOnlyGameObjects(key, ref objects);
                            }
                            else
                            {
                                // Appends by ref. The later tails do not run because go and
                                // objects both stay null, so these components are the final
                                // result.
                                handlers[i].GetComponents(key, ref comps, scope, componentName);
                            }
                        }
                    }
                }

                Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
            }
            else if (SchematicObjectType.SelectedObject == this.type)
            {
                if (Maki.Game.Interactions.Selected != null)
                {
                    go = Maki.Game.Interactions.Selected.gameObject;
                }
            }
            else if (SchematicObjectType.GridRoot == this.type)
            {
                GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(schematic));
                if (grid != null)
                {
                    go = grid.GameObject;
                }
            }
            else if (SchematicObjectType.GridCell == this.type)
            {
                go = this.gridIndex.GetFirstCellObject(schematic);
            }

            if (go != null)
            {
                if (this.useRoot)
                {
                    go = go.transform.root.gameObject;
                }

                if (this.childObject.UseChild)
                {
                    go = this.childObject.GetChild(go);
                }

                //Get component from game object

                comps = new List<Component>();

                // IsSingleScope decides between one named component and every named match, just as
                // in the generic overload.
                if (scope.IsSingleScope())
                {
                    Component comp = go.GetSingle(scope, componentName);
                    if (comp != null)
                    {
                        comps.Add(comp);
                    }
                }
                else
                {
                    Component[] found = go.GetAll(scope, componentName);
                    if (found != null)
                    {
                        comps.AddRange(found);
                    }
                }
            }
            else if (objects != null)
            {
                if (objects.Count > 0)
                {
                    if (this.useRoot)
                    {
                        for (int i = 0; i < objects.Count; i++)
                        {
                            objects[i] = objects[i].transform.root.gameObject;
                        }
                    }

                    if (this.childObject.UseChild)
                    {
                        for (int i = 0; i < objects.Count; i++)
                        {
                            objects[i] = this.childObject.GetChild(objects[i]);
                        }
                    }

                    //Get components from objects
                    comps = objects.Get(scope, componentName);
                }
                //Must be done after For-Loop
                Maki.Pooling.GameObjectLists.Add(objects);
            }

            if (comps == null)
            {
                comps = new List<Component>();
            }

            return comps;
        }

        /// <summary>
        /// Cast forwarder. A call that is not a Schematic becomes null, and the Schematic overload
        /// then adds no handlers.
        /// </summary>
        public void GetObjectVariables(IDataCall call, List<VariableHandler> handlers, ComponentScope scope)
        {
            GetObjectVariables(call as Schematic, handlers, scope);
        }

        /// <summary>
        /// Gets the variable handlers of the object variables components of the selected object.
        /// </summary>
        public void GetObjectVariables(Schematic schematic, List<VariableHandler> handlers, ComponentScope scope)
        {
            // Results are appended to the caller's handlers list and nothing is returned. Handlers
            // taken from ObjectVariablesComponent are skipped when the list already contains them,
            // so repeated calls or overlapping objects do not add duplicates.
            List<GameObject> objects = null;
            GameObject go = null;

            if (schematic != null)
            {
                if (this.type == SchematicObjectType.Actor)
                {
                    objects = schematic.GetActorObject(this.actorID).RemoveAllNull();
                }
                else if (SchematicObjectType.Prefab == this.type)
                {
                    if (prefabID2 == -1)
                    {
                        //We need to loop through all spawned prefabs to get all components
                        objects = schematic.GetSpawnedPrefab(this.prefabID, prefabID2).RemoveAllNull();
                    }
                    else
                    {
                        go = schematic.GetFirstSpawnedPrefab(this.prefabID, prefabID2);
                    }
                }
                else if (SchematicObjectType.Player == this.type)
                {
                    // A player game object takes precedence. The formula-object fallback below is
                    // used only when there is no game object.
                    if (Maki.Game.Player.GameObject != null)
                    {
                        go = Maki.Game.Player.GameObject;
                    }
                    else if (Maki.Game.Player.FormulaObject != null)
                    {
                        // Added without the Contains check used for component handlers, and
                        // without the root or child settings, since there is no game object to
                        // transform.
                        VariableHandler handler = Maki.Game.Player.FormulaObject.ToVariableHandler();
                        if (handler != null)
                        {
                            handlers.Add(handler);
                        }
                    }
                }
                else if (SchematicObjectType.MachineObject == this.type)
                {
                    if (schematic.MachineObject != null)
                    {
                        objects = schematic.MachineObject.Get(schematic).RemoveAllNull();
                    }
                }
                else if (SchematicObjectType.StartingObject == this.type)
                {
                    if (schematic.StartingObject != null)
                    {
                        objects = schematic.StartingObject.Get(schematic).RemoveAllNull();
                    }
                }
                else if (SchematicObjectType.Camera == this.type)
                {
                    Camera camera = schematic.GetCamera();
                    if (camera != null)
                    {
                        go = camera.gameObject;
                    }
                }
                else if (SchematicObjectType.SelectedData == this.type)
                {
                    List<SelectedDataHandler> selectedDataHandlers = this.selectedData.GetHandlers(schematic);

                    if (selectedDataHandlers.Count > 0)
                    {
                        if (this.selectedOnlyGameObjects)
                        {
                            objects = Maki.Pooling.GameObjectLists.Get();
                        }
                        string key = this.selectedData.key.GetValue(schematic);
                        for (int i = 0; i < selectedDataHandlers.Count; i++)
                        {
                            if (selectedDataHandlers[i] != null)
                            {
                                if (this.selectedOnlyGameObjects)
                                {
                                    selectedDataHandlers[i].GetOnlyGameObjects(key, ref objects);
                                }
                                else
                                {
                                    // Handlers write straight into the caller's list by ref. Any
                                    // duplicate filtering on this path is left to
                                    // GetVariableHandlers.
                                    selectedDataHandlers[i].GetVariableHandlers(key, ref handlers, scope);
                                }
                            }
                        }
                    }

                    Maki.Pooling.SelectedDataHandlerLists.Add(selectedDataHandlers);
                }
                else if (SchematicObjectType.SelectedObject == this.type)
                {
                    if (Maki.Game.Interactions.Selected != null)
                    {
                        go = Maki.Game.Interactions.Selected.gameObject;
                    }
                }
                else if (SchematicObjectType.GridRoot == this.type)
                {
                    GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(schematic));
                    if (grid != null)
                    {
                        go = grid.GameObject;
                    }
                }
                else if (SchematicObjectType.GridCell == this.type)
                {
                    go = this.gridIndex.GetFirstCellObject(schematic);
                }
            }

            if (go != null)
            {
                if (this.useRoot)
                {
                    go = go.transform.root.gameObject;
                }

                if (this.childObject.UseChild)
                {
                    go = this.childObject.GetChild(go);
                }

                //Get component from game object
                if (scope.IsSingleScope())
                {
                    // Each component exposes its VariableHandler through Handler, and only the
                    // handler is collected, never the component itself.
                    ObjectVariablesComponent comp = go.GetSingle<ObjectVariablesComponent>(scope);
                    if (comp != null && !handlers.Contains(comp.Handler))
                    {
                        handlers.Add(comp.Handler);
                    }
                }
                else
                {
                    ObjectVariablesComponent[] comps = go.GetAll<ObjectVariablesComponent>(scope);
                    if (comps != null)
                    {
                        for (int i = 0; i < comps.Length; i++)
                        {
                            if (!handlers.Contains(comps[i].Handler))
                            {
                                handlers.Add(comps[i].Handler);
                            }
                        }
                    }
                }
            }
            else if (objects != null)
            {
                // Every object is searched, and one component per object or all of them are taken
                // depending on the scope. Contains keeps each handler in the list only once across
                // all objects.
                if (objects.Count > 0)
                {
                    if (this.useRoot)
                    {
                        for (int i = 0; i < objects.Count; i++)
                        {
                            objects[i] = objects[i].transform.root.gameObject;
                        }
                    }

                    if (this.childObject.UseChild)
                    {
                        for (int i = 0; i < objects.Count; i++)
                        {
                            objects[i] = this.childObject.GetChild(objects[i]);
                        }
                    }

                    //Get components from objects
                    if (scope.IsSingleScope())
                    {
                        //Get components from objects
                        for (int i = 0; i < objects.Count; i++)
                        {
                            ObjectVariablesComponent comp = objects[i].GetSingle<ObjectVariablesComponent>(scope);
                            if (comp != null && !handlers.Contains(comp.Handler))
                            {
                                handlers.Add(comp.Handler);
                            }
                        }
                    }
                    else
                    {
                        //Get components from objects
                        for (int i = 0; i < objects.Count; i++)
                        {
                            ObjectVariablesComponent[] comps = objects[i].GetAll<ObjectVariablesComponent>(scope);
                            if (comps != null)
                            {
                                for (int j = 0; j < comps.Length; j++)
                                {
                                    if (!handlers.Contains(comps[j].Handler))
                                    {
                                        handlers.Add(comps[j].Handler);
                                    }
                                }
                            }
                        }
                    }
                }
                //Must be done after For-Loop
                Maki.Pooling.GameObjectLists.Add(objects);
            }
        }

        /// <summary>
        /// Cast forwarder. A call that is not a Schematic becomes null, so the Schematic overload
        /// adds nothing.
        /// </summary>
        public void GetSelectedData(IDataCall call, List<SelectedDataHandler> handlers, ComponentScope scope)
        {
            GetSelectedData(call as Schematic, handlers, scope);
        }

        /// <summary>
        /// Gets the selected data handlers of the object variables components of the selected object.
        /// </summary>
        public void GetSelectedData(Schematic schematic, List<SelectedDataHandler> handlers, ComponentScope scope)
        {
            List<GameObject> objects = null;
            GameObject go = null;

            if (schematic != null)
            {
                if (this.type == SchematicObjectType.Actor)
                {
                    objects = schematic.GetActorObject(this.actorID).RemoveAllNull();
                }
                else if (SchematicObjectType.Prefab == this.type)
                {
                    if (prefabID2 == -1)
                    {
                        //We need to loop through all spawned prefabs to get all components
                        objects = schematic.GetSpawnedPrefab(this.prefabID, prefabID2).RemoveAllNull();
                    }
                    else
                    {
                        go = schematic.GetFirstSpawnedPrefab(this.prefabID, prefabID2);
                    }
                }
                else if (SchematicObjectType.Player == this.type)
                {
                    if (Maki.Game.Player.GameObject != null)
                    {
                        go = Maki.Game.Player.GameObject;
                    }
                }
                else if (SchematicObjectType.MachineObject == this.type)
                {
                    if (schematic.MachineObject != null)
                    {
                        objects = schematic.MachineObject.Get(schematic).RemoveAllNull();
                    }
                }
                else if (SchematicObjectType.StartingObject == this.type)
                {
                    if (schematic.StartingObject != null)
                    {
                        objects = schematic.StartingObject.Get(schematic).RemoveAllNull();
                    }
                }
                else if (SchematicObjectType.Camera == this.type)
                {
                    Camera camera = schematic.GetCamera();
                    if (camera != null)
                    {
                        go = camera.gameObject;
                    }
                }
                else if (SchematicObjectType.SelectedData == this.type)
                {
                    List<SelectedDataHandler> handlerList = this.selectedData.GetHandlers(schematic);

                    if (handlerList.Count > 0)
                    {
                        // Unlike the other queries, this branch always gathers game objects,
                        // whatever the flag says. The flag only chooses between GetOnlyGameObjects
                        // and GetGameObjects, so the result always comes from components found on
                        // those objects.
                        objects = Maki.Pooling.GameObjectLists.Get();
                        string key = this.selectedData.key.GetValue(schematic);
                        for (int i = 0; i < handlerList.Count; i++)
                        {
                            if (handlerList[i] != null)
                            {
                                if (this.selectedOnlyGameObjects)
                                {
                                    handlerList[i].GetOnlyGameObjects(key, ref objects);
                                }
                                else
                                {
                                    handlerList[i].GetGameObjects(key, ref objects);
                                }
                            }
                        }
                    }

                    Maki.Pooling.SelectedDataHandlerLists.Add(handlerList);
                }
                else if (SchematicObjectType.SelectedObject == this.type)
                {
                    if (Maki.Game.Interactions.Selected != null)
                    {
                        go = Maki.Game.Interactions.Selected.gameObject;
                    }
                }
                else if (SchematicObjectType.GridRoot == this.type)
                {
                    GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(schematic));
                    if (grid != null)
                    {
                        go = grid.GameObject;
                    }
                }
                else if (SchematicObjectType.GridCell == this.type)
                {
                    go = this.gridIndex.GetFirstCellObject(schematic);
                }
            }

            if (go != null)
            {
                if (this.useRoot)
                {
                    go = go.transform.root.gameObject;
                }

                if (this.childObject.UseChild)
                {
                    go = this.childObject.GetChild(go);
                }

                //Get component from game object
                if (scope.IsSingleScope())
                {
                    ObjectVariablesComponent comp = go.GetSingle<ObjectVariablesComponent>(scope);
                    // SelectedData on the component is what gets collected. Contains prevents the
                    // same handler from being added twice when the scope finds components shared
                    // by several lookups.
                    if (comp != null && !handlers.Contains(comp.SelectedData))
                    {
                        handlers.Add(comp.SelectedData);
                    }
                }
                else
                {
                    ObjectVariablesComponent[] comps = go.GetAll<ObjectVariablesComponent>(scope);
                    if (comps != null)
                    {
                        for (int i = 0; i < comps.Length; i++)
                        {
                            if (!handlers.Contains(comps[i].SelectedData))
                            {
                                handlers.Add(comps[i].SelectedData);
                            }
                        }
                    }
                }
            }
            else if (objects != null)
            {
                if (objects.Count > 0)
                {
                    if (this.useRoot)
                    {
                        for (int i = 0; i < objects.Count; i++)
                        {
                            objects[i] = objects[i].transform.root.gameObject;
                        }
                    }

                    if (this.childObject.UseChild)
                    {
                        for (int i = 0; i < objects.Count; i++)
                        {
                            objects[i] = this.childObject.GetChild(objects[i]);
                        }
                    }

                    //Get components from objects
                    if (scope.IsSingleScope())
                    {
                        //Get components from objects
                        for (int i = 0; i < objects.Count; i++)
                        {
                            ObjectVariablesComponent comp = objects[i].GetSingle<ObjectVariablesComponent>(scope);
                            if (comp != null && !handlers.Contains(comp.SelectedData))
                            {
                                handlers.Add(comp.SelectedData);
                            }
                        }
                    }
                    else
                    {
                        //Get components from objects
                        for (int i = 0; i < objects.Count; i++)
                        {
                            // With a scope that is not single, every ObjectVariablesComponent
                            // found in scope on each object contributes its SelectedData, still
                            // filtered through Contains.
                            ObjectVariablesComponent[] comps = objects[i].GetAll<ObjectVariablesComponent>(scope);
                            if (comps != null)
                            {
                                for (int j = 0; j < comps.Length; j++)
                                {
                                    if (!handlers.Contains(comps[j].SelectedData))
                                    {
                                        handlers.Add(comps[j].SelectedData);
                                    }
                                }
                            }
                        }
                    }
                }
                //Must be done after For-Loop
                Maki.Pooling.GameObjectLists.Add(objects);
            }
        }

        /// <summary>
        /// Keeps actorID pointing at the same actor after the actor at index is deleted. For
        /// example, with actorID 3, removing index 1 gives 2, removing index 3 resets it to 0, and
        /// removing index 5 leaves 3.
        /// </summary>
        public void ActorRemoved(int index)
        {
            // Only Actor selections are adjusted. Any other type keeps its actorID unchanged,
            // since no query of that type reads it.
            if (this.type == SchematicObjectType.Actor)
            {
                if (this.actorID == index)
                {
                    this.actorID = 0;
                }
                else if (this.actorID > index)
                {
                    this.actorID--;
                }
            }
        }

        /// <summary>
        /// Same reindexing for prefabs. For example, with prefabID 2, removing index 0 gives 1,
        /// removing index 2 resets it to 0, and removing index 4 leaves 2. Only Prefab selections
        /// change.
        /// </summary>
        public void PrefabRemoved(int index)
        {
            if (SchematicObjectType.Prefab == this.type)
            {
                if (this.prefabID == index)
                {
                    this.prefabID = 0;
                }
                else if (this.prefabID > index)
                {
                    this.prefabID--;
                }
            }
        }

        /// <summary>
        /// Builds a short label from the current type and the fields that type reads.
        /// </summary>
        public override string ToString()
        {
            if (this.type == SchematicObjectType.Actor)
            {
                return "Actor " + this.actorID;
            }
            else if (SchematicObjectType.Prefab == this.type)
            {
                // Example: prefabID 2 with prefabID2 -2 gives "Prefab 2 (Last)". With prefabID2 -1
                // it gives "Prefab 2 (All)", and with prefabID2 0 it gives "Prefab 2 (ID 0)".
                return "Prefab "+ this.prefabID + (prefabID2 == -1 ? " (All)" : prefabID2 == -2 ? " (Last)" : " (ID "+prefabID2+")");
            }
            else if (SchematicObjectType.Player == this.type)
            {
                return "Player";
            }
            else if (SchematicObjectType.MachineObject == this.type)
            {
                return "Machine Object";
            }
            else if (SchematicObjectType.StartingObject == this.type)
            {
                return "Starting Object";
            }
            else if (SchematicObjectType.Camera == this.type)
            {
                return "Camera";
            }
            else if (SchematicObjectType.SelectedData == this.type)
            {
                return this.selectedData.ToString();
            }
            else if (SchematicObjectType.SelectedObject == this.type)
            {
                return "Selected Object";
            }
            else if (SchematicObjectType.GridRoot == this.type)
            {
                return "Grid Root("+this.gridKey.ToString()+")";
            }
            else if (SchematicObjectType.GridCell == this.type)
            {
                // Uses the grid key stored inside gridIndex, so the label names the grid but not
                // the cell.
                return "Grid Cell(" + this.gridIndex.gridKey.ToString() + ")";
            }
            else
            {
                // Fallback for a type value that matches none of the branches above.
                return "";
            }
        }
    }
}
