/*
 * Finds the closest NavMesh edge for NavMeshAgents on the selected objects and stores the edge
 * position in a Vector3 variable. It branches to Success if any agent found an edge and to Failed
 * otherwise. When the variable set targets the used object, every agent with an edge writes into
 * its own variables component. Otherwise the first agent with an edge writes to all handlers of
 * the variable set, and the search stops.
 */
using UnityEngine;
using UnityEngine.AI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Store Closest Edge", "Stores the closest NavhMesh edge into a Vector3 variable.\nIf an edge was found, 'Success' will be executed, otherwise 'Failed'.", ""), NodeInfo("Movement/NavMesh")]
    public class NavMeshStoreClosestEdgeNode : BaseSchematicCheckNode
    {
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        [EditorSeparator]
        public Vector3Operator vector3Operator = new Vector3Operator();
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
        public bool vector3Normalize = false;
        [EditorSeparator]
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of agents that will be used:\n- Single: A single agent attached to the game object.\n- In Children: A single agent attached to the game object or any child object.\n- In Parent: A single agent attached to the game object or any parent object.\n- From Root: A single agent attached to the game object's root or any child object (from the root).\n- All: All agents attached to the game object.\n- All In Children: All agents attached to the game object and child objects.\n- All In Parent: All agents attached to the game object and parent objects.\n- All From Root: All agents attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope = ComponentScope.Single;

        public override void SetData(DataObject data)
        {
            // The operator upgrades data saved under "vector3Operator" only after the base fields
            // have been set.
            base.SetData(data);
            vector3Operator.OldDataUpgrade(data, "vector3Operator");
        }

        public override void Execute(Schematic schematic)
        {
            string variableKey = variable.key.GetValue(schematic);
            // This becomes true for any agent whose FindClosestEdge succeeds, even when that agent
            // has no variables component and nothing is stored.
            bool found = false;
            var list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].FindClosestEdge(out var hit))
                {
                    found = true;

                    // This comparison does not depend on the agent, so all agents in the loop take
                    // the same branch.
                    if (variable.IsSameObject(usedObject))
                    {
                        var variables = list[i].GetComponentInChildren<Components.ObjectVariablesComponent>();
                        if (variables != null)
                        {
                            variable.ChangeVector3(schematic, variables.Handler, variableKey, hit.position, vector3Operator, vector3Normalize);
                        }
                    }
                    else
                    {
                        var handlers = variable.GetHandlers(schematic);
                        for (int k = 0; k < handlers.Count; k++)
                        {
                            variable.ChangeVector3(schematic, handlers[k], variableKey, hit.position, vector3Operator, vector3Normalize);
                        }
                        Maki.Pooling.VariableHandlerLists.Add(handlers);
                        // The break exists only in this branch. The handler-based path therefore
                        // stores one edge, from the first agent that has one, while the
                        // object-based path visits every agent.
                        break;
                    }
                }
            }

            if (found)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                // Failed also runs when no agents were found.
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails()
        {
            return variable.ToString() + " " + vector3Operator?.ToString() + " " + usedObject.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.movementNodeColor; }
        }
    }
}
