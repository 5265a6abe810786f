/*
 * Stops the continued forces or torques held by each selected object's RigidbodyMoverComponent,
 * stepping through the objects the same way as the velocity node. A Runtime walks the list one
 * object per Continue call and passes timeBetween to schematic.StartContinue when it is above
 * zero. is2D only decides which rigidbody type an object must carry for its mover to be stopped.
 * waitBetween chooses whether the schematic continues after the last object or as soon as the
 * first Continue call returns.
 */
using System.Collections.Generic;
using UnityEngine;
using static VeldaRia.Makinom.Maki;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Rigidbody Stop", "Stops adding continued forces or torques to a rigidbody.", "")]
    [NodeInfo("Game Object/Rigidbody")]
    public class RigidbodyStopNode : BaseSchematicNode
    {
        [EditorTitleLabel("Rigidbody Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Time Between (s)", "The time in seconds between stopping on two objects.\nOnly used if greater than 0 and more than one object will be stopped.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Wait Between", "Wait for all objects to stop before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        [EditorSeparator]
        [EditorTitleLabel("Rigidbody Settings")]
        [EditorHelp("Use 2D", "Uses a Rigidbody2D component.\nIf disabled, a normal Rigidbody (3D) component will be used.", "")]
        public bool is2D = false;

        public override void Execute(Schematic schematic)
        {
            var list = usedObject.GetObjects(schematic);
            // The Runtime reads list[index] without a check, so an empty list is pooled and
            // finished here instead.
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
            // For 3D this gives the object text followed by an empty suffix after the colon.
            return usedObject.ToString() + ": " + (is2D ? "2D" : "");
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        public class Runtime : SchematicRuntimeNode<RigidbodyStopNode>
        {
            public Runtime(RigidbodyStopNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
            {
                this.list = list;
                // Evaluated once for the whole run.
                timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            private List<GameObject> list;
            private int index = 0;
            private float timeBetween = 0.0f;

            public override void Continue()
            {
                if (list[index] != null)
                {
                    // Both branches stop the same mover component. An object without the selected
                    // rigidbody type is skipped even if it has the other type.
                    if (settings.is2D)
                    {
                        var rb = list[index].GetComponent<Rigidbody2D>();
                        if (rb != null)
                        {
                            var mover = ComponentHelper.Get<RigidbodyMoverComponent>(list[index]);
                            mover.Stop();
                        }
                    }
                    else
                    {
                        var rb = list[index].GetComponent<Rigidbody>();
                        if (rb != null)
                        {
                            var mover = ComponentHelper.Get<RigidbodyMoverComponent>(list[index]);
                            mover.Stop();
                        }
                    }
                }

                index++;
                // Example with four objects and timeBetween 1: the first stops now, and each of
                // the others is handed to StartContinue with a delay of 1. A delay of 0 or less
                // stops all four within this call through recursion.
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
                    // Clearing the field drops this runtime's hold on the pooled list. Finishing
                    // here only when waitBetween is set avoids a second NodeFinished after the one
                    // in Execute.
                    Maki.Pooling.GameObjectLists.Add(list);
                    list = null;
                    if (settings.waitBetween) { schematic.NodeFinished(settings.next); }
                }
            }
        }
    }
}
