/*
 * Compares the remaining path distance of NavMeshAgents on the selected objects against a
 * configured value check, then branches to Success or Failed. Execute gathers agents by scope and
 * hands them to DoCheck. DoCheck tests each agent's remainingDistance and combines the results
 * according to the Needed setting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("NavMesh Remaining Distance", "Checks the remaining distance to the destination of a NavMesh agent.\nIf the check was valid, 'Success' will be executed, otherwise 'Failed'.", ""), NodeInfo("Movement/NavMesh", "Check/Movement")]
    public class NavMeshRemainingDistanceNode : BaseSchematicCheckNode
    {
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of agents that will be used:\n- Single: A single agent attached to the game object.\n- In Children: A single agent attached to the game object or any child object.\n- In Parent: A single agent attached to the game object or any parent object.\n- From Root: A single agent attached to the game object's root or any child object (from the root).\n- All: All agents attached to the game object.\n- All In Children: All agents attached to the game object and child objects.\n- All In Parent: All agents attached to the game object and parent objects.\n- All From Root: All agents attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope = ComponentScope.Single;
        /// <summary>
        /// All requires every non-null agent to pass, while One succeeds as soon as any agent
        /// passes.
        /// </summary>
        [EditorHelp("Needed", "Either all or only one of the objects must match the defined check.")]
        public Needed needed = Needed.All;
        [EditorHelp("Check Type", "The check is valid if the distance is equal, not equal, less or greater than the defined value.\nRange inclusive checks if the current distance is between two defined values, including the values.\nRange exclusive checks if the current distance is between two defined values, excluding the values.\nApproximately checks if the current distance is similar to the defined value."), EditorSeparator]
        [EditorTitleLabel("Check")]
        public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            if (DoCheck(usedObject.GetAllComponents<NavMeshAgent>(schematic, scope), schematic))
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        /// <summary>
        /// With All, the first failing agent returns false, and reaching the end returns true. With
        /// One, the first passing agent returns true, and reaching the end falls through to false.
        /// Null entries are skipped in both modes, so a list holding only nulls passes under All.
        /// An empty list fails in both modes.
        /// </summary>
        private bool DoCheck(List<NavMeshAgent> list, Schematic schematic)
        {
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        // Take All with agents at distances 2 and 8, checked for less than 5: the
                        // first passes and the second fails, so the result is false. With One,
                        // true is returned on the first agent.
                        if (check.Check(list[i].remainingDistance, schematic))
                        {
                            if (Needed.One == needed)
                            {
                                return true;
                            }
                        }
                        else if (needed == Needed.All)
                        {
                            return false;
                        }
                    }
                }

                if (needed == Needed.All)
                {
                    return true;
                }
            }

            return false;
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + check.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.movementNodeColor; }
        }
    }
}
