/*
 * Sets or fades the rotation of each selected game object, handling one object per Continue call.
 * Execute fetches the objects and, if there are any, hands them to a Runtime that walks the list
 * by index. For each object the Runtime either applies the rotation at once through a component
 * settings instance, or starts a timed rotation on the object's RotatorComponent. Between objects
 * it either calls itself directly or reschedules itself after the time-between delay. At the end
 * it returns the list to the pool and, if waitBetween is set, finishes the node, after the fade
 * time when waiting is requested.
 */
using UnityEngine;
using VeldaRia.Makinom.Components;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Change Rotation", "Sets or fades the rotation of a game object.")]
	[NodeInfo("Movement/Rotation")]
	public class ChangeRotationNode : BaseSchematicNode
	{
		[EditorHelp("Time (s)", "The time in seconds used to rotate.")]
		[EditorCondition("fade", true)]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> timeValue;
		/// <summary>
		/// Read only when both fade and interpolate are enabled. It picks the RotatorComponent
		/// overload that takes an interpolation.
		/// </summary>
		[EditorCondition("interpolate", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public Interpolation interpolation;
		[EditorTitleLabel("Rotating Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorSeparator]
		public RotateComponentSettings componentSettings = new RotateComponentSettings();
		[EditorHelp("Time Between (s)", "The time in seconds between rotating two objects.\nOnly used if greater than 0 and more than one object will be rotated.")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		[EditorHelp("Wait Between", "Wait for all objects to start rotating before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
		public bool waitBetween = true;
		[EditorHelp("Set Rotation", "Set the rotation to the defined value.\nIf disabled, the rotation will be added to the current rotation of the game object.")]
		[EditorSeparator]
		[EditorTitleLabel("Rotation")]
		public bool setRotation = false;
		/// <summary>
		/// With set rotation and fade, the object's current Euler angles are subtracted from this
		/// value so the fade gets a relative change. Without fade, the value goes unchanged to
		/// SetRotation or ChangeRotation.
		/// </summary>
		[EditorLabel("Axes set to 0 won't be changed when not using 'Set Rotation'.")]
		public Vector3Value<SchematicObjectSelection> rotation = new Vector3Value<SchematicObjectSelection>(new Vector3(0, 90, 0));
		[EditorHelp("Fade Rotation", "The rotation is changed over time to the new rotation.\nIf disabled, the object's rotation is set to the new rotation immediately.")]
		[EditorSeparator]
		[EditorTitleLabel("Fade Settings")]
		public bool fade = false;
		[EditorHelp("Wait", "Wait until the rotation has finished before the next node is executed.")]
		[EditorCondition("waitBetween", true)]
		[EditorEndCondition]
		public bool wait = false;
		[EditorHelp("Interpolate", "Use interpolation to rotate the game object.\nInterpolation enables you to set a fixed amount of degrees to rotate.\nIf disabled, the rotation is used as speed per second (e.g. rotating Y=90 for 2 seconds would rotate the object by 180 degrees).")]
		public bool interpolate = false;

		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			// An empty selection is returned to the pool and the node finishes at once, without
			// creating a Runtime.
			if (list.Count > 0)
			{
				// The first object is processed synchronously here. With no time-between delay,
				// all objects are processed before this call returns.
				new Runtime(this, schematic, list).Continue();
				// Without waitBetween the next node starts as soon as the first Continue returns.
				// Later objects then keep being processed through StartContinue.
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
			return usedObject.ToString() + ": " + (fade ? "Fade " + timeValue.ToString() + (wait ? "s (wait) " : "s ") : "Set ") + rotation.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.movementNodeColor; }
		}

		public class Runtime : SchematicRuntimeNode<ChangeRotationNode>
		{
			/// <summary>
			/// Owned by the Runtime until the last object is handled. It is then pooled and set to
			/// null.
			/// </summary>
			List<GameObject> list;
			/// <summary>
			/// Index of the next object to handle. It advances even past null entries.
			/// </summary>
			int index = 0;
			float time = 0;
			float timeBetween = 0;

			public Runtime(ChangeRotationNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
			{
				this.list = list;
				// Fixed once for all objects. It is clamped to at least 0 and is 0 without fade,
				// so a time value of -2 becomes 0.
				time = settings.fade ? Mathf.Max(0, settings.timeValue.GetValue(schematic)) : 0;
				timeBetween = settings.timeBetweenValue.GetValue(schematic);
			}

			public override void Continue()
			{
				// Destroyed or missing objects are skipped but still use up their place in the
				// staggered order.
				if (list[index] != null)
				{
					// Evaluated again for every object, so a value that depends on the selection
					// can differ per object.
					Vector3 r = settings.rotation.GetValue(schematic);

					if (settings.fade)
					{
						if (settings.setRotation)
						{
							// The difference to the current rotation can exceed half a turn. For
							// example, a target Y of 10 and a current Y of 350 give -340.
							// SecureVector is then called with -180, 180 and 360.
							r -= list[index].transform.eulerAngles;
							VectorHelper.SecureVector(ref r, -180, 180, 360);
						}

						// The same RotatorComponent receives the timed rotation. It runs on the
						// schematic's delta time and pause state.
						RotatorComponent comp = ComponentHelper.Get<RotatorComponent>(list[index]);

						if (settings.interpolate)
						{
							comp.Rotation(settings.componentSettings.CreateInstance(list[index]), time, r, settings.interpolation, schematic.GetDeltaTime, schematic.InPause);
						}
						else
						{
							comp.Rotation(settings.componentSettings.CreateInstance(list[index]), time, r, schematic.GetDeltaTime, schematic.InPause);
						}
					}
					else
					{
						if (settings.setRotation)
						{
							settings.componentSettings.CreateInstance(list[index]).SetRotation(r);
						}
						else
						{
							settings.componentSettings.CreateInstance(list[index]).ChangeRotation(r);
						}
					}
				}

				// Incremented before the end check, so index equals list.Count once every object
				// has been handled.
				index++;

				if (index < list.Count)
				{
					// With a positive delay the object starts are spread out over time. Otherwise
					// the call recurses, so all objects start in the same frame and the recursion
					// depth grows with the list size.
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
					// Returned to the pool here, so this Runtime must not be continued after the
					// last object.
					Maki.Pooling.GameObjectLists.Add(list);
					list = null;
					if (settings.waitBetween)
					{
						// Wait only matters when fading. The wait lasts the fade time, counted
						// from when the last object started.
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
		}
	}
}
