/*
 * Takes the actor from the scene object assigned at this actor's index in the actor array of the
 * machine component that started the schematic.
 */
using System;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    [EditorSettingInfo("Game Object", "The actor is a game object in the scene, selected in the machine component using this schematic.")]
    public class GameObjectActorType : BaseActorType
    {
        public GameObjectActorType()
        { }
        public override string EditorName
        {
            get
            {
                return "Game Object (Scene)";
            }
        }
        public override bool EditorSelectGameObject
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// This only applies when the starter is a BaseMachineComponent. An index past the end of
        /// the array, or an empty slot, leaves the runtime actor unchanged.
        /// </summary>
        public override void Init(SchematicRuntimeActor runtimeActor, Schematic schematic, int actorIndex)
        {
            BaseMachineComponent cast = schematic.Starter as BaseMachineComponent;
            if (cast != null && actorIndex < cast.actor.Length && cast.actor[actorIndex] != null)
                runtimeActor.Set(cast.actor[actorIndex].actor);
        }
    }
}
