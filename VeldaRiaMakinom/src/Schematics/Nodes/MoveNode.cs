/*
 * Moves each selected game object one small step per execution, so the node is run repeatedly from
 * an update-driven machine. For each object the change vector is resolved, optionally turned to
 * the camera, adjusted by the component settings, converted to local space or used for facing,
 * scaled by a possibly smoothed speed, given gravity and delta time, and then applied through the
 * move component settings. The selected list goes back to the pool afterwards, and the node always
 * continues on its next branch.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Move", "Moves a game object - use this node for 'Update' type machines/schematics.\nThis node will only move the game object a tiny distance and needs to be called repeatedly, e.g. in a 'Tick' machine.", "")]
    [NodeInfo("Movement/Movement")]
    public class MoveNode : BaseSchematicNode
    {
        /// <summary>
        /// Only read when smoothing is not None; multiplied by the frame delta time it becomes the
        /// interpolation factor, and a value of 0 or below leaves the speed unsmoothed.
        /// </summary>
        [EditorHelp("Smooth Value", "Define the value used for smoothing the speed.\nThe value has to be above 0.", "")]
        [EditorEndCondition]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> smoothValue;

        [EditorTitleLabel("Moving Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public MoveComponentSettings componentSettings = new MoveComponentSettings();

        [EditorSeparator]
        [EditorTitleLabel("Move Change")]
        public Vector3Value<SchematicObjectSelection> change = new Vector3Value<SchematicObjectSelection>();

        [EditorHelp("Use Camera Direction", "Transform the horizontal (X-axis) and vertical (Z-axis) values using the current direction of the schematic's camera.\nYou can alternatively use the 'Directional Joystick Input' node to use a different game object's direction.", "")]
        public bool useCameraDirection = false;

        [EditorSeparator]
        [EditorTitleLabel("Speed Settings")]
        public MoveSpeed<SchematicObjectSelection> moveSpeed = new MoveSpeed<SchematicObjectSelection>(1f);

        [EditorHelp("Clamp Magnitude", "Make sure the the movement vector's magnitute doesn't exceed the speed.\nPrevents diagonal movement from being faster than vertical or horizontal movement.", "")]
        public bool clampMagnitude = true;

        [EditorHelp("Speed Smoothing", "Select how the speed will change over time:\n- None: So smoothing, the defined speed will be used directly.\n- Lerp: Interpolates between the object's current speed and the defined speed.\n- Smooth Step: Same as 'Lerp', but will gradually speed up at the start and slow down at the end.\n\nSpeed smoothing uses 'Object Changes' components on the game object (added in 'Auto' mode if not already available) to get the current speed.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Speed Smoothing")]
        public FloatSmoothing smoothing = FloatSmoothing.None;

        [EditorHelp("Speed Type", "Select if the horizontal or vertical speed will be used for smoothing.", "")]
        [EditorLabel("Speed smoothing can result in a lower maximum speed.")]
        [EditorCondition("smoothing", FloatSmoothing.None)]
        [EditorElseCondition]
        public ColumnFill smoothSpeedType = ColumnFill.Horizontal;

        [EditorHelp("Add Gravity", "Add gravity to the movement.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Gravity")]
        public bool addGravity = false;

        [EditorCondition("addGravity", true)]
        [EditorEndCondition]
        public Vector3Value<SchematicObjectSelection> gravity = new Vector3Value<SchematicObjectSelection>(typeof(Vector3Value_Gravity3DType<SchematicObjectSelection>));

        [EditorHelp("Use Delta Time", "Multiply the move change vector with Time.deltaTime.", "")]
        [EditorSeparator]
        public bool useDeltaTime = true;

        [EditorHelp("Local Space", "The movement will be made in local space of the object.\nIf disabled, the movement is in global space.", "")]
        public bool localSpace = false;

        [EditorHelp("Face Direction", "Look into the direction the object is moving.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Rotation Settings")]
        [EditorCondition("localSpace", false)]
        [EditorDefaultValue(false)]
        public bool faceDirection = false;

        [EditorCondition("faceDirection", true)]
        [EditorEndCondition(2)]
        public RotateComponentSettings rotationSettings = new RotateComponentSettings();

        /// <summary>
        /// After the base load, a nested "speed" data object, if present, is loaded into the speed
        /// value inside moveSpeed; otherwise moveSpeed keeps what the base load gave it.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            if (data.Contains<DataObject>("speed") == true)
            {
                moveSpeed.speed.SetData(data.GetFile("speed"));
            }
        }

        public override void Execute(Schematic schematic)
        {
            List<GameObject> list = usedObject.GetObjects(schematic);

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    // The change vector is resolved inside the loop, so each object starts from a
                    // fresh Vector3 copy that the later steps modify.
                    Vector3 value = change.GetValue(schematic);

                    if (useCameraDirection == true)
                    {
                        Camera camera = schematic.GetCamera();

                        if (camera != null)
                        {
                            // X and Z of the change become a camera-relative direction on the
                            // configured horizontal plane, while Y is kept as given; without a
                            // camera the raw vector is used.
                            Vector3 dir = InputHelper.GetDirectionJoystick(value.x, value.z, camera.transform, Maki.GameSettings.horizontalPlane, 0f);
                            value = new Vector3(dir.x, value.y, dir.z);
                        }
                    }

                    componentSettings.DoLock(ref value, list[i].transform);
                    RotateComponentSettings.Instance rotateInstance = rotationSettings.CreateInstance(list[i]);

                    // Local space and face direction exclude each other here: in local space the
                    // vector is turned from the object's axes into world axes, otherwise facing
                    // looks at the point one change vector ahead with world up, e.g. change
                    // (1,0,0) at position (5,0,2) looks at (6,0,2).
                    if (localSpace == true)
                    {
                        value = list[i].transform.TransformDirection(value);
                    }
                    else if (faceDirection == true)
                    {
                        rotateInstance.LookAt(value + list[i].transform.position, Vector3.up);
                    }

                    float speed = moveSpeed.GetSpeed(list[i], schematic);

                    if (smoothing != FloatSmoothing.None)
                    {
                        float smoothValue = this.smoothValue.GetValue(schematic);

                        if (smoothValue > 0f)
                        {
                            // Without an ObjectChanges component on the object, the unsmoothed
                            // speed from moveSpeed is used.
                            ObjectChanges ms = ComponentHelper.Get<ObjectChanges>(list[i]);

                            if (ms != null)
                            {
                                ObjectChanges.Changes changes = ms.GetChanges(schematic.UpdateType);

                                if (FloatSmoothing.Lerp == smoothing)
                                {
                                    // Moves from the object's last recorded horizontal or vertical
                                    // speed toward the configured speed by smoothValue times delta
                                    // time, e.g. current 2, target 6, smoothValue 5, delta 0.02
                                    // gives Lerp(2, 6, 0.1) = 2.4.
                                    speed = Mathf.Lerp(ColumnFill.Horizontal == smoothSpeedType ? changes.horizontalSpeed : changes.verticalSpeed, speed, smoothValue * schematic.GetDeltaTime());
                                }
                                else if (FloatSmoothing.SmoothStep == smoothing)
                                {
                                    // Uses the same factor but eased, so with the numbers above
                                    // SmoothStep(2, 6, 0.1) gives about 2.11 instead of 2.4.
                                    speed = Mathf.SmoothStep(ColumnFill.Horizontal == smoothSpeedType ? changes.horizontalSpeed : changes.verticalSpeed, speed, smoothValue * schematic.GetDeltaTime());
                                }
                            }
                        }
                    }

                    if (clampMagnitude == true)
                    {
                        // Scaling by speed and then capping the length at speed keeps diagonals
                        // from being faster, e.g. change (1,0,1) with speed 4 becomes length 4
                        // instead of about 5.66; shorter vectors stay shorter.
                        value = Vector3.ClampMagnitude(value * speed, speed);
                    }
                    else
                    {
                        value *= speed;
                    }

                    // Gravity is added after speed scaling, so it is neither multiplied by speed
                    // nor capped by clamping, but it is still multiplied by delta time when that
                    // is enabled.
                    if (addGravity == true)
                    {
                        value += gravity.GetValue(schematic);
                    }

                    if (useDeltaTime == true)
                    {
                        value *= schematic.GetDeltaTime();
                    }

                    componentSettings.CreateInstance(list[i]).ChangePosition(value);
                }
            }

            // The selected list is handed back to the pool before continuing, so no reference to
            // it may be kept past this point.
            Maki.Pooling.GameObjectLists.Add(list);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + moveSpeed.ToString() + " " + componentSettings.ToString() + (useDeltaTime == true ? ", Delta Time" : "");
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.movementNodeColor; }
        }
    }
}
