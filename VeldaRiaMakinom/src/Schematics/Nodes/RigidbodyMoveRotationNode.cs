/*
 * Rotates the Rigidbody or Rigidbody2D on each selected game object by calling MoveRotation. With
 * Use 2D a single float angle is used; otherwise a Vector3 of Euler angles is turned into a
 * quaternion, and the editor conditions show only the matching field. Execute hands the pooled
 * object list to a Runtime that visits objects in order with an optional Time Between delay and
 * returns the list to the pool after the last one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Rigidbody Move Rotation", "Rotates a rigidbody using Rigidbody.MoveRotation.", "")]
    [NodeInfo(new string[] { "Game Object/Rigidbody", "Movement/Rotation" })]
    public class RigidbodyMoveRotationNode : BaseSchematicNode
    {
        // 2D Rotation Variables
        [EditorHelp("Rotation", "The value used for the rotation.", "")]
        [EditorSeparator]
        [EditorCondition("is2D", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> rotation2D;

        // Object Variables
        [EditorTitleLabel("Rigidbody Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Time Between (s)", "The time in seconds between adding force to two objects.\n" +
            "Only used if greater than 0 and more than one object will add force.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Wait Between", "Wait for all objects to start adding force before executing the next node.\n" +
            "If disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        // Also decides which rotation field is read: rotation2D when on, rotation when off.
        [EditorHelp("Use 2D", "Uses a Rigidbody2D component.\n" +
            "If disabled, a normal Rigidbody (3D) component will be used.", "")]
        [EditorSeparator]
        public bool is2D = false;

        // Rotation Variables
        [EditorSeparator]
        [EditorTitleLabel("Rotation")]
        [EditorCondition("is2D", false)]
        [EditorEndCondition]
        [EditorAutoInit]
        public Vector3Value<SchematicObjectSelection> rotation = new Vector3Value<SchematicObjectSelection>();

        // Functions
        public override void Execute(Schematic schematic)
        {
            // Pooled list; returned below if empty, otherwise by the runtime.
            List<GameObject> list = usedObject.GetObjects(schematic);

            if (list.Count > 0)
            {
                // The first object is rotated before this returns.
                new Runtime(this, schematic, list).Continue();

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
            // Only the field used by the current mode appears in the label.
            return this.usedObject.ToString() + ": " + (this.is2D ? rotation2D.ToString() + " 2D" : rotation.ToString());
        }

        // Editor Functions
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        // Runtime
        public class Runtime : SchematicRuntimeNode<RigidbodyMoveRotationNode>
        {
            private List<GameObject> list = null;
            private int index = 0;
            private float timeBetween = 0;

            public Runtime(RigidbodyMoveRotationNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
            {
                this.list = list;

                // Read once when the runtime starts.
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            public override void Continue()
            {
                // Null entries are skipped but still advance the index.
                if (list[this.index] != null)
                {
                    if (settings.is2D)
                    {
                        // Only the object itself is searched; objects without the matching
                        // component are left as they are.
                        Rigidbody2D rigidbody = list[this.index].GetComponent<Rigidbody2D>();
                        if (rigidbody != null)
                        {
                            // The rotation value is evaluated again for each object and passed to
                            // Rigidbody2D as one angle in degrees.
                            rigidbody.MoveRotation(this.settings.rotation2D.GetValue(this.schematic));
                        }
                    }
                    else
                    {
                        Rigidbody rigidbody = list[this.index].GetComponent<Rigidbody>();
                        if (rigidbody != null)
                        {
                            // Quaternion.Euler reads the vector as degrees around the x, y and z
                            // axes; for example, (0, 90, 0) gives a quarter turn around y.
                            rigidbody.MoveRotation(Quaternion.Euler(this.settings.rotation.GetValue(this.schematic)));
                        }
                    }
                }

                this.index++;
                // A positive delay passes this runtime to StartContinue; otherwise Continue
                // recurses at once, so all objects are rotated within one call.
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
                    // The list goes back to the pool, and the reference is cleared so this runtime
                    // cannot use it again.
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
