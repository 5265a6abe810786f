/*
 * Turns each selected game object one step around a pivot: either a target object's position or a
 * configured position. It uses Transform.RotateAround, with the change vector as the axis and the
 * speed as the angle in degrees. With delta time on, the angle is speed times the schematic's
 * delta time, so repeated calls give a steady angular speed. For example, speed 90 with a 0.02 s
 * delta turns 1.8 degrees per call. The node finishes immediately.
 */
using UnityEngine;
using VeldaRia.Makinom.Components;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Rotate Around", "Rotates a game object around a position or another object - use this node for 'Update' type machines/schematics.\nThis node will only move the game object a tiny distance and needs to be called repeatedly, e.g. in a 'Tick' machine.")]
	[NodeInfo("Movement/Rotation")]
	public class RotateAroundNode : BaseSchematicNode
	{
		[EditorSeparator]
		[EditorTitleLabel("Target Object")]
		[EditorCondition("aroundObject", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject2;

		[EditorTitleLabel("Rotating Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorSeparator]
		[EditorTitleLabel("Rotation Change")]
		public Vector3Value<SchematicObjectSelection> change = new Vector3Value<SchematicObjectSelection>();
		[EditorHelp("Rotation Speed", "The speed used for the rotation.")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> speed = new FloatValue<SchematicObjectSelection>(1);
		[EditorHelp("Use Delta Time", "Multiply the rotation speed with Time.deltaTime.")]
		[EditorSeparator]
		public bool useDeltaTime = true;
		[EditorHelp("Around Object", "Rotates around another object.\nIf disabled, the object rotates around a defined position.")]
		[EditorSeparator]
		[EditorTitleLabel("Rotate Around")]
		public bool aroundObject = false;

		[EditorSeparator]
		[EditorTitleLabel("Target Position")]
		[EditorCondition("aroundObject", false)]
		[EditorEndCondition]
		public Vector3Value<SchematicObjectSelection> targetPosition = new Vector3Value<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			// The pivot object is resolved once for all rotating objects. If aroundObject is set
			// and no target is found, nothing is rotated.
			GameObject target = aroundObject ? usedObject2.GetObject(schematic) : null;

			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					if (aroundObject)
					{
						if (target != null)
						{
							// Axis and speed are evaluated again for each object, and so is the
							// target position in the other branch.
							list[i].transform.RotateAround(target.transform.position, change.GetValue(schematic), useDeltaTime ? speed.GetValue(schematic) * schematic.GetDeltaTime() : speed.GetValue(schematic));
						}
					}
					else
					{
						list[i].transform.RotateAround(targetPosition.GetValue(schematic), change.GetValue(schematic), useDeltaTime ? speed.GetValue(schematic) * schematic.GetDeltaTime() : speed.GetValue(schematic));
					}
				}
			}

			// The selection list is pooled before the node finishes.
			Maki.Pooling.GameObjectLists.Add(list);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// The summary shows the rotating objects, the pivot (object or position), the axis and
			// whether delta time is used.
			return usedObject.ToString() + ": " + (aroundObject ? usedObject2.ToString() : targetPosition.ToString()) + change.ToString() + (useDeltaTime ? " Delta Time" : "");
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.movementNodeColor; }
		}
	}
}
