/*
 * Sets the linear velocity of each selected object's Rigidbody, or of its Rigidbody2D when no 3D
 * body is found, and can space the objects apart in time. Execute builds a Runtime that owns the
 * object list and walks it one index per Continue call, either straight away or later through
 * schematic.StartContinue. waitBetween decides whether the schematic moves on after the last
 * object is done or as soon as the first Continue call returns.
 */
using System.Collections.Generic;
using UnityEngine;
using static VeldaRia.Makinom.Maki;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Rigidbody Change Velocity", "Changes the velocity of a 'Rigidbody' (or 'Rigidbody2D').", "")]
    [NodeInfo("Game Object/Rigidbody")]
    public class RigidbodyChangeVelocityNode : BaseSchematicNode
    {
        [EditorTitleLabel("Rigidbody Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Time Between (s)", "The time in seconds between adding explosion force to two objects.\nOnly used if greater than 0 and more than one object will be forced.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Wait Between", "Wait for all objects to start adding force before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        [EditorSeparator]
        [EditorTitleLabel("Velocity")]
        public Vector3Value<SchematicObjectSelection> velocity = new Vector3Value<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            var list = usedObject.GetObjects(schematic);
            // An empty list never reaches Runtime, whose Continue reads list[index] without a
            // bounds check; it is pooled here and the node finishes at once.
            if (list.Count > 0)
            {
                new Runtime(this, schematic, list).Continue();
                if (!waitBetween) { schematic.NodeFinished(next); }
            }
            else
            {
                Maki.Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(next);
            }
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + velocity.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        public class Runtime : SchematicRuntimeNode<RigidbodyChangeVelocityNode>
        {
            public Runtime(RigidbodyChangeVelocityNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
            {
                this.list = list;
                // The delay is read once per run, while the velocity is read again for every
                // object in Continue.
                timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            private List<GameObject> list;
            private int index = 0;
            private float timeBetween = 0.0f;

            public override void Continue()
            {
                if (list[index] != null)
                {
                    var rb3d = list[index].GetComponent<Rigidbody>();
                    if (rb3d != null)
                    {
                        rb3d.velocity = settings.velocity.GetValue(schematic);
                    }
                    else
                    {
                        var rb2d = list[index].GetComponent<Rigidbody2D>();
                        if (rb2d != null)
                        {
                            rb2d.velocity = settings.velocity.GetValue(schematic);
                        }
                    }
                }

                index++;
                // Example with three objects and timeBetween 0.5: the first is set at once, and
                // each further object is handed to StartContinue with a delay of 0.5. With a delay
                // of 0 or less, Continue calls itself and all three are set within this call.
                if (index < list.Count)
                {
                    if (timeBetween > 0)
                    {
                        schematic.StartContinue(timeBetween, this);
                    }
                    else
                    {
                        Continue();
                    }
                }
                else
                {
                    // The list is pooled and the field cleared so this runtime no longer holds it.
                    // Only then does the node finish, and only when waitBetween is set, because
                    // otherwise Execute has already finished it.
                    Maki.Pooling.GameObjectLists.Add(list);
                    list = null;
                    if (settings.waitBetween) { schematic.NodeFinished(settings.next); }
                }
            }
        }
    }
}
