/*
 * Reads the text of a uGUI Input Field and stores it in a string variable with the Set operator.
 * Execute chooses a path with variable.IsSameObject(usedObject). On the first path each selected
 * object writes into its own ObjectVariablesComponent. On the second, the text of the first Input
 * Field is copied to every handler from variable.GetHandlers. The list used on the chosen path is
 * added to Maki.Pooling, and the node then finishes toward next.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Components;


namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node that stores an input field value into a string variable.
	/// </summary>
	[EditorHelp("Store UI Input Field", "Stores the text value of an 'Input Field' component into a string variable.", "")]
	[NodeInfo("UI/UI Components")]
	public class StoreUIInputFieldNode : BaseSchematicNode {

		/// <summary>
		/// The target variable.
		/// </summary>
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		/// <summary>
		/// The used object.
		/// </summary>
		[EditorSeparator][EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		/// <summary>
		/// See BaseSchematicNode.
		/// </summary>
		public override void Execute(Schematic schematic) {
			// The key is resolved once, before the branch, so every write in this run uses the
			// same variable name.
			string variableKey = variable.key.GetValue(schematic);

			if (variable.IsSameObject(usedObject)) {
				List<GameObject> objects = usedObject.GetObjects(schematic);
				for (int i = 0; i < objects.Count; i++) {
					// Null entries in the selection and objects without an Input Field are skipped
					// rather than treated as errors.
					if (objects[i] != null) {
						InputField inputField = objects[i].GetComponent<InputField>();
						if (inputField != null) {
							ObjectVariablesComponent variablesComponent = objects[i].GetComponentInChildren<ObjectVariablesComponent>();
							if (variablesComponent != null)
								variable.ChangeString(schematic, variablesComponent.Handler, variableKey, inputField.text, StringOperator.Set, "");
						}
					}
				}
				Maki.Pooling.GameObjectLists.Add(objects);
			} else {
				InputField inputField = usedObject.GetFirstComponent<InputField>(schematic, ComponentScopeSingle.InObject);
				// If no Input Field is found, nothing is stored and GetHandlers is never called,
				// so no handler list is taken from the pool or returned to it.
				if (inputField != null) {
					List<VariableHandler> handlers = variable.GetHandlers(schematic);
					for (int i = 0; i < handlers.Count; i++) {
						variable.ChangeString(schematic, handlers[i], variableKey, inputField.text, StringOperator.Set, "");
					}
					Maki.Pooling.VariableHandlerLists.Add(handlers);
				}
			}

			schematic.NodeFinished(next);
		}

		/// <summary>
		/// See BaseSchematicNode.
		/// </summary>
		public override string GetNodeDetails() {
			// Editor summary in the form "variable = object"; it does not read the text.
			return variable.ToString() + " = " + usedObject.ToString();
		}

		/// <summary>
		/// See BaseSchematicNode.
		/// </summary>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}
}
