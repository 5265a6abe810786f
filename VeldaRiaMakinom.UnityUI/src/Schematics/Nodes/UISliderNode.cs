/*
 * Sets the value and the range of the Slider components on the objects picked by usedObject. Min,
 * max and value each have their own flag, and each is read from the schematic again for every
 * object. Objects that are null or have no Slider are skipped. The list then goes to
 * Maki.Pooling.GameObjectLists, and NodeFinished continues with next.
 */
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("UI Slider", "Changes settings of a 'Slider' component.", "")]
	[NodeInfo("UI/UI Components")]
	public class UISliderNode : BaseSchematicNode
	{
		[EditorHelp("Set Value", "Set the value of the slider component.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Value Settings")]
		public bool setValue = false;

		/// <summary>
		/// This is only shown and used when setValue is on. It decides whether value is taken as a
		/// fraction of the range or as an absolute slider value.
		/// </summary>
		[EditorHelp("Is Normalized", "Sets the normalized value (0-1) of the slider.", "")]
		[EditorCondition("setValue", true)]
		public bool setNormalized = false;

		[EditorHelp("Value", "The value the slider component will be set to.", "")]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> value;

		[EditorHelp("Set Min Value", "Set the minimum value of the slider component.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Min Value Settings")]
		public bool setMinValue = false;

		[EditorHelp("Min Value", "The minimum value the slider component will be set to.", "")]
		[EditorCondition("setMinValue", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> minValue;

		[EditorHelp("Set Max Value", "Set the maximum value of the slider component.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Max Value Settings")]
		public bool setMaxValue = false;

		[EditorHelp("Max Value", "The maximum value the slider component will be set to.", "")]
		[EditorCondition("setMaxValue", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> maxValue;

		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			var usedObjects = usedObject.GetObjects(schematic);

			for (int i = 0; i < usedObjects.Count; i++)
			{
				if (usedObjects[i] != null)
				{
					// A missing Slider leaves that object untouched, with no message.
					var uiSlider = usedObjects[i].GetComponent<Slider>();
					if (uiSlider != null)
					{
						// The range is applied before the value, so the value is clamped against
						// the slider's new min and max.
						if (setMinValue) uiSlider.minValue = minValue.GetValue(schematic);
						if (setMaxValue) uiSlider.maxValue = maxValue.GetValue(schematic);
						if (setValue)
						{
							// normalizedValue maps 0 to 1 onto the range. With min 10 and max 20,
							// 0.5 gives a value of 15, while the same 0.5 written directly to
							// value would be clamped up to 10.
							if (setNormalized) uiSlider.normalizedValue = value.GetValue(schematic);
							else uiSlider.value = value.GetValue(schematic);
						}
					}
				}
			}

			// This is handed on after every object has been processed, and the list is not read
			// afterwards.
			Maki.Pooling.GameObjectLists.Add(usedObjects);

			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			// The value text is appended only when setValue is on. Min and max never show in the
			// summary.
			return usedObject.ToString()+(setValue ? ": "+value.ToString() : "");
		}
		
		public override Color EditorColor => Maki.EditorSettings.uiNodeColor;
	}
}
