/*
 * Uses the player's game object, passed through the child object settings, as the actor. It is
 * read from Maki.Game.Player on every call rather than stored at Init.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    [EditorSettingInfo("Player", "The actor is the player.", sortIndex = 2)]
    public class PlayerActorType : BaseActorType
    {
        public PlayerActorType()
        { }
        public override string EditorName
        {
            get
            {
                return "Player";
            }
        }
        /// <summary>
        /// The runtime actor is not consulted here.
        /// </summary>
        public override GameObject GetFirst(SchematicRuntimeActor runtimeActor, Schematic schematic)
        {
            return childObject.GetChild(Maki.Game.Player.GameObject);
        }
        /// <summary>
        /// Returns an empty list when there is no player game object.
        /// </summary>
        public override List<GameObject> Get(SchematicRuntimeActor runtimeActor, Schematic schematic)
        {
            List<GameObject> actors = Maki.Pooling.GameObjectLists.Get();
            if (Maki.Game.Player.GameObject != null)
                actors.Add(childObject.GetChild(Maki.Game.Player.GameObject));
            return actors;
        }
        /// <summary>
        /// The player's object comes first, followed by anything stored in the runtime actor.
        /// </summary>
        public override List<object> GetAllAsObjects(SchematicRuntimeActor runtimeActor, Schematic schematic)
        {
            List<object> objects = Maki.Pooling.ObjectLists.Get();
            if (Maki.Game.Player.GameObject != null)
                objects.Add(childObject.GetChild(Maki.Game.Player.GameObject));
            objects.AddRange(runtimeActor.GameObjects);
            objects.AddRange(runtimeActor.Objects);
            return objects;
        }
    }
}
