using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VeldaRia.Makinom.Schematics;


namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node that invokes an input field component action.
	/// </summary>
	[EditorHelp("UI Input Field", "Changes settings of an 'Input Field' component.", "")]
	[NodeInfoAttribute("UI/UI Components")]
	public class UIInputFieldNode : BaseSchematicNode {

		/// <summary>
		/// If it should set the value.
		/// </summary>
		[EditorHelp("Set Value", "Set the text value of the input field component.", "")]
		[EditorSeparator][EditorTitleLabel("Toggle Settings")]
		public bool setValue = false;
		/// <summary>
		/// Only evaluated when setValue is on; the same text is written to every selected input
		/// field.
		/// </summary>
		[EditorHelp("Text", "The text value that will be used.", "")]
		[EditorCondition("setValue", true)][EditorEndCondition][EditorAutoInit]
		public StringValue<SchematicObjectSelection> value;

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
					// Objects that have no InputField are skipped without error.
					InputField inputField = objects[i].GetComponent<InputField>();
					if (inputField != null) {
						if (setValue)
							inputField.text = value.GetValue(schematic);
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
