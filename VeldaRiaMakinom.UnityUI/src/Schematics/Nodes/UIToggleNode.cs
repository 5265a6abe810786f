using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VeldaRia.Makinom.Schematics;


namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node that invokes a toggle component action.
	/// </summary>
	[EditorHelp("UI Toggle", "Changes settings of a 'Toggle' component.", "")]
	[NodeInfoAttribute("UI/UI Components")]
	public class UIToggleNode : BaseSchematicNode {

		/// <summary>
		/// If it should set the value.
		/// </summary>
		[EditorHelp("Set Value", "Set the toggle value of the toggle component.", "")]
		[EditorSeparator][EditorTitleLabel("Toggle Settings")]
		public bool setValue = false;
		/// <summary>
		/// Only evaluated when setValue is on; with it off the node changes nothing and just moves
		/// on.
		/// </summary>
		[EditorCondition("setValue", true)][EditorEndCondition][EditorAutoInit]
		public BoolValue<SchematicObjectSelection> value;

		/// <summary>
		/// The used object.
		/// </summary>
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		/// <summary>
		/// See BaseSchematicNode.
		/// </summary>
		public override void Execute(Schematic schematic) {
			// Pooled list; it goes back to the pool once the loop has finished.
			List<GameObject> objects = usedObject.GetObjects(schematic);

			for (int i = 0; i < objects.Count; i++) {
				if (objects[i] != null) {
					// Objects that have no Toggle are skipped without error.
					Toggle toggleComp = objects[i].GetComponent<Toggle>();
					if (toggleComp != null) {
						if (setValue)
							toggleComp.isOn = value.GetValue(schematic);
					}
				}
			}

			// Handed back after the loop, so the list must not be used past this point.
			Maki.Pooling.GameObjectLists.Add(objects);
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// See BaseSchematicNode.
		/// </summary>
		public override string GetNodeDetails() {
			return usedObject.ToString() + ((setValue) ? ": " + value.ToString() : "");
		}

		/// <summary>
		/// See BaseSchematicNode.
		/// </summary>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}
}
