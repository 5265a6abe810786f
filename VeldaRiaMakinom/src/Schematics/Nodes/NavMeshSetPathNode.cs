/*
 * Computes and assigns a path to one target position for every NavMesh agent found on the selected
 * objects, using a fresh NavMeshPath per agent, and then continues with the next node.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("NavMesh Set Path", "Sets the path to a target position of a NavMesh agent.", "")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshSetPathNode : BaseSchematicNode
	{
		[EditorTitleLabel("Target Position")]
		public Vector3Value<SchematicObjectSelection> target = new Vector3Value<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of agents that will be used:\n- Single: A single agent attached to the game object.\n- In Children: A single agent attached to the game object or any child object.\n- In Parent: A single agent attached to the game object or any parent object.\n- From Root: A single agent attached to the game object's root or any child object (from the root).\n- All: All agents attached to the game object.\n- All In Children: All agents attached to the game object and child objects.\n- All In Parent: All agents attached to the game object and parent objects.\n- All From Root: All agents attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;

		public NavMeshSetPathNode()
		{
		}

        public override void Execute(Schematic schematic)
        {
            List<NavMeshAgent> agents = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
            // The target is resolved once, so all agents head for the same point.
            Vector3 targetValue = target.GetValue(schematic);
			for (int i = 0; i < agents.Count; i++)
			{
				// A new path per agent, since each path is calculated from that agent's own
				// position.
				NavMeshPath path = new NavMeshPath();
				agents[i].CalculatePath(targetValue, path);
				// Each agent is given its own calculated path before the loop moves on to the next
				// agent.
				agents[i].SetPath(path);
			}
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// Shows the selection and the target position value.
			return usedObject.ToString() + ": " + target.ToString();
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
