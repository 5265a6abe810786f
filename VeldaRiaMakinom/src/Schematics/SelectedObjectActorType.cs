/*
 * Uses the currently selected interaction object as the actor, passing its game object through the
 * child object settings. Nothing is stored at Init, so each call sees the selection as it is at
 * that moment.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    [EditorSettingInfo("Selected Object", "The actor is the currently selected object.")]
    public class SelectedObjectActorType : BaseActorType
    {
        public SelectedObjectActorType()
        { }
        public override string EditorName
        {
            get
            {
                return "Selected Object";
            }
        }
        public override GameObject GetFirst(SchematicRuntimeActor runtimeActor, Schematic schematic)
        {
            // The result is null when nothing is selected; GetChild is only called on an actual
            // object.
            GameObject first = Maki.Game.Interactions.Selected != null ? Maki.Game.Interactions.Selected.gameObject : null;
            if (first != null)
                first = childObject.GetChild(first);
            return first;
        }
        public override List<GameObject> Get(SchematicRuntimeActor runtimeActor, Schematic schematic)
        {
            List<GameObject> actors = Maki.Pooling.GameObjectLists.Get();
            // Returns an empty list when nothing is selected.
            if (Maki.Game.Interactions.Selected != null)
                actors.Add(childObject.GetChild(Maki.Game.Interactions.Selected.gameObject));
            return actors;
        }
        /// <summary>
        /// The selected object comes first, followed by anything stored in the runtime actor.
        /// </summary>
        public override List<object> GetAllAsObjects(SchematicRuntimeActor runtimeActor, Schematic schematic)
        {
            List<object> objects = Maki.Pooling.ObjectLists.Get();
            if (Maki.Game.Interactions.Selected != null)
                objects.Add(childObject.GetChild(Maki.Game.Interactions.Selected.gameObject));
            objects.AddRange(runtimeActor.GameObjects);
            objects.AddRange(runtimeActor.Objects);
            return objects;
        }
    }
}
