/*
 * Shakes the position or rotation of each selected game object through its ShakeMoverComponent,
 * staggering the starts by an optional time between. Execute hands the objects to a Runtime, which
 * resolves time, speed, time between and the per-axis intensities once. The Runtime then steps
 * through the objects by index, recursing or passing itself to schematic.StartContinue. After the
 * last object, the next node follows either at once or, with wait on, after the shake time. When
 * waitBetween is off, Execute has already finished the node and wait has no effect.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Components;
namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Shake Object", "Shakes a game object.", "")]
	[NodeInfo("Movement/Movement")]
	public class ShakeObjectNode : BaseSchematicNode
	{
		[EditorTitleLabel("Game Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorSeparator]
		[EditorHelp("Time Between (s)", "The time in seconds between shaking two objects.\nOnly used if greater than 0 and more than one object will be shook.", "")]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		[EditorHelp("Wait Between", "Wait for all objects to start shaking before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		[EditorSeparator]
		[EditorHelp("Time (s)", "The time in seconds the game object will shake.", "")]
		[EditorLimit(0, false)]
		public FloatValue<SchematicObjectSelection> timeValue = new FloatValue<SchematicObjectSelection>(0.5f);
		[EditorHelp("Wait", "Wait until the shaking is done before the next node is executed.", "")]
		public bool wait = false;

		[EditorSeparator]
		[EditorHelp("Shake Rotation", "Shake the rotation instead of the position.")]
		public bool shakeRotation = false;

		[EditorSeparator]
		[EditorHelp("Speed", "The speed at which the game object will shake.", "")]
		public FloatValue<SchematicObjectSelection> speedValue = new FloatValue<SchematicObjectSelection>(75);

		[EditorSeparator]
		[EditorHelp("Shake X-Axis", "Shake the game object along the X-axis.", "")]
		public bool xShake = true;
		[EditorHelp("Intensity X", "How hard the game object will shake on the X-axis.\nBest use a value between 0 and 1.", "")]
		[EditorCondition("xShake", true)]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> xIntensityValue = new FloatValue<SchematicObjectSelection>(.2f);

		[EditorSeparator]
		[EditorHelp("Shake Y-Axis", "Shake the game object along the Y-axis.", "")]
		public bool yShake = false;
		[EditorHelp("Intensity Y", "How hard the game object will shake on the Y-axis.\nBest use a value between 0 and 1.", "")]
		[EditorCondition("yShake", true)]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> yIntensityValue = new FloatValue<SchematicObjectSelection>(.2f);

		[EditorSeparator]
		[EditorHelp("Shake Z-Axis", "Shake the game object along the Z-axis.", "")]
		public bool zShake = false;
		[EditorHelp("Intensity Z", "How hard the game object will shake on the Z-axis.\nBest use a value between 0 and 1.", "")]
		[EditorCondition("zShake", true)]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> zIntensityValue = new FloatValue<SchematicObjectSelection>(.2f);

		public ShakeObjectNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			// With no objects the Runtime is skipped and the node finishes at once, so wait delays
			// nothing.
			if (list.Count > 0)
			{
				new Runtime(this, schematic, list).Continue();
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
			// Builds the selection, the shake time with 's' or 's (wait)', and the speed.
			return usedObject.ToString() + ": " + timeValue.ToString() + (wait ? "s (wait), speed " : "s, speed ") + speedValue.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.movementNodeColor;
			}
		}

		public class Runtime: SchematicRuntimeNode<ShakeObjectNode>
		{
			private List<GameObject> list;
			private int index = 0;
			/// <summary>
			/// All values except the list and index are resolved once in the constructor and shared
			/// by every object.
			/// </summary>
			private float time = 0;
			private float speed = 0;
			private float timeBetween = 0;
			private float xShake = 0;
			private float yShake = 0;
			private float zShake = 0;

			public Runtime(ShakeObjectNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
			{
				this.list = list;
				// Negative times and speeds are clamped to 0; the intensities are passed on
				// unclamped.
				time = Mathf.Max(0, this.settings.timeValue.GetValue(schematic));
				speed = Mathf.Max(0, this.settings.speedValue.GetValue(schematic));
				timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
				// Axes that are switched off get 0 without reading their intensity value.
				xShake = this.settings.xShake ? this.settings.xIntensityValue.GetValue(schematic) : 0;
				yShake = this.settings.yShake ? this.settings.yIntensityValue.GetValue(schematic) : 0;
				zShake = this.settings.zShake ? this.settings.zIntensityValue.GetValue(schematic) : 0;
			}

			public override void Continue()
			{
				// Null entries are skipped but still advance the index.
				if (list[index] != null)
				{
					ShakeMoverComponent shakeComponent = ComponentHelper.Get<ShakeMoverComponent>(list[index]);
					// The schematic's GetDeltaTime and InPause are passed along with the transform
					// and the resolved settings.
					shakeComponent.StartShake(list[index].transform, time, settings.shakeRotation, xShake, yShake, zShake, speed, schematic.GetDeltaTime, schematic.InPause);
				}

				// Update Index
				index++;
				if (index < list.Count)
				{
					// Add Waiting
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
					Maki.Pooling.GameObjectLists.Add(list);
					list = null;
					if (settings.waitBetween)
					{
						// StartTime gets the full shake time, counted from the last object's
						// start: with 3 objects, 0.5 s between and a 2 s shake, that is 1.0 s of
						// staggering plus 2 s.
						if (settings.wait)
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
