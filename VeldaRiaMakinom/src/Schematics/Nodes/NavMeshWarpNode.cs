/*
 * Warps every NavMeshAgent found on the selected objects within the chosen scope to a target
 * position. It branches to Success if at least one warp succeeded and to Failed otherwise.
 */
using UnityEngine;
using UnityEngine.AI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("NavMesh Warp", "Warps a NavMesh agent to the defined position.\nIf it was successful, 'Success' will be executed, otherwise 'Failed'.", ""), NodeInfo("Movement/NavMesh")]
    public class NavMeshWarpNode : BaseSchematicCheckNode
    {
        [EditorTitleLabel("Target Position")]
        public Vector3Value<SchematicObjectSelection> target = new Vector3Value<SchematicObjectSelection>();
        [EditorSeparator]
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of agents that will be used:\n- Single: A single agent attached to the game object.\n- In Children: A single agent attached to the game object or any child object.\n- In Parent: A single agent attached to the game object or any parent object.\n- From Root: A single agent attached to the game object's root or any child object (from the root).\n- All: All agents attached to the game object.\n- All In Children: All agents attached to the game object and child objects.\n- All In Parent: All agents attached to the game object and parent objects.\n- All From Root: All agents attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope = ComponentScope.Single;

        public override void Execute(Schematic schematic)
        {
            bool result = false;

            // The position is evaluated before the agents are gathered, and every warp uses it, so
            // all agents are sent to the same point.
            var position = target.GetValue(schematic);
            var list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
            // The loop never breaks, so all agents are warped even after one has succeeded, and
            // result only records whether any call returned true. If the first of two warps fails
            // and the second succeeds, result ends true and Success runs.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Warp(position))
                {
                    result = true;
                }
            }

            // An empty agent list leaves result false, so Failed runs.
            if (result)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + target.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.movementNodeColor; }
        }
    }
}
