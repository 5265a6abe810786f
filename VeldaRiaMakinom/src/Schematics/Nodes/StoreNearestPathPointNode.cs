/*
 * Finds the point on a waypoint path nearest to a moving object and writes it into a Vector3
 * variable through VariableSet.ChangeVector3, passing the operator and the normalize flag along.
 * Execute looks up the path component once and evaluates the variable key once, then takes one of
 * two routes. If the variable target is the moving object itself, each selected object gets its
 * own nearest point stored in its own variables. Otherwise the nearest point of the first moving
 * object is written to every target handler. The node continues with next even when no path
 * component is found.
 */
using UnityEngine;
using VeldaRia.Makinom.Components;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Store nearest path point node.
	/// </summary>
	[EditorHelp("Store Nearest Path Point", "Stores the nearest position of a path to a selected game object into a Vector3 variable.", "")]
	[NodeInfo("Movement/Waypoint Path")]
	public class StoreNearestPathPointNode : BaseSchematicNode
	{
		/// <summary>
		/// Sets where the result is stored and under which key; whether its target is the moving
		/// object decides the route Execute takes.
		/// </summary>
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		/// <summary>
		/// Handed to ChangeVector3 with every write.
		/// </summary>
		[EditorSeparator]
		public Vector3Operator vector3Operator = new Vector3Operator();
		[EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
		public bool vector3Normalize = false;

		[EditorSeparator]
		[EditorTitleLabel("Moving Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorSeparator]
		[EditorTitleLabel("Path Object")]
		[EditorLabel("The game object that has the 'Waypoint Path' component attached.")]
		public SchematicObjectSelection pathObject = new SchematicObjectSelection();

		/// <summary>
		/// Defaults to InChildren, so a path on the selected object or any of its children is
		/// found.
		/// </summary>
		[EditorHelp("Scope", "Select the scope of the path component that will be used:\n- In Object: A path component attached to the game object.\n- In Children: A path component attached to the game object or any child object.\n- In Parent: A path component attached to the game object or any parent object.\n- From Root: A path component attached to the game object's root or any child object (from the root).", "")]
		public ComponentScopeSingle scope = ComponentScopeSingle.InChildren;


		/// <summary>
		/// Sets the node data (upgrades from old version).
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// Gets the same data object that base.SetData read, under the field's own name.
			vector3Operator.OldDataUpgrade(data, "vector3Operator");
		}


		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Without a path component nothing is stored.
			WaypointPathComponent pathComponent = pathObject.GetFirstComponent<WaypointPathComponent>(schematic, scope);
			if (pathComponent != null) {
				// The key is evaluated once and used for every write below.
				string key = variable.key.GetValue(schematic);
				if (variable.IsSameObject(usedObject)) {
					List<GameObject> list = usedObject.GetObjects(schematic);
					for (int i = 0; i < list.Count; i++) {
						if (list[i] != null) {
							// GetComponentInChildren also checks the object itself; objects with
							// no such component anywhere are skipped.
							ObjectVariablesComponent handlerComponent = list[i].GetComponentInChildren<ObjectVariablesComponent>();
							if (handlerComponent != null) {
								variable.ChangeVector3(schematic, handlerComponent.Handler, key, pathComponent.FindNearestPosition(list[i].transform.position), vector3Operator, vector3Normalize);
							}
						}
					}
					Maki.Pooling.GameObjectLists.Add(list);
				} else {
					// Only the first moving object is used here.
					GameObject gameObject = usedObject.GetObject(schematic);
					if (gameObject != null) {
						List<VariableHandler> handlers = variable.GetHandlers(schematic);
						for (int i = 0; i < handlers.Count; i++) {
							// The nearest point is computed again for each handler, from the same
							// object position.
							variable.ChangeVector3(schematic, handlers[i], key, pathComponent.FindNearestPosition(gameObject.transform.position), vector3Operator, vector3Normalize);
						}
						// The handler list goes to its pool after the loop has finished with it.
						Maki.Pooling.VariableHandlerLists.Add(handlers);
					}
				}
			}
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Gets the node detail.
		/// </summary>
		/// <returns>The node detail.</returns>
		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + pathObject.ToString();
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor { get { return Maki.EditorSettings.movementNodeColor; } }
	}
}
