/*
 * Turns the NavMeshAgent components found on the selected objects on or off, using one bool value
 * resolved from the schematic and applied to every agent in a single pass.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("NavMesh Enable Agent", "Enables or disables NavMesh agents.", "")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshEnableAgentNode : BaseSchematicNode
	{
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of agents that will be used:\n- Single: A single agent attached to the game object.\n- In Children: A single agent attached to the game object or any child object.\n- In Parent: A single agent attached to the game object or any parent object.\n- From Root: A single agent attached to the game object's root or any child object (from the root).\n- All: All agents attached to the game object.\n- All In Children: All agents attached to the game object and child objects.\n- All In Parent: All agents attached to the game object and parent objects.\n- All From Root: All agents attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;

		[EditorSeparator, EditorTitleLabel("Enable/Disable Agent")]
		public BoolValue<SchematicObjectSelection> enableAgent = new BoolValue<SchematicObjectSelection>();

		public NavMeshEnableAgentNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			// Scope controls how many agents per object are collected and where in the hierarchy
			// they are looked for.
			List<NavMeshAgent> list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
			// Read once before the loop, so all agents get the same state even if the value source
			// could vary.
			bool enabled = enableAgent.GetValue(schematic);
			for (int i = 0; i < list.Count; i++)
			{
				list[i].enabled = enabled;
			}
			// Finishes immediately; nothing is waited for.
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// Shows the selection and the configured bool value source.
			return usedObject.ToString() + ": " + enableAgent.ToString();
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
