/*
 * Uses the object that started the schematic as the actor, copying the StartingObject's game
 * objects and objects into the runtime actor at Init.
 */
using System;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    [EditorSettingInfo("Starting Object", "The actor is the object that started the machine (e.g. stepped into the trigger).", sortIndex = 1)]
    public class StartingObjectActorType : BaseActorType
    {
        public StartingObjectActorType()
        { }
        public override string EditorName
        {
            get
            {
                return "Starting Object";
            }
        }
        /// <summary>
        /// Without a starting object the runtime actor is left as it is.
        /// </summary>
        public override void Init(SchematicRuntimeActor runtimeActor, Schematic schematic, int actorIndex)
        {
            if (schematic.StartingObject != null)
            {
                runtimeActor.Set(schematic.StartingObject.GameObjects);
                runtimeActor.Set(schematic.StartingObject.Objects);
            }
        }
    }
}
