/*
 * Branches a schematic on the path status of NavMesh agents: Execute gathers the agents of the
 * selected objects within the scope and follows next when Check finds a match, else nextFail.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("NavMesh Path Status", "Checks the status of the current path of a NavMesh agents.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Movement/NavMesh", "Check/Movement")]
    public class NavMeshPathStatusNode : BaseSchematicCheckNode
	{
		[EditorHelp("Path Status", "Select the path status that will be checked for.", "")]
		public NavMeshPathStatus type = NavMeshPathStatus.PathComplete;

		[EditorSeparator]
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of agents that will be used:\n- Single: A single agent attached to the game object.\n- In Children: A single agent attached to the game object or any child object.\n- In Parent: A single agent attached to the game object or any parent object.\n- From Root: A single agent attached to the game object's root or any child object (from the root).\n- All: All agents attached to the game object.\n- All In Children: All agents attached to the game object and child objects.\n- All In Parent: All agents attached to the game object and parent objects.\n- All From Root: All agents attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;

		public NavMeshPathStatusNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			// The agent list is created inline here and only passed to Check.
			if (Check(usedObject.GetAllComponents<NavMeshAgent>(schematic, scope)))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				// Also reached when no agent was found at all.
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// Returns true as soon as any agent's pathStatus equals type, so one matching agent is
		/// enough. An empty list returns false: with no agent found the node takes the failed
		/// branch.
		/// </summary>
		public bool Check(List<NavMeshAgent> list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (type == list[i].pathStatus)
				{
					return true;
				}
			}
			return false;
		}

		public override string GetNodeDetails()
		{
			// Shows the selection and the status looked for.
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
