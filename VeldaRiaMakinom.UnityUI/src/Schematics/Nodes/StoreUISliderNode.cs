/*
 * Stores the value of a uGUI Slider in a float variable with the Set operator. When useNormalized
 * is set it stores normalizedValue instead of the raw value. Execute branches on whether the
 * variable targets the same selection as usedObject. If it does, each object with a Slider writes
 * into its own ObjectVariablesComponent. Otherwise the first Slider found provides one value for
 * every handler from GetHandlers. The list used on either path is added back to Maki.Pooling
 * before the node finishes toward next.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Components;


namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node that stores a slider value into a float variable.
	/// </summary>
	[EditorHelp("Store UI Slider", "Stores the value of a 'Slider' component into a float variable.", "")]
	[NodeInfo("UI/UI Components")]
	public class StoreUISliderNode : BaseSchematicNode {

		/// <summary>
		/// The target variable.
		/// </summary>
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		/// <summary>
		/// If normalized value should be used.
		/// </summary>
		[EditorHelp("Use Normalized Value", "Use the normalized value (0-1) of the slider.", "")]
		public bool useNormalized = false;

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

			// The useNormalized check is made on every write instead of once, but the result is
			// the same on both paths for a given Slider.
			if (variable.IsSameObject(usedObject)) {
				List<GameObject> objects = usedObject.GetObjects(schematic);
				for (int i = 0; i < objects.Count; i++) {
					if (objects[i] != null) {
						Slider sliderComp = objects[i].GetComponent<Slider>();
						if (sliderComp != null) {
							// GetComponentInChildren also finds the component on the object
							// itself; objects without one are left unchanged.
							ObjectVariablesComponent variablesComponent = objects[i].GetComponentInChildren<ObjectVariablesComponent>();
							if (variablesComponent != null)
								variable.ChangeFloat(schematic, variablesComponent.Handler, variableKey, (useNormalized) ? sliderComp.normalizedValue : sliderComp.value, FloatOperator.Set);
						}
					}
				}
				Maki.Pooling.GameObjectLists.Add(objects);
			} else {
				Slider sliderComp = usedObject.GetFirstComponent<Slider>(schematic, ComponentScopeSingle.InObject);
				if (sliderComp != null) {
					List<VariableHandler> handlers = variable.GetHandlers(schematic);
					for (int i = 0; i < handlers.Count; i++) {
						// Unity's normalizedValue maps value into 0 to 1 over minValue to
						// maxValue: with min 0, max 10 and value 5, useNormalized stores 0.5,
						// otherwise 5.
						variable.ChangeFloat(schematic, handlers[i], variableKey, (useNormalized) ? sliderComp.normalizedValue : sliderComp.value, FloatOperator.Set);
					}
					Maki.Pooling.VariableHandlerLists.Add(handlers);
				}
			}

			// Always called, including when no Slider was found, so the schematic is never held at
			// this node.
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
