/*
 * Sets each selected game object visible or invisible through ComponentHelper.SetVisible. Execute
 * passes the pooled object list to a Runtime, which visits the objects in order, either in one
 * call chain or with Time Between seconds between objects, and then returns the list to the pool.
 * The node reports itself finished right after the runtime starts when Wait Between is off, or
 * after the last object when it is on.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Object Visible", "Sets a game object visible or invisible.\n" +
        "This is done by setting every Renderer and Projector component of the game object (and all of it's children) active or inactive.", "")]
    [NodeInfo(new string[] { "Game Object/Game Object", "Game Object/Renderer" })]
    public class ObjectVisibleNode : BaseSchematicNode
    {
        // Variables
        [EditorHelp("Set Visible", "If enabled, the game object will be set visible.\n" +
            "If disabled, the game object will be set invisible.", "")]
        public bool setVisible = false;

        // Object Variables
        [EditorSeparator]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Time Between (s)", "The time in seconds between activating two objects.\n" +
            "Only used if greater than 0 and more than one object will be used.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Wait Between", "Wait for all objects to activate before executing the next node.\n" +
            "If disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        // Functions
        public override void Execute(Schematic schematic)
        {
            // Pooled list; an empty one is returned below, otherwise the runtime takes ownership
            // of it.
            List<GameObject> list = this.usedObject.GetObjects(schematic);
            if (list.Count > 0)
            {
                // The first object is changed before the Wait Between check runs.
                new Runtime(this, schematic, list).Continue();

                // Completion is reported in one place only: here, or by the runtime after its last
                // object.
                if (!this.waitBetween)
                {
                    schematic.NodeFinished(this.next);
                }
            }
            else
            {
                Maki.Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(this.next);
            }
        }

        public override string GetNodeDetails()
        {
            return this.usedObject.ToString() + ": " + (this.setVisible ? "Visible" : "Invisible");
        }

        // Editor Functions
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        // Runtime
        public class Runtime : SchematicRuntimeNode<ObjectVisibleNode>
        {
            /// <summary>
            /// Objects to change, owned by this runtime until it returns them to the pool.
            /// </summary>
            private List<GameObject> list = null;
            private int index = 0;
            private float timeBetween = 0;

            public Runtime(ObjectVisibleNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
            {
                this.list = list;

                // Evaluated once for the whole walk.
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            public override void Continue()
            {
                // Null entries are skipped but still advance the index.
                if (list[this.index] != null)
                {
                    // The same Set Visible flag applies to every object.
                    ComponentHelper.SetVisible(this.list[this.index], this.settings.setVisible);
                }

                this.index++;
                // A positive delay passes this runtime to StartContinue; zero or a negative value
                // makes Continue recurse at once.
                if (this.index < this.list.Count)
                {
                    if (this.timeBetween > 0)
                    {
                        this.schematic.StartContinue(this.timeBetween, this);
                    }
                    else
                    {
                        this.Continue();
                    }
                }
                else
                {
                    // The list goes back to the pool before the reference is dropped.
                    Maki.Pooling.GameObjectLists.Add(this.list);
                    this.list = null;
                    if (this.settings.waitBetween)
                    {
                        this.schematic.NodeFinished(this.settings.next);
                    }
                }
            }
        }
    }
}
