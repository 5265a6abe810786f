/*
 * Sets the obstacle avoidance type of every NavMesh agent found on the selected objects within the
 * chosen scope, then moves on to the next node at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Obstacle Avoidance", "Changes the obstacle avoidance type of a NavMesh agents.", "")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshObstacleAvoidanceNode : BaseSchematicNode
	{
		[EditorHelp("Avoidance Type", "Select the obstacle avoidance type that will be used.", "")]
		public ObstacleAvoidanceType type = ObstacleAvoidanceType.NoObstacleAvoidance;

		[EditorSeparator]
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of agents that will be used:\n- Single: A single agent attached to the game object.\n- In Children: A single agent attached to the game object or any child object.\n- In Parent: A single agent attached to the game object or any parent object.\n- From Root: A single agent attached to the game object's root or any child object (from the root).\n- All: All agents attached to the game object.\n- All In Children: All agents attached to the game object and child objects.\n- All In Parent: All agents attached to the game object and parent objects.\n- All From Root: All agents attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;

		public NavMeshObstacleAvoidanceNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			// Scope decides whether a single agent or all agents per object are gathered, and
			// whether they come from the object, its children, its parents or its root.
			List<NavMeshAgent> list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
			for (int i = 0; i < list.Count; i++)
			{
				// Every agent gets the same type; an empty list leaves everything unchanged.
				list[i].obstacleAvoidanceType = type;
			}
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// Editor summary, e.g. the selection text followed by the enum name of the type.
			return usedObject.ToString() + ": " + type.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.movementNodeColor;
			}
		}
	}
}
