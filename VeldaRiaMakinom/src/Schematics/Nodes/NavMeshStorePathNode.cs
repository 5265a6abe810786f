/*
 * Writes the corner points of NavMesh agents' current paths into a Vector3 list variable. If the
 * variable target is the same selection as the agent object, each agent found in scope writes its
 * own path into an ObjectVariablesComponent on the agent or its children. Otherwise the first
 * agent found writes its path into every handler the variable selection resolves. An agent without
 * a path stores an empty list, so the variable is overwritten either way. The node finishes
 * immediately.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using VeldaRia.Makinom.Components;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Store NavMesh Path", "Stores the current path (corners) of a NavMesh agent into a Vector 3 variable list.")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshStorePathNode : BaseSchematicNode
	{
		[EditorTitleLabel("Variable Settings")]
		public Variable<SchematicObjectSelection> variable = new Variable<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of the agents that will be used:\n- In Object: An agent attached to the game object.\n- In Children: An agent attached to the game object or any child object.\n- In Parent: An agent attached to the game object or any parent object.\n- From Root: An agent attached to the game object's root or any child object (from the root).")]
		public ComponentScopeSingle scope = ComponentScopeSingle.InObject;

		public override void Execute(Schematic schematic)
		{
			// The key is evaluated once and used for every agent and handler.
			string key = variable.key.GetValue(schematic);

			if (variable.IsSameObject(usedObject))
			{
				List<NavMeshAgent> list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);

				for (int i = 0; i < list.Count; i++)
				{
					ObjectVariablesComponent variables = list[i].GetComponentInChildren<ObjectVariablesComponent>();
					// Agents with no ObjectVariablesComponent on themselves or their children are
					// skipped silently.
					if (variables != null)
					{
						if (list[i].hasPath)
						{
							// The corners are copied into a new list, one entry per path corner,
							// starting point first.
							variables.Handler.Lists.SetList(key, new List<Vector3>(list[i].path.corners));
						}
						else
						{
							variables.Handler.Lists.SetList(key, new List<Vector3>());
						}
					}
				}
			}
			else
			{
				NavMeshAgent agent = usedObject.GetFirstComponent<NavMeshAgent>(schematic, scope);

				// If no agent is found, no variable is touched and the node just moves on.
				if (agent != null)
				{
					List<VariableHandler> handlers = variable.GetHandlers(schematic);

					for (int i = 0; i < handlers.Count; i++)
					{
						if (agent.hasPath)
						{
							handlers[i].Lists.SetList(key, new List<Vector3>(agent.path.corners));
						}
						else
						{
							handlers[i].Lists.SetList(key, new List<Vector3>());
						}
					}

					// The handler list goes back to the pool once all handlers have been written.
					Maki.Pooling.VariableHandlerLists.Add(handlers);
				}
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return variable.ToString() + ": " + usedObject.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.movementNodeColor; }
		}
	}
}
