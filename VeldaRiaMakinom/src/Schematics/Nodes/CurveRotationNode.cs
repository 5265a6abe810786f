/*
 * Rotates each selected game object with up to three animation curves, one per enabled axis,
 * through the object's RotatorComponent. Execute gathers the objects and passes them to a Runtime,
 * which handles one object per Continue call. Between objects the Runtime either recurses directly
 * or reschedules itself after the time-between delay. The rotation duration is the latest final
 * key time among the enabled curves. It is computed once in the constructor, shared by all
 * objects, and also used as the wait before the next node.
 */
using UnityEngine;
using VeldaRia.Makinom.Components;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Curve Rotation", "Rotates a game object using curves.\nThe curve values are added to the game object's original rotation at the start of the node.")]
	[NodeInfo("Movement/Rotation")]
	public class CurveRotationNode : BaseSchematicNode
	{
		/// <summary>
		/// Shown and used only when its axis is enabled. For a disabled axis, null is passed to
		/// RotatorComponent instead of this curve.
		/// </summary>
		[EditorHelp("X-Axis Curve", "Define the curve used for the X-axis.")]
		[EditorCondition("xRotate", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AnimationCurve xCurve;
		[EditorHelp("Y-Axis Curve", "Define the curve used for the Y-axis.")]
		[EditorCondition("yRotate", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AnimationCurve yCurve;
		[EditorHelp("Z-Axis Curve", "Define the curve used for the Z-axis.")]
		[EditorCondition("zRotate", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AnimationCurve zCurve;

		[EditorTitleLabel("Rotating Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorSeparator]
		public RotateComponentSettings componentSettings = new RotateComponentSettings();
		[EditorHelp("Time Between (s)", "The time in seconds between rotating two objects.\nOnly used if greater than 0 and more than one object will be rotated.")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		[EditorHelp("Wait Between", "Wait for all objects to start rotating before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
		public bool waitBetween = true;
		[EditorHelp("Wait", "Wait until the rotation has finished before the next node is executed.")]
		[EditorCondition("waitBetween", true)]
		[EditorEndCondition]
		public bool wait = false;
		[EditorHelp("Rotate X-Axis", "Rotate the game object along the X-axis.")]
		[EditorSeparator]
		[EditorTitleLabel("X-Axis")]
		public bool xRotate = false;
		[EditorHelp("Rotate Y-Axis", "Rotate the game object along the Y-axis.")]
		[EditorSeparator]
		[EditorTitleLabel("Y-Axis")]
		public bool yRotate = false;
		[EditorHelp("Rotate Z-Axis", "Rotate the game object along the Z-axis.")]
		[EditorSeparator]
		[EditorTitleLabel("Z-Axis")]
		public bool zRotate = false;

		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			// An empty selection is pooled and the node finishes immediately.
			if (list.Count > 0)
			{
				new Runtime(this, schematic, list).Continue();
				// Without waitBetween the next node runs right after the first object starts. The
				// remaining objects continue through scheduled Continue calls.
				if (!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(next);
			}
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString() + (wait ? " (wait)" : "");
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.movementNodeColor; }
		}

		public class Runtime : SchematicRuntimeNode<CurveRotationNode>
		{
			List<GameObject> list;
			int index = 0;
			/// <summary>
			/// Longest end time over the enabled curves. For example, an X curve ending at 1.5 and
			/// a Y curve ending at 2 give 2. With no axis enabled it stays 0.
			/// </summary>
			float rotationTime = 0;
			float timeBetween = 0;

			public Runtime(CurveRotationNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
			{
				this.list = list;
				if (settings.xRotate)
				{
					// The last key is taken as the curve's end, because Unity keeps AnimationCurve
					// keys sorted by time.
					rotationTime = Mathf.Max(rotationTime, settings.xCurve[settings.xCurve.length - 1].time);
				}
				if (settings.yRotate)
				{
					rotationTime = Mathf.Max(rotationTime, settings.yCurve[settings.yCurve.length - 1].time);
				}
				if (settings.zRotate)
				{
					rotationTime = Mathf.Max(rotationTime, settings.zCurve[settings.zCurve.length - 1].time);
				}
				// Read once, so every gap between objects uses the same delay.
				timeBetween = settings.timeBetweenValue.GetValue(schematic);
			}

			public override void Continue()
			{
				// Null entries are skipped but still advance the index.
				if (list[index] != null)
				{
					RotatorComponent comp = ComponentHelper.Get<RotatorComponent>(list[index]);
					// Every object gets the full rotationTime, even when an enabled curve ends
					// earlier than the longest one.
					comp.RotateByCurve(settings.componentSettings.CreateInstance(list[index]), settings.xRotate ? settings.xCurve : null, settings.yRotate ? settings.yCurve : null, settings.zRotate ? settings.zCurve : null, rotationTime, schematic.GetDeltaTime, schematic.InPause);
				}

				index++;

				if (index < list.Count)
				{
					// A positive delay schedules the next object. Zero or a negative value
					// recurses and starts all objects in the same frame.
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
					// The object list goes back to the pool once the last object has started.
					Maki.Pooling.GameObjectLists.Add(list);
					list = null;
					if (settings.waitBetween)
					{
						// Unlike the fade-based rotation nodes, waiting here does not depend on a
						// fade flag. It always lasts rotationTime after the last object starts.
						if (settings.wait)
						{
							schematic.StartTime(rotationTime, settings.next);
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
