/*
 * Uses the machine's own objects as the actor, copying the schematic's MachineObject game objects
 * and objects into the runtime actor at Init.
 */
using System;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    [EditorSettingInfo("Machine Object", "The actor is the machine's game object itself.", sortIndex = 0)]
    public class MachineObjectActorType : BaseActorType
    {
        public MachineObjectActorType()
        { }
        public override string EditorName
        {
            get
            {
                return "Machine Object";
            }
        }
        /// <summary>
        /// Without a machine object the runtime actor is left as it is.
        /// </summary>
        public override void Init(SchematicRuntimeActor runtimeActor, Schematic schematic, int actorIndex)
        {
            if (schematic.MachineObject != null)
            {
                runtimeActor.Set(schematic.MachineObject.GameObjects);
                runtimeActor.Set(schematic.MachineObject.Objects);
            }
        }
    }
}
