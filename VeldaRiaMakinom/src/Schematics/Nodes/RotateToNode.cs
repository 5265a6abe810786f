/*
 * Turns each selected game object toward a world position, a target object or the scene point
 * under the mouse, either instantly or faded over time through the RotatorComponent. Execute
 * gathers the rotating objects and, for the game-object target type, the target objects. It skips
 * the work when either needed list is empty. A Runtime then handles one object per Continue call,
 * staggered by the time-between delay, and resolves the target position separately for each
 * object. With useCenter and several targets, a temporary object with a CenterMoverComponent
 * tracks the targets' center and is destroyed after the last object starts. In 2D mode only the Z
 * angle changes.
 */
using UnityEngine;
using VeldaRia.Makinom.Components;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Rotate To", "Rotates a game object toward a position, a game object or the mouse position.")]
	[NodeInfo("Movement/Rotation")]
	public class RotateToNode : BaseSchematicNode
	{
		[EditorSeparator]
		[EditorCondition("rotationTarget", RotateToType.GameObject)]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject2;
		/// <summary>
		/// Added to the mouse screen position before the raycast. mouseTargetOffset is added
		/// afterwards to the position found in the scene.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Mouse Offset")]
		[EditorLabel("Offset added to the mouse position.")]
		[EditorAutoInit]
		public Vector3Value<SchematicObjectSelection> mouseOffset;
		[EditorSeparator]
		[EditorTitleLabel("Target Offset")]
		[EditorLabel("Offset added to the found position in the scene.")]
		[EditorEndCondition]
		[EditorAutoInit]
		public Vector3Value<SchematicObjectSelection> mouseTargetOffset;
		[EditorHelp("Time (s)", "The time in seconds used to rotate.")]
		[EditorCondition("fade", true)]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> timeValue;
		/// <summary>
		/// Used only when fading. It is passed to both the 2D and 3D RotatorComponent calls.
		/// </summary>
		[EditorEndCondition]
		[EditorAutoInit]
		public Interpolation interpolation;
		[EditorHelp("Is 2D", "Rotate in 2D space.\nRotation will only happen on the Z-axis.")]
		public bool is2D = false;

		[EditorSeparator]
		[EditorTitleLabel("Rotating Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorSeparator]
		public RotateComponentSettings componentSettings = new RotateComponentSettings();
		[EditorHelp("Time Between (s)", "The time in seconds between rotating two objects.\nOnly used if greater than 0 and more than one object will be rotated.")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		[EditorHelp("Wait Between", "Wait for all objects to start rotating before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
		public bool waitBetween = true;

		[EditorSeparator]
		[EditorTitleLabel("Upward Direction")]
		[EditorCondition("is2D", false)]
		[EditorEndCondition]
		public Vector3Value<SchematicObjectSelection> upward = new Vector3Value<SchematicObjectSelection>(Vector3Direction.Up);

		[EditorHelp("Rotation Target", "Select the target of the rotation:\n- Position: A position in world space.\n- Game Object: The position of a game object.\n- Mouse Position: The position of the mouse cursor (uses a raycast to find the position in the scene).")]
		[EditorSeparator]
		[EditorTitleLabel("Rotation Target Settings")]
		public RotateToType rotationTarget = RotateToType.Position;

		[EditorSeparator]
		[EditorCondition("rotationTarget", RotateToType.Position)]
		[EditorEndCondition]
		[EditorAutoInit]
		public Vector3Value<SchematicObjectSelection> position = new Vector3Value<SchematicObjectSelection>();
		[EditorHelp("Use Center", "The center of all target objects will be used.\nIf disabled, the target object with the same index as the moving object is used (or the first existing target object).")]
		public bool useCenter = false;
		/// <summary>
		/// Together with offset, it decides how the offset is applied to a target object's
		/// transform. Both are also passed to the center mover.
		/// </summary>
		public LocalSpace localSpace = new LocalSpace(false);
		[EditorHelp("Offset", "The offset added to the target object.")]
		[EditorEndCondition]
		public Vector3 offset = Vector3.zero;
		[EditorSeparator]
		[EditorTitleLabel("Raycast Settings")]
		[EditorCondition("rotationTarget", RotateToType.MousePosition)]
		public RaycastTypeOverride raycastType = new RaycastTypeOverride();
		[EditorHelp("Distance", "The distance the raycast will use.")]
		public FloatValue<SchematicObjectSelection> distanceValue = new FloatValue<SchematicObjectSelection>(100);
		[EditorHelp("Layer Mask", "Select the layers the raycast will use.\nOnly objects on the selected layers can be hit by the raycast.")]
		public LayerMask layerMask = -1;
		[EditorHelp("Fade Rotation", "The rotation is changed over time to the new rotation.\nIf disabled, the object's rotation is set to the new rotation immediately.")]
		[EditorSeparator]
		[EditorTitleLabel("Fade Settings")]
		public bool fade = false;
		[EditorHelp("Wait", "Wait until the rotation has finished before the next node is executed.")]
		[EditorCondition("waitBetween", true)]
		[EditorEndCondition]
		public bool wait = false;

		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			// Target objects are fetched only for the game-object target type. The other types
			// leave this null.
			List<GameObject> targetList = RotateToType.GameObject == rotationTarget ? usedObject2.GetObjects(schematic) : null;

			// The node runs only if there are objects to rotate and, for the game-object type, at
			// least one target.
			if (list.Count > 0 && !(RotateToType.GameObject == rotationTarget && targetList.Count <= 0))
			{
				new Runtime(this, schematic, list, targetList).Continue();
				// Without waitBetween, the next node starts right after the first object is
				// handled.
				if (!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				Maki.Pooling.GameObjectLists.Add(targetList);
				schematic.NodeFinished(next);
			}
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + (fade ? "Fade " + timeValue.ToString() + (wait ? "s (wait) " : "s ") : "Set ") + (RotateToType.GameObject == rotationTarget ? usedObject2.ToString() : rotationTarget != RotateToType.Position ? "Mouse Position" : position.ToString());
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.movementNodeColor; }
		}

		public class Runtime : SchematicRuntimeNode<RotateToNode>
		{
			List<GameObject> list;
			List<GameObject> target;
			/// <summary>
			/// Holds either the single target itself or a created helper object that follows the
			/// center of several targets.
			/// </summary>
			GameObject centerObj;
			int index = 0;
			float distance = 0;
			float time = 0;
			float timeBetween = 0;

			public Runtime(RotateToNode settings, Schematic schematic, List<GameObject> list, List<GameObject> target) : base(settings, schematic)
			{
				this.list = list;
				this.target = target;
				// Distance, fade time and time-between are read once. Every object uses the same
				// values.
				distance = settings.distanceValue.GetValue(schematic);
				time = settings.fade ? Mathf.Max(0, settings.timeValue.GetValue(schematic)) : 0;
				timeBetween = settings.timeBetweenValue.GetValue(schematic);
				if (settings.useCenter && this.target != null && this.target.Count > 0)
				{
					if (this.target.Count == 1)
					{
						// A single target already is its own center, so no helper object is
						// created.
						centerObj = this.target[0];
					}
					else
					{
						centerObj = new GameObject("_CenterObj");
						CenterMoverComponent comp = centerObj.AddComponent<CenterMoverComponent>();

						// The center mover runs for the whole staggered run: fade time plus one
						// delay per gap. For example, a 1 s fade, 0.5 s between and 4 objects give
						// 1 + 0.5 × 3 = 2.5 s.
						comp.SetCenter(target, settings.localSpace.localSpace, settings.offset, time + (timeBetween * (this.list.Count - 1)), schematic.GetDeltaTime, schematic.InPause);
					}
				}
			}

			public override void Continue()
			{
				if (list[index] != null)
				{
					// The object's own position stays as the fallback when a target object cannot
					// be resolved.
					Vector3 pos = list[index].transform.position;

					RotateToType useType = settings.rotationTarget;

					if (useType == RotateToType.Position)
					{
						pos = settings.position.GetValue(schematic);
					}
					else if (RotateToType.GameObject == useType)
					{
						// Take object from the game object selection.
						GameObject obj = GetTarget();
						if (obj != null)
						{
							// The target's position, with offset applied according to the local
							// space setting.
							pos = settings.localSpace.GetOffsetPosition(obj.transform, settings.offset);
						}
					}
					else if (RotateToType.MousePosition == useType)
					{
						// The mouse position, with its offset, is cast into the scene through the
						// schematic's camera, up to the configured distance on the selected
						// layers. The hit position then gets the target offset.
						pos = VectorHelper.ScreenToScenePosition(VectorHelper.GetMousePosition(settings.mouseOffset.GetValue(schematic)), distance, settings.raycastType, settings.layerMask, schematic.GetCamera()) + settings.mouseTargetOffset.GetValue(schematic);
					}

					if (settings.fade)
					{
						RotatorComponent comp = ComponentHelper.Get<RotatorComponent>(list[index]);
						if (settings.is2D)
						{
							// In 2D the direction to the target becomes a single angle relative to
							// the configured horizontal plane, which the RotatorComponent fades
							// to.
							comp.RotateToPosition2D(settings.componentSettings.CreateInstance(list[index]), VectorHelper.DirectionToAngle(VectorHelper.GetDirection(list[index].transform.position, pos), Maki.GameSettings.horizontalPlane), settings.interpolation, time, schematic.GetDeltaTime, schematic.InPause);
						}
						else
						{
							comp.RotateToPosition(settings.componentSettings.CreateInstance(list[index]), pos, settings.upward.GetValue(schematic), settings.interpolation, time, schematic.GetDeltaTime, schematic.InPause);
						}
					}
					else
					{
						if (settings.is2D)
						{
							// X and Y stay as they are. Only Z is replaced with the angle toward
							// the target.
							Vector3 rot = list[index].transform.eulerAngles;
							rot.z = VectorHelper.DirectionToAngle(VectorHelper.GetDirection(list[index].transform.position, pos), Maki.GameSettings.horizontalPlane);
							settings.componentSettings.CreateInstance(list[index]).SetRotation(rot);
						}
						else
						{
							settings.componentSettings.CreateInstance(list[index]).LookAt(pos, settings.upward.GetValue(schematic));
						}
					}
				}

				index++;

				if (index < list.Count)
				{
					// A positive delay spreads out the object starts. Otherwise the call recurses
					// and all objects start in the same frame.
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
					// The comparison with the first target makes sure only a created helper is
					// destroyed, never a real target object used as the center.
					if (centerObj != null && centerObj != target[0])
					{
						if (settings.wait)
						{
							// When waiting, destruction is delayed by the fade time, so the center
							// keeps existing while the last fade runs.
							UnityWrapper.Destroy(centerObj, time);
						}
						else
						{
							UnityWrapper.Destroy(centerObj);
						}
					}
					// Both lists go back to the pool once the last object has started. The Runtime
					// must not continue after this.
					Maki.Pooling.GameObjectLists.Add(list);
					list = null;
					Maki.Pooling.GameObjectLists.Add(target);
					target = null;
					if (settings.waitBetween)
					{
						// Waiting needs both fade and wait. It lasts the fade time after the last
						// object starts.
						if (settings.fade && settings.wait)
						{
							schematic.StartTime(time, settings.next);
						}
						else
						{
							schematic.NodeFinished(settings.next);
						}
					}
				}
			}

			/// <summary>
			/// Picks the target for the current object. With useCenter it returns the center
			/// object. Otherwise it returns the target at the same index, or the first target when
			/// there are fewer targets than objects. For example, with 3 rotating objects and 2
			/// targets, the third object turns toward target[0].
			/// </summary>
			GameObject GetTarget()
			{
				if (target.Count > 0)
				{
					if (settings.useCenter)
					{
						return centerObj;
					}
					else
					{
						if (index < target.Count)
						{
							return target[index];
						}
						else
						{
							return target[0];
						}
					}
				}
				return null;
			}
		}
	}
}
