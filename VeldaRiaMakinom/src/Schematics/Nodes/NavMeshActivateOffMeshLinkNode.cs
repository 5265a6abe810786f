/*
 * Activates or deactivates the current off-mesh link of every NavMesh agent found on the selected
 * objects within the chosen component scope, all in one Execute call with no waiting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Activate OffMeshLink", "Activates or deactivates the current OffMeshLink of a NavMesh agent.", "")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshActivateOffMeshLinkNode : BaseSchematicNode
    {
        [EditorHelp("Activate/Deactivate","If enabled, the current OffMeshLink will be activated.\nIf disabled, it will be deactivated.", "")]
		public bool activate = true;

		[EditorSeparator]
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of agents that will be used:\n- Single: A single agent attached to the game object.\n- In Children: A single agent attached to the game object or any child object.\n- In Parent: A single agent attached to the game object or any parent object.\n- From Root: A single agent attached to the game object's root or any child object (from the root).\n- All: All agents attached to the game object.\n- All In Children: All agents attached to the game object and child objects.\n- All In Parent: All agents attached to the game object and parent objects.\n- All From Root: All agents attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;

		public NavMeshActivateOffMeshLinkNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			// The scope decides whether one agent or several per object are collected, and whether
			// they come from the object, its children, its parents or its root.
			List<NavMeshAgent> list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
			for (int i = 0; i < list.Count; i++)
			{
				// The same activate flag is applied to every agent; an empty list changes nothing.
				list[i].ActivateCurrentOffMeshLink(activate);
			}
			// The next node always follows, whether or not any agent was found.
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// Editor summary, e.g. the selection text followed by ': Deactivate' when activate is
			// off.
			return usedObject.ToString() + ": " + (activate ? "Activate" : "Deactivate");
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
