/*
 * Reads actors from selected data. The selectedData setting supplies the schematic's handlers and
 * a key, and each handler is asked for the game objects or objects stored under that key. Results
 * are gathered handler by handler in list order, and the handler list is given back to
 * Maki.Pooling after use. onlyGameObjects limits the results to game objects that were stored as
 * such.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    [EditorSettingInfo("Selected Data", "The actor is stored in selected data.")]
    public class SelectedDataActorType : BaseActorType
    {
        public SelectedDataActorType()
        { }
        public override string EditorName
        {
            get
            {
                return "Selected Data (" + selectedData.key.ToString() + ")";
            }
        }
        public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
        [EditorHelp("Only Game Objects", "Only use actual stored game objects, e.g. game objects of stored components will not be used.", "")]
        public bool onlyGameObjects = false;

        /// <summary>
        /// Returns the first non-null game object, stopping at the first handler that yields one.
        /// Returns null when none do.
        /// </summary>
        public override GameObject GetFirst(SchematicRuntimeActor runtimeActor, Schematic schematic)
        {
            GameObject go = null;
            List<SelectedDataHandler> list = selectedData.GetHandlers(schematic);
            if (list.Count > 0)
            {
                // The key is evaluated once and then used for every handler.
                string key = selectedData.key.GetValue(schematic);
                for (int f = 0; f < list.Count; f++)
                    if (list[f] != null)
                    {
                        go = onlyGameObjects ? list[f].GetOnlyGameObject(key) : list[f].GetGameObject(key);
                        if (go != null)
                            break;
                    }
            }
            // The handler list goes back to the pool whether or not anything was found.
            Maki.Pooling.SelectedDataHandlerLists.Add(list);
            return go;
        }
        /// <summary>
        /// Every handler appends into the same pooled result list.
        /// </summary>
        public override List<GameObject> Get(SchematicRuntimeActor runtimeActor, Schematic schematic)
        {
            List<GameObject> actors = Maki.Pooling.GameObjectLists.Get();
            List<SelectedDataHandler> list = selectedData.GetHandlers(schematic);
            if (list.Count > 0)
            {
                string key = selectedData.key.GetValue(schematic);
                for (int f = 0; f < list.Count; f++)
                    if (list[f] != null)
                    {
                        if (onlyGameObjects)
                            list[f].GetOnlyGameObjects(key, ref actors);
                        else
                            list[f].GetGameObjects(key, ref actors);
                    }
            }
            Maki.Pooling.SelectedDataHandlerLists.Add(list);
            return actors;
        }
        /// <summary>
        /// Collects from the handlers first, then appends the game objects and objects stored in
        /// the runtime actor.
        /// </summary>
        public override List<object> GetAllAsObjects(SchematicRuntimeActor runtimeActor, Schematic schematic)
        {
            List<object> objects = Maki.Pooling.ObjectLists.Get();
            List<SelectedDataHandler> list = selectedData.GetHandlers(schematic);
            if (list.Count > 0)
            {
                string key = selectedData.key.GetValue(schematic);
                for (int f = 0; f < list.Count; f++)
                    if (list[f] != null)
                    {
                        if (onlyGameObjects)
                        {
                            // This temporary pooled list is copied into the result and given back
                            // straight away.
                            List<GameObject> go = Maki.Pooling.GameObjectLists.Get();
                            list[f].GetOnlyGameObjects(key, ref go);
                            objects.AddRange(go);
                            Maki.Pooling.GameObjectLists.Add(go);
                        }
                        else
                        {
                            // A handler that returns null for the key adds nothing.
                            List<object> newObjects = list[f].Get(key);
                            if (newObjects != null)
                                objects.AddRange(newObjects);
                        }
                    }
            }
            Maki.Pooling.SelectedDataHandlerLists.Add(list);
            objects.AddRange(runtimeActor.GameObjects);
            objects.AddRange(runtimeActor.Objects);
            return objects;
        }
    }
}
