/*
 * Calls CompleteOffMeshLink on every NavMeshAgent found on the selected objects within the chosen
 * scope, then continues with the next node. No result is checked, so agents that are not on a link
 * are still called, and the node has no failure path.
 */
using UnityEngine;
using UnityEngine.AI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Complete OffMeshLink", "Completes the current OffMeshLink of a NavMesh agent.", ""), NodeInfo("Movement/NavMesh")]
    public class NavMeshCompleteOffMeshLinkNode : BaseSchematicNode
    {
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of agents that will be used:\n- Single: A single agent attached to the game object.\n- In Children: A single agent attached to the game object or any child object.\n- In Parent: A single agent attached to the game object or any parent object.\n- From Root: A single agent attached to the game object's root or any child object (from the root).\n- All: All agents attached to the game object.\n- All In Children: All agents attached to the game object and child objects.\n- All In Parent: All agents attached to the game object and parent objects.\n- All From Root: All agents attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope = ComponentScope.Single;

        public override void Execute(Schematic schematic)
        {
            // The scope decides whether one agent or all agents per object end up in this list.
            // With an empty list nothing happens, and execution still moves on.
            var list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
            for (int i = 0; i < list.Count; i++)
            {
                list[i].CompleteOffMeshLink();
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.movementNodeColor; }
        }
    }
}
