/*
 * Stores the value of a uGUI Scrollbar in a float variable with FloatOperator.Set. Execute has the
 * same two-path shape as the other store nodes. When the variable targets the same selection, each
 * object with a Scrollbar writes its own value into the variables component found on it or its
 * children. Otherwise one value, from the first Scrollbar in the selection, is written to every
 * handler. The list used is added to its pool, and the node finishes toward next.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Components;


namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node that stores a scrollbar value into a float variable.
	/// </summary>
	[EditorHelp("Store UI Scrollbar", "Stores the value of a 'Scrollbar' component into a float variable.", "")]
	[NodeInfoAttribute("UI/UI Components")]
	public class StoreUIScrollbarNode : BaseSchematicNode {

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

			// With the same-object path, two scrollbars at 0.25 and 0.75 store 0.25 and 0.75 in
			// their own objects; with the other path only the first value is used.
			if (variable.IsSameObject(usedObject)) {
				List<GameObject> objects = usedObject.GetObjects(schematic);
				for (int i = 0; i < objects.Count; i++) {
					if (objects[i] != null) {
						Scrollbar scrollbarComp = objects[i].GetComponent<Scrollbar>();
						if (scrollbarComp != null) {
							ObjectVariablesComponent variablesComponent = objects[i].GetComponentInChildren<ObjectVariablesComponent>();
							if (variablesComponent != null)
								variable.ChangeFloat(schematic, variablesComponent.Handler, variableKey, scrollbarComp.value, FloatOperator.Set);
						}
					}
				}
				Maki.Pooling.GameObjectLists.Add(objects);
			} else {
				// ComponentScopeSingle.InObject is passed through to GetFirstComponent; this path
				// does not read the component itself from children.
				Scrollbar scrollbarComp = usedObject.GetFirstComponent<Scrollbar>(schematic, ComponentScopeSingle.InObject);
				if (scrollbarComp != null) {
					// The handler list exists only inside this block, so it is returned to
					// Maki.Pooling here and not after the if.
					List<VariableHandler> handlers = variable.GetHandlers(schematic);
					for (int i = 0; i < handlers.Count; i++) {
						variable.ChangeFloat(schematic, handlers[i], variableKey, scrollbarComp.value, FloatOperator.Set);
					}
					Maki.Pooling.VariableHandlerLists.Add(handlers);
				}
			}

			// Reached on both paths, whether or not any Scrollbar was found.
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
