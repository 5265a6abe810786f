/*
 * Stops every NavMesh agent found on the selected objects within the chosen scope by setting
 * isStopped, then moves on to the next node at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("NavMesh Stop Agent", "Stops NavMesh agents.", "")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshStopAgentNode: BaseSchematicNode
	{
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of agents that will be used:\n- Single: A single agent attached to the game object.\n- In Children: A single agent attached to the game object or any child object.\n- In Parent: A single agent attached to the game object or any parent object.\n- From Root: A single agent attached to the game object's root or any child object (from the root).\n- All: All agents attached to the game object.\n- All In Children: All agents attached to the game object and child objects.\n- All In Parent: All agents attached to the game object and parent objects.\n- All From Root: All agents attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;

		public NavMeshStopAgentNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			// Scope chooses one or all agents per object and where in the hierarchy they are
			// searched.
			List<NavMeshAgent> list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
			for (int i = 0; i < list.Count; i++)
			{
				// This node touches only isStopped; NavMesh Destination with Resume sets it back
				// to false.
				list[i].isStopped = true;
			}
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// Only the selection is shown, as the node has no other settings.
			return usedObject.ToString();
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
