/*
 * Lets every NavMeshAgent found on the selected objects within the chosen scope move again by
 * clearing its isStopped flag, then continues with the next node. It does not compute or change
 * any path, and it has no failure branch.
 */
using UnityEngine;
using UnityEngine.AI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("NavMesh Resume", "Resumes movement along the current path of a NavMesh agent.", ""), NodeInfo("Movement/NavMesh")]
    public class NavMeshResumeNode : BaseSchematicNode
    {
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of agents that will be used:\n- Single: A single agent attached to the game object.\n- In Children: A single agent attached to the game object or any child object.\n- In Parent: A single agent attached to the game object or any parent object.\n- From Root: A single agent attached to the game object's root or any child object (from the root).\n- All: All agents attached to the game object.\n- All In Children: All agents attached to the game object and child objects.\n- All In Parent: All agents attached to the game object and parent objects.\n- All From Root: All agents attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope = ComponentScope.Single;

        public override void Execute(Schematic schematic)
        {
            var list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
            for (int i = 0; i < list.Count; i++)
            {
                // Clearing isStopped lets the agent continue along whatever path it already has,
                // and the path itself is left untouched.
                list[i].isStopped = false;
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
