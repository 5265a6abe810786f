/*
 * Actor types decide where a schematic's runtime actor gets its game objects and other objects.
 * Subclasses either fill the SchematicRuntimeActor in Init and let these base getters read it
 * back, or override the getters to look objects up on each call. The base getters read only what
 * is already stored in runtimeActor.GameObjects and runtimeActor.Objects. The lists handed out by
 * Get and GetAllAsObjects are taken from Maki.Pooling.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    public abstract class BaseActorType : BaseTypeData
    {
        public abstract string EditorName { get; }
        /// <summary>
        /// These child object settings are shared by every actor type, and subclasses use them to
        /// swap a found object for one of its children.
        /// </summary>
        [EditorHelp("Child Object", "A child object of the game object is used as actor object.", "")]
        [EditorSeparator()]
        public ChildObjectSettings childObject = new ChildObjectSettings();

        public virtual bool EditorSelectGameObject
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// After the base load, any data under the "childName" key is passed on to
        /// childObject.Upgrade.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            childObject.Upgrade(data, "childName");
        }
        public virtual void Init(SchematicRuntimeActor runtimeActor, Schematic schematic, int actorIndex)
        { }
        public virtual void Find(SchematicRuntimeActor runtimeActor, GameObject user, Schematic schematic)
        { }

        /// <summary>
        /// Returns the first non-null entry of GameObjects. Only when there is none does it try
        /// Objects, converting each with ComponentHelper.ToGameObject and returning the first one
        /// that converts. Returns null when neither list yields an object.
        /// </summary>
        public virtual GameObject GetFirst(SchematicRuntimeActor runtimeActor, Schematic schematic)
        {
            for (int f = 0; f < runtimeActor.GameObjects.Count; f++)
                if (runtimeActor.GameObjects[f] != null)
                    return runtimeActor.GameObjects[f];
            for (int f = 0; f < runtimeActor.Objects.Count; f++)
            {
                GameObject cast = ComponentHelper.ToGameObject(runtimeActor.Objects[f]);
                if (cast != null)
                    return cast;
            }
            return null;
        }
        /// <summary>
        /// Unlike GetFirst, GameObjects are copied as they are, null entries included; only the
        /// converted Objects are checked for null.
        /// </summary>
        public virtual List<GameObject> Get(SchematicRuntimeActor runtimeActor, Schematic schematic)
        {
            List<GameObject> actors = Maki.Pooling.GameObjectLists.Get();
            actors.AddRange(runtimeActor.GameObjects);
            for (int f = 0; f < runtimeActor.Objects.Count; f++)
            {
                GameObject cast = ComponentHelper.ToGameObject(runtimeActor.Objects[f]);
                if (cast != null)
                    actors.Add(cast);
            }
            return actors;
        }
        public virtual List<object> GetObjects(SchematicRuntimeActor runtimeActor, Schematic schematic)
        {
            return null;
        }

        /// <summary>
        /// Game objects come first, followed by the raw objects without any conversion.
        /// </summary>
        public virtual List<object> GetAllAsObjects(SchematicRuntimeActor runtimeActor, Schematic schematic)
        {
            List<object> objects = Maki.Pooling.ObjectLists.Get();
            objects.AddRange(runtimeActor.GameObjects);
            objects.AddRange(runtimeActor.Objects);
            return objects;
        }
    }
}
