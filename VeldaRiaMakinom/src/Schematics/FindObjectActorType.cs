/*
 * Locates actor objects in the scene through a SchematicFindObjectSetting and stores them in the
 * runtime actor. The search runs in Init, using the machine object's first game object as the
 * origin. The getters repeat the search lazily only while nothing is stored and no search has been
 * recorded, and then defer to the base getters.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    [EditorSettingInfo("Find Object", "The actor will search for a game object in the scene when starting the schematic.")]
    public class FindObjectActorType : BaseActorType
    {
        public FindObjectActorType()
        { }
        public override string EditorName
        {
            get
            {
                // The label is "Find " plus the name, with " (All)" appended when
                // findObject.multiple is set.
                return "Find " + findObject.name.ToString() + (findObject.multiple ? " (All)" : "");
            }
        }
        public SchematicFindObjectSetting findObject = new SchematicFindObjectSetting();

        public override void Init(SchematicRuntimeActor runtimeActor, Schematic schematic, int actorIndex)
        {
            if (schematic.MachineObject != null)
                Find(runtimeActor, schematic.MachineObject.GetFirst(schematic), schematic);
            else
                Find(runtimeActor, null, schematic);
        }
        /// <summary>
        /// Earlier results are cleared first, so repeated calls replace the list rather than append
        /// to it. The search origin is the user's position, or Vector3.zero when there is no user.
        /// </summary>
        public override void Find(SchematicRuntimeActor runtimeActor, GameObject user, Schematic schematic)
        {
            if (runtimeActor.GameObjects.Count > 0)
                runtimeActor.GameObjects.Clear();
            findObject.Find(user != null ? user.transform.position : Vector3.zero, schematic, runtimeActor.GameObjects);
            if (childObject.UseChild)
            {
                // Each non-null result is replaced in place by its child object; null entries stay
                // as they are.
                for (int f = 0; f < runtimeActor.GameObjects.Count; f++)
                    if (runtimeActor.GameObjects[f] != null)
                        runtimeActor.GameObjects[f] = childObject.GetChild(runtimeActor.GameObjects[f]);
            }
            // The flag is set even when nothing was found, so the getters below don't search again
            // on every call.
            runtimeActor.Searched = true;
        }

        public override GameObject GetFirst(SchematicRuntimeActor runtimeActor, Schematic schematic)
        {
            // Searches lazily when the actors are read before any search has filled them.
            if (runtimeActor.GameObjects.Count == 0 && !runtimeActor.Searched)
                Find(runtimeActor, schematic.MachineObject != null ? schematic.MachineObject.GetFirst(schematic) : null, schematic);
            return base.GetFirst(runtimeActor, schematic);
        }
        public override List<GameObject> Get(SchematicRuntimeActor runtimeActor, Schematic schematic)
        {
            if (runtimeActor.GameObjects.Count == 0 && !runtimeActor.Searched)
                Find(runtimeActor, schematic.MachineObject != null ? schematic.MachineObject.GetFirst(schematic) : null, schematic);
            return base.Get(runtimeActor, schematic);
        }
        public override List<object> GetAllAsObjects(SchematicRuntimeActor runtimeActor, Schematic schematic)
        {
            if (runtimeActor.GameObjects.Count == 0 && !runtimeActor.Searched)
                Find(runtimeActor, schematic.MachineObject != null ? schematic.MachineObject.GetFirst(schematic) : null, schematic);
            // Gives the same result as the base, built after the lazy search.
            List<object> objects = Maki.Pooling.ObjectLists.Get();
            objects.AddRange(runtimeActor.GameObjects);
            objects.AddRange(runtimeActor.Objects);
            return objects;
        }
    }
}
