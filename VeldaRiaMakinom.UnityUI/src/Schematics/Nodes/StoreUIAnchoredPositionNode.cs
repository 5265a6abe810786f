/*
 * Copies the 3D anchored position of a UI Rect Transform into a Vector3 variable when a schematic
 * runs this node. Execute reads the variable key once and then takes one of two paths. If the
 * variable targets the same selection as usedObject, each selected object writes into its own
 * variables component. Otherwise the first Rect Transform found supplies one value for every
 * handler the variable resolves to. In both cases the list taken on that path is added back to its
 * pool, and control passes to next.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Components;


namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node that stores a rect transform anchored position into a vector3 variable.
	/// </summary>
	[EditorHelp("Store UI Anchored Position", "Stores the anchored position (3D) of a 'Rect Transform' component into a Vector3 variable.", "")]
	[NodeInfo("UI/UI Components")]
	public class StoreUIAnchoredPositionNode : BaseSchematicNode {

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

			// Same-object path: each object's position goes only into that object's own variables,
			// so three selected objects that each have a Rect Transform give three separate writes
			// of three positions.
			if (variable.IsSameObject(usedObject)) {
				List<GameObject> objects = usedObject.GetObjects(schematic);
				for (int i = 0; i < objects.Count; i++) {
					if (objects[i] != null) {
						RectTransform rectComp = objects[i].GetComponent<RectTransform>();
						if (rectComp != null) {
							// Searches the object itself and then its children; an object without
							// a variables component is skipped without any error.
							ObjectVariablesComponent variablesComponent = objects[i].GetComponentInChildren<ObjectVariablesComponent>();
							if (variablesComponent != null)
								variable.ChangeVector3(schematic, variablesComponent.Handler, variableKey, rectComp.anchoredPosition3D, Vector3Operator.Set, false);
						}
					}
				}
				Maki.Pooling.GameObjectLists.Add(objects);
			} else {
				// Other path: only the first Rect Transform is read, so a selection of several
				// objects still stores a single position, copied to every handler.
				RectTransform rectComp = usedObject.GetFirstComponent<RectTransform>(schematic, ComponentScopeSingle.InObject);
				if (rectComp != null) {
					List<VariableHandler> handlers = variable.GetHandlers(schematic);
					for (int i = 0; i < handlers.Count; i++) {
						variable.ChangeVector3(schematic, handlers[i], variableKey, rectComp.anchoredPosition3D, Vector3Operator.Set, false);
					}
					Maki.Pooling.VariableHandlerLists.Add(handlers);
				}
			}

			// Runs on both paths, even when nothing was found or written, so the schematic always
			// continues to next.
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
