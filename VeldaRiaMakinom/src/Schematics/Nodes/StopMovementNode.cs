/*
 * Stops the MoverComponent movement on each selected object, one object per Continue call of a
 * Runtime, optionally spaced by timeBetween. Execute returns an empty list straight to the pool;
 * otherwise the Runtime releases the list after the last object. The next node runs once the last
 * object is stopped when waitBetween is on, or right after the first one when it is off.
 */
using VeldaRia.Makinom.Components;
using static VeldaRia.Makinom.Maki;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Stop Movement", "Stops movement from 'Change Position', 'Move Into Direction' and 'Curve Move' nodes.", "")]
    [NodeInfo("Movement/Movement")]
    public class StopMovementNode : BaseSchematicNode
    {
        [EditorTitleLabel("Stopping Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Time Between (s)", @"The time in seconds between stopping two objects.
Only used if greater than 0 and more than one object will be stopped.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();

        [EditorHelp("Wait Between", @"Wait for all objects to stop moving before executing the next node.
If disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        public StopMovementNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            var list = usedObject.GetObjects(schematic);

            if (list.Count > 0)
            {
                new Runtime(this, schematic, list).Continue();

                // With timeBetween 0 or less, the recursion stops every object before this check,
                // so both settings then behave the same.
                if (!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(next);
            }
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.movementNodeColor;
            }
        }

        public class Runtime : SchematicRuntimeNode<StopMovementNode>
        {
            private List<GameObject> list;
            private int index = 0;
            private float timeBetween = 0;

            public Runtime(StopMovementNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
            {
                this.list = list;
                // Resolved once, so every gap between objects uses the same value.
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            public override void Continue()
            {
                // Null or destroyed entries are skipped but still advance the index and count
                // toward the spacing.
                if (list[index] != null)
                {
                    ComponentHelper.Get<MoverComponent>(list[index]).StopMoving();
                }

                index++;

                if (index < list.Count)
                {
                    // Example: 4 objects with timeBetween 0.25 are stopped at 0, 0.25, 0.5 and
                    // 0.75 s.
                    if (timeBetween > 0.0f)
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
                    Pooling.GameObjectLists.Add(list);
                    list = null;

                    // No extra wait is added here; the node finishes as soon as the last object
                    // has been handled.
                    if (settings.waitBetween)
                    {
                        schematic.NodeFinished(settings.next);
                    }
                }
            }
        }
    }
}
