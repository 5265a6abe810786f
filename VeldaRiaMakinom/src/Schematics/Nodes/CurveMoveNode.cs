/*
 * Moves each selected object through its MoverComponent along up to three animation curves, one
 * per axis. Execute hands the object list to a Runtime, which first works out the curve length and
 * the total move time, then starts one object per Continue call, spacing them by timeBetween when
 * that is positive. After the last object the pooled list is released. If waitBetween is on, the
 * next node then runs either at once or after moveTime when wait is set; if waitBetween is off,
 * Execute moves on right after the first object starts.
 */
using VeldaRia.Makinom.Components;
using static VeldaRia.Makinom.Maki;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Curve Move", @"Moves a game object using curves.
The curve values are added to the game object's original position at the start of the node.
Only the axes that are enabled will be influenced by the curve move.", "")]
    [NodeInfo("Movement/Movement")]
    public class CurveMoveNode : BaseSchematicNode
    {
        [EditorHelp("Move Time (s)", @"The time in seconds used to move the game object.
The curve's time will be scaled by the defined time, using the highest curve time as base.", "")]
        [EditorCondition("useMoveTime", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> moveTimeValue;

        [EditorHelp("X-Axis Curve", "Define the curve used for the X-axis.", "")]
        [EditorCondition("xMove", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public AnimationCurve xCurve;

        [EditorHelp("Y-Axis Curve", "Define the curve used for the Y-axis.", "")]
        [EditorCondition("yMove", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public AnimationCurve yCurve;

        [EditorHelp("Z-Axis Curve", "Define the curve used for the Z-axis.", "")]
        [EditorCondition("zMove", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public AnimationCurve zCurve;

        [EditorTitleLabel("Moving Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public MoveComponentSettings componentSettings = new MoveComponentSettings();

        [EditorHelp("Time Between (s)", @"The time in seconds between moving two objects.
Only used if greater than 0 and more than one object will be moved.", "")]
        [EditorSeparator]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();

        [EditorHelp("Wait Between", @"Wait for all objects to start moving before executing the next node.
If disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        [EditorHelp("Wait", "Wait until the movement has finished before the next node is executed.", "")]
        [EditorCondition("waitBetween", true)]
        [EditorEndCondition]
        public bool wait = false;

        [EditorHelp("Local Space", @"The curves are defined in local space of the game object.
Use this setting e.g. to always move the game object forward, regardless its actual position in world space.", "")]
        [EditorSeparator]
        public bool localSpace = true;

        [EditorHelp("Face Direction", "The object will look into the direction it moves before moving.", "")]
        public bool faceDirection = false;

        [EditorCondition("faceDirection", true)]
        [EditorEndCondition]
        public RotateComponentSettings rotationSettings = new RotateComponentSettings();

        [EditorHelp("Use Move Time", @"Define a time in seconds used for doing the curve move.
The curve's time will be scaled by the defined time, using the highest curve time as base.
If disabled, the highest cuve time will be used as move time.", "")]
        [EditorSeparator]
        public bool useMoveTime = false;

        [EditorHelp("Move X-Axis", "Move the game object along the X-axis.", "")]
        [EditorFoldout("X-Axis", "Optionally move the game object along the X-axis.", "")]
        public bool xMove = false;

        [EditorHelp("Multiply By", @"The curve value will be multiplied by this value.
Use 1 to use the curve's original value.", "")]
        [EditorEndFoldout]
        [EditorSeparator]
        [EditorCondition("xMove", true)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> xMultiply = new FloatValue<SchematicObjectSelection>(1.0f);

        [EditorHelp("Move Y-Axis", "Move the game object along the Y-axis.", "")]
        [EditorFoldout("Y-Axis", "Optionally move the game object along the Y-axis.", "")]
        public bool yMove = false;

        [EditorHelp("Multiply By", @"The curve value will be multiplied by this value, e.g. a jump height stored in a variable.
Use 1 to use the curve's original value.", "")]
        [EditorEndFoldout]
        [EditorSeparator]
        [EditorCondition("yMove", true)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> yMultiply = new FloatValue<SchematicObjectSelection>(1.0f);

        [EditorHelp("Move Z-Axis", "Move the game object along the Z-axis.", "")]
        [EditorFoldout("Z-Axis", "Optionally move the game object along the Z-axis.", "")]
        public bool zMove = false;

        [EditorHelp("Multiply By", @"The curve value will be multiplied by this value, e.g. a distance stored in a variable.
Use 1 to use the curve's original value.", "")]
        [EditorEndFoldout]
        [EditorSeparator]
        [EditorCondition("zMove", true)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> zMultiply = new FloatValue<SchematicObjectSelection>(1.0f);

        public CurveMoveNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            var list = usedObject.GetObjects(schematic);

            // For an empty selection the list goes back to the pool and the node finishes without
            // a Runtime, so no curves are read.
            if (list.Count > 0)
            {
                new Runtime(this, schematic, list).Continue();

                // With waitBetween off, the Runtime never finishes the node, so this is the only
                // call; objects still waiting for their turn keep starting on their own schedule.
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
            return usedObject.ToString() + (wait ? " wait" : "");
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.movementNodeColor;
            }
        }

        /// <summary>
        /// Each execution gets its own Runtime, which holds the list, the position in it and the
        /// times resolved at start.
        /// </summary>
        public class Runtime : SchematicRuntimeNode<CurveMoveNode>
        {
            private List<GameObject> list;
            private int index = 0;
            private float moveTime = 0;
            /// <summary>
            /// Time of the last key of the longest enabled curve; stays 0 when no axis is enabled.
            /// </summary>
            private float moveTimeCurve = 0;
            private float timeBetween = 0;

            public Runtime(CurveMoveNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
            {
                this.list = list;

                if (this.settings.xMove)
                {
                    // Example: an X curve ending at 1.5 and a Y curve ending at 2 give
                    // moveTimeCurve 2; a disabled Z curve is ignored even if it is longer.
                    this.moveTimeCurve = Mathf.Max(this.moveTimeCurve, this.settings.xCurve[this.settings.xCurve.length - 1].time);
                }

                if (this.settings.yMove)
                {
                    this.moveTimeCurve = Mathf.Max(this.moveTimeCurve, this.settings.yCurve[this.settings.yCurve.length - 1].time);
                }

                if (this.settings.zMove)
                {
                    this.moveTimeCurve = Mathf.Max(this.moveTimeCurve, this.settings.zCurve[this.settings.zCurve.length - 1].time);
                }

                // With useMoveTime off, both times are equal. With it on, for example moveTime 4
                // against moveTimeCurve 2, both are passed to the mover, which the help text
                // describes as scaling curve time by the defined time.
                this.moveTime = this.settings.useMoveTime ? this.settings.moveTimeValue.GetValue(schematic) : moveTimeCurve;

                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            public override void Continue()
            {
                // Null or destroyed entries are skipped but still count toward the index and the
                // spacing.
                if (list[index] != null)
                {
                    MoverComponent mover = ComponentHelper.Get<MoverComponent>(list[index]);

                    // A fresh move settings instance and a fresh rotation settings instance are
                    // built for each object, even when faceDirection is off. A disabled axis is
                    // passed as a null curve with multiplier 1, and the multipliers are resolved
                    // per object while the times are shared.
                    mover.MoveByCurve(
                        settings.componentSettings.CreateInstance(list[index]),
                        settings.faceDirection,
                        settings.rotationSettings.CreateInstance(list[index]),
                        settings.xMove ? settings.xCurve : null,
                        settings.xMove ? settings.xMultiply.GetValue(schematic) : 1.0f,
                        settings.yMove ? settings.yCurve : null,
                        settings.yMove ? settings.yMultiply.GetValue(schematic) : 1.0f,
                        settings.zMove ? settings.zCurve : null,
                        settings.zMove ? settings.zMultiply.GetValue(schematic) : 1.0f,
                        settings.localSpace,
                        moveTime,
                        moveTimeCurve,
                        schematic.GetDeltaTime,
                        schematic.InPause);
                }

                index++;

                if (index < list.Count)
                {
                    // Example: 3 objects with timeBetween 0.5 start at 0, 0.5 and 1 s; with 0 or
                    // less, the recursion starts all of them within this call.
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
                    // Cleared so the Runtime no longer refers to the list after handing it back to
                    // the pool.
                    list = null;

                    if (settings.waitBetween)
                    {
                        if (settings.wait)
                        {
                            // The wait begins when the last object starts. With moveTime 2 and the
                            // last start at 1 s, the next node runs 3 s after this node began.
                            schematic.StartTime(moveTime, settings.next);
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
