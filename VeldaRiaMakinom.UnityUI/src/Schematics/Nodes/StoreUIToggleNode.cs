/*
 * Stores the isOn state of a uGUI Toggle in a bool variable. Execute branches on
 * variable.IsSameObject(usedObject). On the first branch each selected object holding a Toggle
 * writes its own state into the variables component on it or its children. On the second, the
 * state of the first Toggle found is written to every handler the variable returns. The list used
 * is added to its pool, and control moves to next.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Components;


namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node that stores a toggle value into a bool variable.
	/// </summary>
	[EditorHelp("Store UI Toggle", "Stores the toggle value of a 'Toggle' component into a bool variable.", "")]
	[NodeInfo("UI/UI Components")]
	public class StoreUIToggleNode : BaseSchematicNode {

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
			string variableKey = variable.key.GetValue(schematic);

			// On this branch an object's state only ever lands in that same object's variables, so
			// toggles that are on and off are stored separately.
			if (variable.IsSameObject(usedObject)) {
				List<GameObject> objects = usedObject.GetObjects(schematic);
				for (int i = 0; i < objects.Count; i++) {
					if (objects[i] != null) {
						Toggle toggleComp = objects[i].GetComponent<Toggle>();
						if (toggleComp != null) {
							ObjectVariablesComponent variablesComponent = objects[i].GetComponentInChildren<ObjectVariablesComponent>();
							// A Toggle on an object without an ObjectVariablesComponent is read
							// but nothing is stored for it.
							if (variablesComponent != null)
								variable.ChangeBool(schematic, variablesComponent.Handler, variableKey, toggleComp.isOn);
						}
					}
				}
				Maki.Pooling.GameObjectLists.Add(objects);
			} else {
				Toggle toggleComp = usedObject.GetFirstComponent<Toggle>(schematic, ComponentScopeSingle.InObject);
				// Without a Toggle nothing is stored, and no handler list is taken or returned.
				if (toggleComp != null) {
					List<VariableHandler> handlers = variable.GetHandlers(schematic);
					for (int i = 0; i < handlers.Count; i++) {
						variable.ChangeBool(schematic, handlers[i], variableKey, toggleComp.isOn);
					}
					Maki.Pooling.VariableHandlerLists.Add(handlers);
				}
			}

			// Called on both branches, so the flow continues even when nothing was stored.
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// See BaseSchematicNode.
		/// </summary>
		public override string GetNodeDetails() {
			return variable.ToString() + " = " + usedObject.ToString();
		}

		/// <summary>
		/// See BaseSchematicNode.
		/// </summary>
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
	}
}
