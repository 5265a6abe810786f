/*
 * Moves the Rigidbody or Rigidbody2D on each selected game object to a position by calling
 * MovePosition. Execute hands the pooled object list to a Runtime that visits the objects in
 * order, optionally waiting Time Between seconds between them, and returns the list to the pool
 * after the last one. The position value is evaluated again for each object, and Use 2D decides
 * which component type is looked up.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Rigidbody Move Position", "Moves a rigidbody to a position using Rigidbody.MovePosition.", "")]
    [NodeInfo(new string[] { "Game Object/Rigidbody", "Movement/Movement" })]
    public class RigidbodyMovePositionNode : BaseSchematicNode
    {
        // Object Variables
        [EditorTitleLabel("Rigidbody Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Time Between (s)", "The time in seconds between adding force to two objects.\n" +
            "Only used if greater than 0 and more than one object will add force.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Wait Between", "Wait for all objects to start adding force before executing the next node.\n" +
            "If disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        [EditorHelp("Use 2D", "Uses a Rigidbody2D component - only X and Y axis of the position vector will be used.\n" +
            "If disabled, a normal Rigidbody (3D) component will be used.", "")]
        [EditorSeparator]
        public bool is2D = false;

        // Positioning Variables
        [EditorSeparator]
        [EditorTitleLabel("Position")]
        public Vector3Value<SchematicObjectSelection> position = new Vector3Value<SchematicObjectSelection>();

        // Functions
        public override void Execute(Schematic schematic)
        {
            // Pooled list; returned below if empty, otherwise the runtime takes ownership of it.
            List<GameObject> list = usedObject.GetObjects(schematic);

            if (list.Count > 0)
            {
                // The first object is moved synchronously, before the Wait Between check decides
                // who reports completion.
                new Runtime(this, schematic, list).Continue();

                if (!this.waitBetween)
                {
                    schematic.NodeFinished(this.next);
                }
            }
            else
            {
                // Empty lists never reach a runtime, so they are pooled here.
                Maki.Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(this.next);
            }
        }

        public override string GetNodeDetails()
        {
            return this.usedObject.ToString() + ": " + position.ToString() +  (this.is2D ? " 2D" : "");
        }

        // Editor Functions
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        // Runtime
        public class Runtime : SchematicRuntimeNode<RigidbodyMovePositionNode>
        {
            private List<GameObject> list = null;
            private int index = 0;
            private float timeBetween = 0;

            public Runtime(RigidbodyMovePositionNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
            {
                this.list = list;

                // Read once at the start and reused for every gap between objects.
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            public override void Continue()
            {
                // Null entries are skipped but still advance the index.
                if (list[this.index] != null)
                {
                    if (settings.is2D)
                    {
                        // Only the object itself is searched; a rigidbody on a child is not found,
                        // and objects without one are left untouched.
                        Rigidbody2D rigidbody = list[this.index].GetComponent<Rigidbody2D>();
                        if (rigidbody != null)
                        {
                            // The Vector3 converts implicitly to Vector2, so the z component is
                            // dropped.
                            rigidbody.MovePosition(this.settings.position.GetValue(this.schematic));
                        }
                    }
                    else
                    {
                        Rigidbody rigidbody = list[this.index].GetComponent<Rigidbody>();
                        if (rigidbody != null)
                        {
                            // The position is evaluated per object rather than once for the node.
                            rigidbody.MovePosition(this.settings.position.GetValue(this.schematic));
                        }
                    }
                }

                this.index++;
                // A positive delay passes this runtime to StartContinue; otherwise Continue
                // recurses immediately.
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
                    // The list returns to the pool and the runtime drops its reference.
                    Maki.Pooling.GameObjectLists.Add(this.list);
                    this.list = null;

                    // With Wait Between off, Execute has already continued to the next node.
                    if (this.settings.waitBetween)
                    {
                        this.schematic.NodeFinished(this.settings.next);
                    }
                }
            }
        }
    }
}
