/*
 * Sets value, size and number of steps on every uGUI Scrollbar in the selected objects. Each of
 * the three settings has its own bool flag, so any mix of them can be changed. Execute walks all
 * selected objects and skips nulls and objects without a Scrollbar. For each setting that is
 * enabled, it writes the matching FloatValue to the component. The object list is then added to
 * Maki.Pooling, and the node finishes toward next.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VeldaRia.Makinom.Schematics;


namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node that invokes a scrollbar component action.
	/// </summary>
	[EditorHelp("UI Scrollbar", "Changes settings of a 'Scrollbar' component.", "")]
	[NodeInfo("UI/UI Components")]
	public class UIScrollbarNode : BaseSchematicNode {

		/// <summary>
		/// If it should set the value.
		/// </summary>
		[EditorHelp("Set Value", "Set the value of the scrollbar component.", "")]
		[EditorSeparator][EditorTitleLabel("Value Settings")]
		public bool setValue = false;
		/// <summary>
		/// Shown in the editor only while setValue is true; Execute reads it only in that case.
		/// </summary>
		[EditorHelp("Value", "The value the scrollbar component will be set to.", "")]
		[EditorCondition("setValue", true)][EditorEndCondition][EditorAutoInit]
		public FloatValue<SchematicObjectSelection> value;

		/// <summary>
		/// If it should set the size.
		/// </summary>
		[EditorHelp("Set Size", "Set the size of the scrollbar component.\nThe value has to be between 0 and 1, where 1 means it fills the entire scrollbar.", "")]
		[EditorSeparator][EditorTitleLabel("Size Settings")]
		public bool setSize = false;
		/// <summary>
		/// Shown only while setSize is true; per the help text above, sizes run from 0 to 1, where
		/// 1 fills the whole scrollbar.
		/// </summary>
		[EditorHelp("Size", "The size the scrollbar component will be set to.", "")]
		[EditorCondition("setSize", true)][EditorEndCondition][EditorAutoInit]
		public FloatValue<SchematicObjectSelection> size;

		/// <summary>
		/// If it should set the number of steps.
		/// </summary>
		[EditorHelp("Set Step Number", "Set the number of steps of the scrollbar component.\nA value of 0 disables using steps.", "")]
		[EditorSeparator][EditorTitleLabel("Number of Steps Settings")]
		public bool setSteps = false;
		/// <summary>
		/// Kept as a float value and cast to int on use, so 3.7 becomes 3 steps; per the help text,
		/// 0 disables steps.
		/// </summary>
		[EditorHelp("Step Number", "The step number the scrollbar component will be set to.", "")]
		[EditorCondition("setSteps", true)][EditorEndCondition][EditorAutoInit]
		public FloatValue<SchematicObjectSelection> steps;

		/// <summary>
		/// The used object.
		/// </summary>
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		/// <summary>
		/// See BaseSchematicNode.
		/// </summary>
		public override void Execute(Schematic schematic) {
			// Every object in the selection is handled, not only the first one.
			List<GameObject> objects = usedObject.GetObjects(schematic);

			for (int i = 0; i < objects.Count; i++) {
				if (objects[i] != null) {
					Scrollbar scrollbarComp = objects[i].GetComponent<Scrollbar>();
					if (scrollbarComp != null) {
						// The values are evaluated again for each Scrollbar, so three scrollbars
						// mean up to three GetValue calls per enabled setting.
						if (setValue)
							scrollbarComp.value = value.GetValue(schematic);
						if (setSize)
							scrollbarComp.size = size.GetValue(schematic);
						// The cast truncates toward zero, so -0.5 gives 0 steps.
						if (setSteps)
							scrollbarComp.numberOfSteps = (int)steps.GetValue(schematic);
					}
				}
			}

			// The list is added to the pool only after the loop has finished with it.
			Maki.Pooling.GameObjectLists.Add(objects);
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// See BaseSchematicNode.
		/// </summary>
		public override string GetNodeDetails() {
			// Only the value setting appears in the editor summary; size and steps are not shown
			// even when they are enabled.
			return usedObject.ToString() + ((setValue) ? ": " + value.ToString() : "");
		}

		/// <summary>
		/// See BaseSchematicNode.
		/// </summary>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}
}
