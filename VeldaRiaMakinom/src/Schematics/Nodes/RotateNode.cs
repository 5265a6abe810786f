/*
 * Adds one rotation increment to each selected game object per call. The increment is the change
 * vector scaled by the speed, optionally clamped to the speed's length, and optionally multiplied
 * by delta time. It is applied through ChangeRotation on a component settings instance, and the
 * node finishes immediately.
 */
using UnityEngine;
using VeldaRia.Makinom.Components;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Rotate", "Rotates a game object - use this node for 'Update' type machines/schematics.\nThis node will only move the game object a tiny distance and needs to be called repeatedly, e.g. in a 'Tick' machine.")]
	[NodeInfo("Movement/Rotation")]
	public class RotateNode : BaseSchematicNode
	{
		[EditorTitleLabel("Rotating Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorSeparator]
		public RotateComponentSettings componentSettings = new RotateComponentSettings();
		[EditorSeparator]
		[EditorTitleLabel("Rotation Change")]
		public Vector3Value<SchematicObjectSelection> change = new Vector3Value<SchematicObjectSelection>();
		[EditorHelp("Rotation Speed", "The speed used for the rotation.")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> speed = new FloatValue<SchematicObjectSelection>(1);
		[EditorHelp("Clamp Magnitude", "Make sure the the rotation vector's magnitute doesn't exceed the speed.")]
		public bool clampMagnitude = false;
		[EditorHelp("Use Delta Time", "Multiply the rotation change vector with Time.deltaTime.")]
		[EditorSeparator]
		public bool useDeltaTime = true;

		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					Vector3 add = change.GetValue(schematic);
					float s = speed.GetValue(schematic);
					// Clamping limits the scaled vector's length to the speed. For example, change
					// (3,4,0) with speed 2 becomes (6,8,0), whose length 10 is clamped to
					// (1.2,1.6,0). Without clamping the result stays (6,8,0).
					if (clampMagnitude)
					{
						add = Vector3.ClampMagnitude(add * s, s);
					}
					else
					{
						add *= s;
					}

					// Delta time is applied after clamping, so the clamp limits the rotation per
					// second, not per frame.
					if (useDeltaTime)
					{
						add *= schematic.GetDeltaTime();
					}

					// The increment is added to the current rotation rather than replacing it.
					componentSettings.CreateInstance(list[i]).ChangeRotation(add);
				}
			}

			Maki.Pooling.GameObjectLists.Add(list);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + speed.ToString() + " " + change.ToString() + (useDeltaTime ? " Delta Time" : "");
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.movementNodeColor; }
		}
	}
}
