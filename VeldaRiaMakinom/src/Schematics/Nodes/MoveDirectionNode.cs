/*
 * Moves each selected object through its MoverComponent along one direction vector, at a given
 * speed and for a given time. Execute hands the list to a Runtime, which starts one object per
 * Continue call, optionally spaced by timeBetween. SetData can also fill the move speed from a
 * separate serialized entry. The wait and waitBetween settings decide whether the next node runs
 * after the first start, after the last start, or time seconds after the last start.
 */
using VeldaRia.Makinom.Components;
using static VeldaRia.Makinom.Maki;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Move Into Direction", @"Moves a game object into a defined direction.", "")]
    [NodeInfo("Movement/Movement")]
    public class MoveDirectionNode : BaseSchematicNode
    {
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

        [EditorHelp("Time (s)", "The time in seconds used to move.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Movement Settings")]
        public FloatValue<SchematicObjectSelection> timeValue = new FloatValue<SchematicObjectSelection>(1.0f);

        [EditorHelp("Wait", "Wait until the movement has finished before the next node is executed.", "")]
        [EditorCondition("waitBetween", true)]
        [EditorEndCondition]
        public bool wait = false;

        public MoveSpeed<SchematicObjectSelection> moveSpeed = new MoveSpeed<SchematicObjectSelection>(5.0f);

        [EditorSeparator]
        [EditorTitleLabel("Direction")]
        [EditorLabel("Use negative Y-axis values for gravity (Y=-9.81).")]
        public Vector3Value<SchematicObjectSelection> direction = new Vector3Value<SchematicObjectSelection>(new Vector3(1.0f, UnityEngine.Physics.gravity.y, 0.0f));

        [EditorHelp("Local Space", @"The direction is defined in local space of the game object.
Use this setting e.g. to always move the game object forward, regardless its actual position in world space.", "")]
        [EditorSeparator]
        public bool localSpace = true;

        [EditorHelp("Face Direction", "The object will look into the direction it moves before moving.", "")]
        public bool faceDirection = false;

        [EditorCondition("faceDirection", true)]
        [EditorEndCondition]
        public RotateComponentSettings rotationSettings = new RotateComponentSettings();

        public MoveDirectionNode()
        {
        }

        /// <summary>
        /// A 'speedValue' entry, when present, is loaded into moveSpeed.speed after base.SetData,
        /// so it is the last write to that speed value.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            if (data.Contains<DataObject>("speedValue"))
            {
                moveSpeed.speed.SetData(data.GetFile("speedValue"));
            }
        }

        public override void Execute(Schematic schematic)
        {
            var list = usedObject.GetObjects(schematic);

            // For an empty selection the list goes back to the pool and the node finishes without
            // a Runtime.
            if (list.Count > 0)
            {
                new Runtime(this, schematic, list).Continue();
                
                // This is the only place the node finishes when waitBetween is off; the Runtime's
                // end step then skips NodeFinished.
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
            return usedObject.ToString() + ": " + direction.ToString() + ", " + timeValue.ToString() + (wait ? "s (wait)" : "s");
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.movementNodeColor;
            }
        }
        
        public class Runtime : SchematicRuntimeNode<MoveDirectionNode>
        {
            private List<GameObject> list;
            private int index = 0;
            private float time = 0;
            private float timeBetween = 0;

            public Runtime(MoveDirectionNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
            {
                this.list = list;
                // Time and spacing are resolved once per run, and a negative time becomes 0.
                this.time = Mathf.Max(0.0f, this.settings.timeValue.GetValue(schematic));
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            public override void Continue()
            {
                // Null or destroyed entries are skipped but still advance the index and take part
                // in the spacing.
                if (list[index] != null)
                {
                    var mover = ComponentHelper.Get<MoverComponent>(list[index]);

                    // The direction is resolved per object. With localSpace on, it is rotated by
                    // that object's current rotation, so (1, -9.81, 0) on an object turned 180
                    // degrees about Y becomes about (-1, -9.81, 0) in world space.
                    // TransformDirection ignores scale, so the length is kept.
                    Vector3 dir = settings.direction.GetValue(schematic);

                    if (settings.localSpace)
                    {
                        dir = list[index].transform.TransformDirection(dir);
                    }

                    // Speed is looked up per object through moveSpeed and clamped to at least 0,
                    // while the shared time applies to every object.
                    mover.MoveToDirection(
                        settings.componentSettings.CreateInstance(list[index]),
                        dir,
                        settings.faceDirection,
                        settings.rotationSettings.CreateInstance(list[index]),
                        Mathf.Max(0.0f, settings.moveSpeed.GetSpeed(list[index], schematic)),
                        time,
                        schematic.GetDeltaTime,
                        schematic.InPause);
                }

                index++;

                if (index < list.Count)
                {
                    if (timeBetween > 0.0f)
                    {
                        // Example: with 3 objects and timeBetween 0.5, the starts are at 0, 0.5
                        // and 1 s.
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
                        if (settings.wait)
                        {
                            // Counted from the last object's start. With time 2 and the last start
                            // at 1 s, the next node runs 3 s after this node began.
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
