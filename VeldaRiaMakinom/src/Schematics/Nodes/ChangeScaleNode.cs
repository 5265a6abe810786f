/*
 * Sets or fades the local scale of every selected game object to one configured vector. Execute
 * collects the objects and hands them to a Runtime, which walks the list one object at a time,
 * optionally pausing between objects, and returns the list to the pool after the last one. Whether
 * the next node runs after the first object, after the last object, or after the last fade ends
 * depends on waitBetween, fade and wait together.
 */
using VeldaRia.Makinom.Components;
using static VeldaRia.Makinom.Maki;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Change Scale", @"Sets or fades the scale of a game object.", "")]
    [NodeInfo("Movement/Movement")]
    public class ChangeScaleNode : BaseSchematicNode
    {
        [EditorHelp("Time (s)", "The time in seconds used to scale.", "")]
        [EditorCondition("fade", true)]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> timeValue;

        [EditorEndCondition]
        [EditorAutoInit]
        public Interpolation interpolation;

        [EditorTitleLabel("Scaling Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Time Between (s)", @"The time in seconds between scaling two objects.
Only used if greater than 0 and more than one object will be scaled.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();

        [EditorHelp("Wait Between", @"Wait for all objects to start scaling before executing the next node.
If disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;
        
        [EditorSeparator]
        [EditorTitleLabel("Scale")]
        public Vector3Value<SchematicObjectSelection> scale = new Vector3Value<SchematicObjectSelection>(Vector3.one);

        [EditorHelp("Fade Scale", @"The scale is changed over time to the new scale.
If disabled, the object's scale is set to the new scale immediately.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Fade Settings")]
        public bool fade = false;

        [EditorHelp("Wait", "Wait until the scaling has finished before the next node is executed.", "")]
        [EditorCondition("waitBetween", true)]
        [EditorEndCondition]
        public bool wait = false;

        public ChangeScaleNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            var list = usedObject.GetObjects(schematic);

            // An empty selection has nothing to scale, so the list goes back to the pool here and
            // the node finishes without creating a Runtime.
            if (list.Count > 0)
            {
                new Runtime(this, schematic, list).Continue(); ;

                // With waitBetween off, the Runtime never calls NodeFinished, so this is the only
                // place the flow moves on. When timeBetween is 0 or less, Continue has already
                // recursed through every object before this check.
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
            return usedObject.ToString() + ": " +
                (fade ? "Fade " + timeValue.ToString() + (wait ? "s (wait) " : "s ") : "Set ") +
                scale.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.movementNodeColor;
            }
        }

        /// <summary>
        /// Each Execute creates its own Runtime, so the list, index and resolved times live here
        /// rather than on the shared node settings.
        /// </summary>
        public class Runtime : SchematicRuntimeNode<ChangeScaleNode>
        {
            private List<GameObject> list;
            private int index = 0;
            private float time = 0;
            private float timeBetween = 0;

            public Runtime(ChangeScaleNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
            {
                this.list = list;
                // Both times are resolved once, so every object uses the same fade time and
                // spacing.
                this.time = this.settings.fade ? this.settings.timeValue.GetValue(schematic) : 0.0f;
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            public override void Continue()
            {
                // Null or destroyed entries are skipped, but they still advance the index and take
                // part in the spacing.
                if (list[index] != null)
                {
                    if (settings.fade)
                    {
                        ScalerComponent scaler = ComponentHelper.Get<ScalerComponent>(list[index]);
                        scaler.Scale(list[index].transform, time, settings.scale.GetValue(schematic), settings.interpolation, schematic.GetDeltaTime, schematic.InPause);
                    }
                    else
                    {
                        list[index].transform.localScale = settings.scale.GetValue(schematic);
                    }
                }

                index++;

                // Example: with 3 objects and timeBetween 0.5, the second object starts 0.5 s and
                // the third 1 s after the node; with 0 or less, the recursive call handles the
                // rest at once.
                if (index < list.Count)
                {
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

                    if (settings.waitBetween)
                    {
                        if (settings.fade && settings.wait)
                        {
                            // The wait is counted from the start of the last object's fade. For
                            // example, with time 2 and the last object started at 1 s, the next
                            // node runs at 3 s.
                            schematic.StartTime(time, settings.next);
                        }
                        else
                        {
                            schematic.NodeFinished(settings.next);
                        }
                    }
                }
            }
        }
    }
}
