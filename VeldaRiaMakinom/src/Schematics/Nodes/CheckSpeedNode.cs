/*
 * Five movement nodes for schematics: two branch on an object's speed or grounded state, one
 * stores speed into float variables, one moves objects to follow others, and one clamps transform
 * or rigidbody vectors. Each Execute gets its game objects from a SchematicObjectSelection, does
 * its work, hands the list back to Maki.Pooling.GameObjectLists, and only then calls
 * schematic.NodeFinished. The check nodes go to next or nextFail; the others always go to next.
 * The two speed nodes read ObjectChanges.Changes for schematic.UpdateType and use speedType to
 * choose between horizontalSpeed and verticalSpeed. Both check nodes run the same All/One loop in
 * their DoCheck.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Branches to next (Success) when DoCheck passes for the selected objects and to nextFail
	/// (Failed) otherwise; its only state is the editor-set fields below.
	/// </summary>
	[EditorHelp("Check Speed", "The horizontal or vertical movement speed of an object is checked against a value."
		+ "\nUses 'Object Changes' components on the game object (added in 'Auto' mode if not already available) to get the current speed."
		+ "\nIf the check is valid, 'Success' is executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[2] { "Movement/Movement", "Check/Movement" })]
	public class CheckSpeedNode : BaseSchematicCheckNode 
	{
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		// All means no counted object may fail the check; One means at least one counted object
		// must pass. DoCheck explains which objects are counted.
		[EditorHelp("Needed", "Either all or only one of the objects must match the defined check.", "")]
		public Needed needed = Needed.All;
		
		// Horizontal reads horizontalSpeed; every other ColumnFill value falls through to
		// verticalSpeed.
		[EditorHelp("Movement", "Select if the horizontal or vertical speed will be checked.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Check")]
		public ColumnFill speedType = ColumnFill.Horizontal;
		// Receives the chosen speed together with the schematic, so the comparison values can be
		// resolved per run.
		[EditorHelp("Check Type", "The check is valid if the current speed is equal, not equal, less or greater than the defined value."
		+ "\nRange inclusive checks if the current speed is between two defined values, including the values."
		+ "\nRange exclusive checks if the current speed is between two defined values, excluding the values."
		+ "\nApproximately checks if the current speed is similar to the defined value.", "")]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
		{
			// The list comes from the pool-backed selection. Each branch returns it to the pool
			// after DoCheck has finished with it, so it must not be touched after the Add.
			List<GameObject> objectList = usedObject.GetObjects(schematic);
			if (DoCheck(objectList, schematic))
            {
                Maki.Pooling.GameObjectLists.Add(objectList);
                schematic.NodeFinished(next);
			}
			else
            {
                Maki.Pooling.GameObjectLists.Add(objectList);
                schematic.NodeFinished(nextFail);
            }
		}
		
		// Null entries and objects without an ObjectChanges component are skipped and count as
		// neither pass nor fail. Under All, the first failing object returns false. Under One, the
		// first passing object returns true. Example with speeds 2, 5 and 0 and a check of greater
		// than 1: All returns false at the third object, and One returns true at the first. An
		// empty list returns false in both modes, but under All a non-empty list whose entries
		// were all skipped returns true.
		private bool DoCheck(List<GameObject> list, Schematic schematic)
        {
			if (list.Count > 0)
            {
				for (int i = 0; i < list.Count; i++)
                {
					if (list[i] != null)
                    {
						ObjectChanges changesObject = ComponentHelper.Get<ObjectChanges>(list[i]);
						if (changesObject != null)
                        {
							// The update type decides which stored set of changes is read, so the
							// speed matches the kind of update this schematic runs in.
							ObjectChanges.Changes changes = changesObject.GetChanges(schematic.UpdateType);
							if (check.Check(speedType == ColumnFill.Horizontal ? changes.horizontalSpeed : changes.verticalSpeed, schematic))
							{
		                        if (Needed.One == needed)
			                    {
				                    return true;
			                    }
			                }
		                    else if (needed == Needed.All)
		                    {
		                        return false;
		                    }
		                }
                    }
                }
                // Getting here under All means no counted object failed.
                if (needed == Needed.All)
                {
                    return true;
                }
            }
   			// Reached for an empty list, or under One when no object passed.
   			return false;
        }
		
		public override string GetNodeDetails()
		{
			// Editor summary built from the selection, the speed axis and the check's own text.
			return usedObject.ToString() + ": " + speedType.ToString() + " " + check.ToString();
		}

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.movementNodeColor;
            }
        }
	}

    /// <summary>
    /// Reads one speed and writes it into a float variable through floatOperator; it has no fail
    /// branch.
    /// </summary>
    [EditorHelp("Store Speed", "Store the horizontal or vertical movement speed of an object into a float variable."
		+ "\nUses 'Object Changes' components on the game object (added in 'Auto' mode if not already available) to get the current speed.", "")]
	[NodeInfo("Movement/Movement")]
	public class StoreSpeedNode : BaseSchematicNode 
	{
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        /// <summary>
        /// Sets how the speed is merged with the variable's current value; it starts as a
        /// SetFloatOperator.
        /// </summary>
        [EditorSeparator]
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());
		
		[EditorSeparator]
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Movement", "Select if the horizontal or vertical speed will be used.", "")]
		[EditorSeparator()]
		public ColumnFill speedType = ColumnFill.Horizontal;

        /// <summary>
        /// base.SetData loads the fields first. floatOperator.OldDataUpgrade then gets the same
        /// data object with the "floatOperator" key.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            floatOperator.OldDataUpgrade(data, "floatOperator");
        }

        public override void Execute(Schematic schematic)
		{
		    // The key is resolved once and reused for every write below.
		    string key = variable.key.GetValue(schematic);
			// If the variable target is the same object selection, each selected object writes its
			// own speed into its own variables. Otherwise a single object supplies one speed, and
			// that speed is written into every handler returned by variable.GetHandlers.
			if (variable.IsSameObject(usedObject))
            {
                List<GameObject> objectList = usedObject.GetObjects(schematic);
                for (int i = 0; i < objectList.Count; i++)
                {
                    if (objectList[i] != null)
                    {
						ObjectChanges changesObject = ComponentHelper.Get<ObjectChanges>(objectList[i]);
						if (changesObject != null)
                        {
							ObjectChanges.Changes changes = changesObject.GetChanges(schematic.UpdateType);
							float value = (speedType == ColumnFill.Horizontal ? changes.horizontalSpeed : changes.verticalSpeed);
		                    
							// GetComponentInChildren also searches the object itself. Objects
							// without the component are skipped silently, even when they have a
							// speed.
							ObjectVariablesComponent objectVariables = objectList[i].GetComponentInChildren<ObjectVariablesComponent>();
		                    if (objectVariables != null)
		                    {
		                        variable.ChangeFloat(schematic, objectVariables.Handler, key, value, floatOperator);
		                    }
		                }
                    }
                }
                Maki.Pooling.GameObjectLists.Add(objectList);
            }
			else
            {
                GameObject obj = usedObject.GetObject(schematic);
                if (obj != null)
                {
					// Handlers are fetched before the ObjectChanges lookup, so the list is still
					// returned to the pool at the end even when no speed is available.
					List<VariableHandler> handlerList = variable.GetHandlers(schematic);
					ObjectChanges changesObject = ComponentHelper.Get<ObjectChanges>(obj);
					if (changesObject != null)
                    {
						ObjectChanges.Changes changes = changesObject.GetChanges(schematic.UpdateType);
						float value = (speedType == ColumnFill.Horizontal ? changes.horizontalSpeed : changes.verticalSpeed);
						for (int i = 0; i < handlerList.Count; i++)
                        {
							variable.ChangeFloat(schematic, handlerList[i], key, value, floatOperator);
						}
					}
                    Maki.Pooling.VariableHandlerLists.Add(handlerList);
				}
            }
            // Runs whether or not anything was written.
            schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			// The null-conditional leaves an empty segment when floatOperator is null.
			return usedObject.ToString() + ": " + speedType.ToString() + " " + floatOperator?.ToString() + " " + variable.ToString();
		}

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.movementNodeColor;
            }
        }
	}

    /// <summary>
    /// Branches to next (On Ground) or nextFail (In Air). Grounding comes either from a raycast or
    /// from CharacterController.isGrounded.
    /// </summary>
    [EditorHelp("Check On Ground", "Checks if a game object is on the ground - uses either a 'CharacterController' component or a raycast."
		+ "\nIf the check is valid, 'On Ground' is executed, otherwise 'In Air'.", "")]
	[NodeInfo(new string[2] { "Movement/Movement", "Check/Movement" })]
	public class CheckOnGroundNode : BaseSchematicCheckNode 
	{
        // Only evaluated when useRaycast is on; it becomes the maximum ray length.
        [EditorHelp("Distance", "The distance the raycast will use."
		+ "\nIf nothing is hit within this distance, the game object isn't on the ground.", "")]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> distanceValue;
        [EditorTitleLabel("Check Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Needed", "Either all or only one of the objects must match the defined check.", "")]
		[EditorSeparator()]
		public Needed needed = Needed.All;
		
		[EditorHelp("Use Raycast", "Use a raycast to determine if the game object is on the ground."
		+ "\nIf disabled, a 'CharacterController' component is required on the game object.", "")]
		public bool useRaycast = false;
		[EditorCondition("useRaycast", true)]
		[EditorSeparator()]
		[EditorTitleLabel("Raycast Settings")]
		public RaycastTypeOverride raycastType = new RaycastTypeOverride();
		// -1 sets every bit, so by default every layer can be hit.
		[EditorHelp("Layer Mask", "Select the layer the raycast will use."
		+ "\nOnly objects on this layer can be hit by the raycast.", "")]
		public LayerMask layerMask = -1;
		
		[EditorSeparator()]
		[EditorTitleLabel("Down Direction")]
		[EditorLabel("The down direcion of the raycast, by default (0, -1, 0).")]
		public Vector3Value<SchematicObjectSelection> direction = new Vector3Value<SchematicObjectSelection>(new Vector3(0, -1, 0));
		// When true, the direction is passed through the object's
		// transform.InverseTransformDirection before the raycast.
		[EditorHelp("Local Space", "The down direction will be used in local space of the game object."
		+ "\nIf disabled, the down direction is in world space.", "")]
		[EditorEndCondition()]
		public bool localSpace = false;

        public override void Execute(Schematic schematic)
		{
			List<GameObject> objectList = usedObject.GetObjects(schematic);
			// The direction is evaluated on every run. The distance is 0 when not raycasting,
			// because the CharacterController path ignores it.
			if (DoCheck(objectList, direction.GetValue(schematic), useRaycast ? distanceValue.GetValue(schematic) : 0))
            {
                Maki.Pooling.GameObjectLists.Add(objectList);
                schematic.NodeFinished(next);
			}
			else
            {
                Maki.Pooling.GameObjectLists.Add(objectList);
                schematic.NodeFinished(nextFail);
			}
		}
		
		// Uses the same All/One rule as the speed check, but every non-null object counts here. A
		// raycast miss, a missing CharacterController or an airborne controller is a failure, and
		// under All it ends the loop with false. Null entries are skipped, so under All a
		// non-empty list of only nulls returns true, and an empty list returns false in both
		// modes.
		private bool DoCheck(List<GameObject> list, Vector3 dir, float distance)
        {
			if (list.Count > 0)
            {
				for (int i = 0; i < list.Count; i++)
                {
					if (list[i] != null)
                    {
						if (useRaycast)
                        {
							// The ray starts at the object's pivot position. The hit output is not
							// used; only whether something was hit within distance on layerMask
							// matters.
							if (RaycastHelper.Raycast(raycastType, list[i].transform.position, (localSpace ? list[i].transform.InverseTransformDirection(dir) : dir), out RaycastOutput output, distance, layerMask))
							{
		                        if (Needed.One == needed)
			                    {
				                    return true;
			                    }
			                }
		                    else if (needed == Needed.All)
		                    {
		                        return false;
		                    }
		                }
                        else
                        {
							// isGrounded reflects the controller's most recent Move call. An
							// object that isn't moved through its controller reports whatever that
							// last call left.
							CharacterController controller = list[i].GetComponent<CharacterController>();
							if (controller != null && controller.isGrounded)
							{
		                        if (Needed.One == needed)
			                    {
				                    return true;
			                    }
			                }
		                    else if (needed == Needed.All)
		                    {
		                        return false;
		                    }
                        }
                    }
                }
                if (needed == Needed.All)
                {
                    return true;
                }
            }
   			return false;
        }
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + (useRaycast ? "Raycast " + distanceValue.ToString() : "CharacterController");
		}

        // Supplies the labels for the two outputs; any other index gets an empty name.
        public override string GetNextName(int index)
        {
			if (index == 0)
            {
                return "On Ground";
            }
            else if (index == 1)
            {
                return "In Air";
            }
            return "";
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.movementNodeColor;
            }
        }
    }

    /// <summary>
    /// Moves objects a step toward a followed point each run. The SmoothDamp state lives in the
    /// node, so the node must run repeatedly for the motion to converge.
    /// </summary>
    [EditorHelp("Smooth Follow", "Moves a game object to follow another game object."
        + "\nUse this node for 'Update' type machines/schematics.\nThis node will only move the game object a tiny distance and needs to be called repeatedly, e.g. " +
        "in a 'Tick' machine.", "")]
	[NodeInfo("Movement/Movement")]
	public class SmoothFollowNode : BaseSchematicNode 
	{
		[EditorTitleLabel("Move Object")]
		[EditorLabel("The object that will be moved.")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorSeparator()]
		[EditorTitleLabel("Follow Object")]
		[EditorLabel("The object that will be followed.")]
        public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();
		[EditorHelp("Follow X Position", "Use the follow object's X position."
		+ "\nIf disabled, the moving object's X position will be used.", "")]
		public bool followXPosition = true;
		[EditorHelp("Follow Y Position", "Use the follow object's Y position."
		+ "\nIf disabled, the moving object's Y position will be used.", "")]
		public bool followYPosition = true;
		[EditorHelp("Follow Z Position", "Use the follow object's Z position."
		+ "\nIf disabled, the moving object's Z position will be used.", "")]
		public bool followZPosition = true;
		/// <summary>
		/// Passed as the smooth time to SmoothDamp or SmoothDampAngle; larger values give slower
		/// approach. The default is 0.3.
		/// </summary>
		[EditorHelp("Smoothing Time", "The time used for smoothing.", "")]
		[EditorSeparator()]
        public FloatValue<SchematicObjectSelection> smoothing = new FloatValue<SchematicObjectSelection>(0.3f);
		/// <summary>
		/// When true, only the angles used to rotate the position offset are damped, and the
		/// position jumps straight to the result. When false, the angles are used directly and the
		/// position is damped instead.
		/// </summary>
		[EditorHelp("Smooth Rotation", "Smooth rotation changes instead of position changes.", "")]
		[EditorCondition("followXRotation", true)]
		[EditorCondition("followYRotation", true)]
		[EditorCondition("followZRotation", true)]
		[EditorEndCondition()]
		[EditorDefaultValue(false)]
		public bool smoothRotation = false;
		
		/// <summary>
		/// Rotated by the combined follow rotation and offset angles before it is added to the
		/// target point. For example, it can place the mover behind the followed object.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Position Offset")]
		[EditorLabel("Offset added to the followed object's position.")]
		public Vector3Value<SchematicObjectSelection> positionOffset = new Vector3Value<SchematicObjectSelection>();
		
		[EditorHelp("Follow X Rotation", "Follow the object's X rotation."
		+ "\nYou can optionally add an offset to the rotation.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("X Rotation Offset")]
		public bool followXRotation = false;
		[EditorHelp("X-Axis Offset", "The offset on the rotation's X-axis.", "")]
        public FloatValue<SchematicObjectSelection> xRotation = new FloatValue<SchematicObjectSelection>();
		
		[EditorHelp("Follow Y Rotation", "Follow the object's Y rotation."
		+ "\nYou can optionally add an offset to the rotation.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Y Rotation Offset")]
		public bool followYRotation = true;
		[EditorHelp("Y-Axis Offset", "The offset on the rotation's Y-axis.", "")]
		public FloatValue<SchematicObjectSelection> yRotation = new FloatValue<SchematicObjectSelection>();
		
		[EditorHelp("Follow Z Rotation", "Follow the object's Z rotation."
		+ "\nYou can optionally add an offset to the rotation.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Z Rotation Offset")]
		public bool followZRotation = false;
		[EditorHelp("Z-Axis Offset", "The offset on the rotation's Z-axis.", "")]
		public FloatValue<SchematicObjectSelection> zRotation = new FloatValue<SchematicObjectSelection>();

        /// <summary>
        /// Persists between Execute calls because SmoothDamp needs last frame's velocity. It is
        /// shared by every moved object in the list and by both damping modes: position mode uses
        /// all three components, and angle mode uses one component per axis.
        /// </summary>
        private Vector3 velocity = Vector3.zero;

        public override void Execute(Schematic schematic)
        {
            float smooth = smoothing.GetValue(schematic);
            Vector3 posOffset = positionOffset.GetValue(schematic);
            // The per-axis offset angles are evaluated once per run and shared by every moved
            // object.
            Vector3 rotationOffset = new Vector3(xRotation.GetValue(schematic), yRotation.GetValue(schematic), zRotation.GetValue(schematic));
            
			List<GameObject> objectList = usedObject.GetObjects(schematic);
			List<GameObject> followList = usedObject2.GetObjects(schematic);
            // Both the position target and the rotation come from the whole follow list, as a
            // center position and averaged euler angles.
            Vector3 followPos = TransformHelper.GetCenterPosition(followList);
            Vector3 followRotation = TransformHelper.GetAverageEulerAngles(followList);
            // Axes whose follow flag is off keep the mover's current coordinate. A mover at
            // (1,2,3) following a center at (10,20,30) with followYPosition off targets (10,2,30)
            // before the offset is added.
            for (int i = 0; i < objectList.Count; i++)
            {
                if (objectList[i] != null)
                {
                    Smooth(objectList[i],
						new Vector3(followXPosition ? followPos.x : objectList[i].transform.position.x,
							followYPosition ? followPos.y : objectList[i].transform.position.y,
							followZPosition ? followPos.z : objectList[i].transform.position.z),
						followRotation,
						rotationOffset,
						posOffset,
						smooth,
						schematic);
                }
            }
            Maki.Pooling.GameObjectLists.Add(objectList);
            Maki.Pooling.GameObjectLists.Add(followList);
            schematic.NodeFinished(next);
        }
		
		/// <summary>
		/// rotation starts as the offset angles. Each followed axis then adds the follow objects'
		/// average angle, and the resulting Euler rotation turns distance (the position offset)
		/// around the target point.
		/// </summary>
		void Smooth(GameObject gameObject, Vector3 targetPosition, Vector3 targetRotation, Vector3 rotation, Vector3 distance, float smooth, Schematic schematic)
        {
			rotation += new Vector3(followXRotation ? targetRotation.x : 0,
				followYRotation ? targetRotation.y : 0,
				followZRotation ? targetRotation.z : 0);

			// Each followed axis is damped from the mover's current euler angle toward the target
			// angle, with wrap-around at 360 handled by SmoothDampAngle. The resulting angles only
			// steer the offset; the mover's rotation is never set.
			if (smoothRotation)
            {
				if (followXRotation)
                {
					rotation.x = Mathf.SmoothDampAngle(gameObject.transform.eulerAngles.x, rotation.x, ref velocity.x, smooth);
				}
				if (followYRotation)
                {
					rotation.y = Mathf.SmoothDampAngle(gameObject.transform.eulerAngles.y, rotation.y, ref velocity.y, smooth);
				}
				if (followZRotation)
                {
					rotation.z = Mathf.SmoothDampAngle(gameObject.transform.eulerAngles.z, rotation.z, ref velocity.z, smooth);
				}
			}
			// Example: following Y rotation at 90 degrees with zero offset angles and distance
			// (0,0,-5) gives Quaternion.Euler(0,90,0)*(0,0,-5) = (-5,0,0), which is added to the
			// follow point.
			targetPosition += Quaternion.Euler(rotation) * distance;
			if (!smoothRotation)
			{
				// Uses the no-deltaTime overload, so each step scales with the frame time of the
				// call.
				targetPosition = Vector3.SmoothDamp(gameObject.transform.position, targetPosition, ref velocity, smooth);
			}
			// Only the position is written; this node never changes the transform's rotation.
			gameObject.transform.position = targetPosition;
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + usedObject2.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.movementNodeColor;
            }
        }
	}

    /// <summary>
    /// Clamps each enabled axis of one chosen vector on the selected objects between per-axis
    /// minimum and maximum values, then writes the vector back.
    /// </summary>
    [EditorHelp("Clamp Transform", "Clamps the axes of a game object's position, rotation, scale, veloctiy or a direction (e.g. up, left, etc.) between two values.", "")]
	[NodeInfo("Movement/Movement")]
	public class ClampTransformNode : BaseSchematicNode 
	{
		/// <summary>
		/// Minimum and maximum values are read only for axes whose clamp flag is on, and they are
		/// re-evaluated on every Clamp call.
		/// </summary>
		[EditorHelp("X-Axis Minimum", "The minimum value the X-axis will have.", "")]
		[EditorSeparator]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> xMin;
		[EditorHelp("X-Axis Maximum", "The maximum value the X-axis will have.", "")]
		[EditorSeparator]
		[EditorEndCondition]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> xMax;
		[EditorHelp("Y-Axis Minimum", "The minimum value the Y-axis will have.", "")]
		[EditorSeparator]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> yMin;
		[EditorHelp("Y-Axis Maximum", "The maximum value the Y-axis will have.", "")]
		[EditorSeparator]
		[EditorEndCondition]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> yMax;
		[EditorHelp("Z-Axis Minimum", "The minimum value the Z-axis will have.", "")]
		[EditorSeparator]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> zMin;
		[EditorHelp("Z-Axis Maximum", "The maximum value the Z-axis will have.", "")]
		[EditorSeparator]
		[EditorEndCondition]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> zMax;
		
		[EditorTitleLabel("Clamp Object")]
		[EditorLabel("The object that will be used.")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// Picks which vector is read and written back. LastMoveDirection has no branch in Execute,
		/// so that choice leaves objects unchanged.
		/// </summary>
		[EditorHelp("Value Origin", "Select the Vector3 value that will be clamped:"
		+ "\n- Position: The position of the transform (in world space).\n- Rotation: The rotation (euler angles) of the transform."
		+ "\n- Scale: The scale (local scale) of the transform.\n- Up: The up direction of the game object in world space."
		+ "\n- Down: The down direction of the game object in world space.\n- Forward: The forward direction of the game object in world space."
		+ "\n- Back: The back direction of the game object in world space.\n- Right: The right direction of the game object in world space."
		+ "\n- Left: The left direction of the game object in world space.\n- Velocity: The velocity of a 'Rigidbody' or 'Rigidbody2D' " +
        "component attached to the game object."
		+ "\n- Local Position: The local position of the transform.\n- Local Rotation: The local rotation (euler angles) of the transform."
		+ "\n- Last Move Direction: Not supported.", "")]
		[EditorSeparator]
		public TransformVectorOrigin valueOrigin = TransformVectorOrigin.Position;
		/// <summary>
		/// Only applies to Position. A 3D Rigidbody is tried first, then Rigidbody2D, and the
		/// transform is the fallback.
		/// </summary>
		[EditorHelp("Use Rigidbody", "The position of a 'Rigidbody' or 'Rigidbody2D' component will be clamped instead."
		+ "\nIf disabled or no rigidbody was found, the transform will be clamped.", "")]
		[EditorCondition("valueOrigin", TransformVectorOrigin.Position)]
		[EditorEndCondition]
		public bool useRigidbody = false;
		[EditorHelp("Clamp X-Axis", "The X-axis of the Vector3 will be clamped.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Clamp X-Axis")]
		public bool clampX = false;
		/// <summary>
		/// Uses ValueHelper.ClampAngle instead of Mathf.Clamp for this axis.
		/// </summary>
		[EditorHelp("Is Rotation Clamp", "The axis will be clamped as a rotation, considering the rotation's loop (0-360).", "")]
		[EditorCondition("clampX", true)]
		public bool xRotationClamp = false;
		[EditorHelp("Clamp Y-Axis", "The Y-axis of the Vector3 will be clamped.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Clamp Y-Axis")]
		public bool clampY = false;
		[EditorHelp("Is Rotation Clamp", "The axis will be clamped as a rotation, considering the rotation's loop (0-360).", "")]
		[EditorCondition("clampY", true)]
		public bool yRotationClamp = false;
		[EditorHelp("Clamp Z-Axis", "The Z-axis of the Vector3 will be clamped.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Clamp Z-Axis")]
		public bool clampZ = false;
		[EditorHelp("Is Rotation Clamp", "The axis will be clamped as a rotation, considering the rotation's loop (0-360).", "")]
		[EditorCondition("clampZ", true)]
		public bool zRotationClamp = false;

        public override void Execute(Schematic schematic)
		{
			List<GameObject> objectList = usedObject.GetObjects(schematic);

			for (int i = 0; i < objectList.Count; i++)
			{
				if (objectList[i] != null)
                {
					// One branch per origin. Each reads the vector, clamps it and assigns it back
					// to the same property.
					if (valueOrigin == TransformVectorOrigin.Position)
                    {
						if (useRigidbody)
                        {
							Rigidbody rb = objectList[i].GetComponent<Rigidbody>();
							if (rb != null)
                            {
								rb.position = Clamp(rb.position, schematic);
							}
                            else
                            {
								Rigidbody2D rb2 = objectList[i].GetComponent<Rigidbody2D>();
								if (rb2 != null)
                                {
									// The Vector2 position widens to a Vector3 with z of 0, and z
									// is dropped again on assignment. A Z clamp of 1 to 2 turns
									// that 0 into 1, which is then discarded, so only X and Y take
									// effect.
									rb2.position = Clamp(rb2.position, schematic);
								}
								else
                                {
									objectList[i].transform.position = Clamp(objectList[i].transform.position, schematic);						
								}
							}
						}
						else
                        {
							objectList[i].transform.position = Clamp(objectList[i].transform.position, schematic);
						}
					}
					else if (TransformVectorOrigin.Rotation == valueOrigin)
                    {
						// eulerAngles comes back in the 0 to 360 range. With a plain clamp of -10
						// to 10, an angle of 350 (which equals -10) becomes 10, which is why the
						// rotation clamp flags exist.
						objectList[i].transform.eulerAngles = Clamp(objectList[i].transform.eulerAngles, schematic);						
					}
					else if (TransformVectorOrigin.Scale == valueOrigin)
                    {
						objectList[i].transform.localScale = Clamp(objectList[i].transform.localScale, schematic);
					}
					else if (TransformVectorOrigin.Up == valueOrigin)
                    {
						// Direction vectors are clamped per component. Assigning transform.up
						// rotates the object so its up axis points along the clamped vector.
						objectList[i].transform.up = Clamp(objectList[i].transform.up, schematic);
					}
					else if (TransformVectorOrigin.Down == valueOrigin)
                    {
						// Negating before and after the clamp makes the limits apply to the down
						// direction. Down (0,-1,0) with a Y minimum of -0.5 becomes (0,-0.5,0), so
						// up is set from (0,0.5,0).
						objectList[i].transform.up = -Clamp(-objectList[i].transform.up, schematic);
					}
					else if (TransformVectorOrigin.Forward == valueOrigin)
                    {
						objectList[i].transform.forward = Clamp(objectList[i].transform.forward, schematic);
					}
					else if (TransformVectorOrigin.Back == valueOrigin)
                    {
						objectList[i].transform.forward = -Clamp(-objectList[i].transform.forward, schematic);
					}
					else if (TransformVectorOrigin.Right == valueOrigin)
                    {
						objectList[i].transform.right = Clamp(objectList[i].transform.right, schematic);
					}
					else if (TransformVectorOrigin.Left == valueOrigin)
                    {
						objectList[i].transform.right = -Clamp(-objectList[i].transform.right, schematic);
					}
					else if (TransformVectorOrigin.Velocity == valueOrigin)
                    {
						// Objects with neither a Rigidbody nor a Rigidbody2D are left untouched
						// for Velocity.
						Rigidbody rb = objectList[i].GetComponent<Rigidbody>();
						if (rb != null)
                        {
							rb.velocity = Clamp(rb.velocity, schematic);
						}
						else
                        {
							Rigidbody2D rb2 = objectList[i].GetComponent<Rigidbody2D>();
							if (rb2 != null)
                            {
								rb2.velocity = Clamp(rb2.velocity, schematic);
							}
						}
					}
					else if (TransformVectorOrigin.LocalPosition == valueOrigin)
                    {
						objectList[i].transform.localPosition = Clamp(objectList[i].transform.localPosition, schematic);						
					}
					else if (TransformVectorOrigin.LocalRotation == valueOrigin)
                    {
						objectList[i].transform.localEulerAngles = Clamp(objectList[i].transform.localEulerAngles, schematic);						
					}
                }
            }
            // The list goes back to the pool only after every object has been written.
            Maki.Pooling.GameObjectLists.Add(objectList);
            schematic.NodeFinished(next);
        }

		/// <summary>
		/// Axes with their clamp flag off pass through unchanged. Enabled axes use either the
		/// angle-aware clamp or Mathf.Clamp, depending on their rotation flag.
		/// </summary>
		Vector3 Clamp(Vector3 value, Schematic schematic)
        {
			return new Vector3(clampX ? (xRotationClamp ? ValueHelper.ClampAngle(value.x, xMin.GetValue(schematic), xMax.GetValue(schematic)) : Mathf.Clamp(value.x, xMin.GetValue(schematic), xMax.GetValue(schematic))) : value.x,
				clampY ? (yRotationClamp ? ValueHelper.ClampAngle(value.y, yMin.GetValue(schematic), yMax.GetValue(schematic)) : Mathf.Clamp(value.y, yMin.GetValue(schematic), yMax.GetValue(schematic))) : value.y,
				clampZ ? (zRotationClamp ? ValueHelper.ClampAngle(value.z, zMin.GetValue(schematic), zMax.GetValue(schematic)) : Mathf.Clamp(value.z, zMin.GetValue(schematic), zMax.GetValue(schematic))) : value.z
			);
		}
		
		public override string GetNodeDetails() 
		{
			// Produces an editor summary such as "Position Clamp X Z", listing only the enabled
			// axes.
			return usedObject.ToString() + ": " + valueOrigin.ToString() + " Clamp" +
				(clampX ? " X" : "") + (clampY ? " Y" : "") + (clampZ ? " Z" : "");
		}

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.movementNodeColor;
            }
        }
    }
}
