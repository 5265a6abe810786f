/*
 * Casts a NavMesh raycast from NavMeshAgents on the selected objects toward a target position. It
 * stores the hit position, and optionally the hit distance and normal, into variables, then
 * branches to Success on a hit and to Failed otherwise. The target and all keys are evaluated once
 * before the loop. When the variable set targets the used object, each hitting agent writes into
 * its own variables component. Otherwise the first hitting agent writes to every handler of the
 * variable set, and the loop ends.
 */
using UnityEngine;
using UnityEngine.AI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Store Nav Raycast", "Casts a NavMesh raycast between an agent and a target position and stores the hit obstacle position into a Vector3 variable.\nIf an obstacle was found, 'Success' will be executed, otherwise 'Failed'.", ""), NodeInfo("Movement/NavMesh")]
    public class NavMeshStoreRaycastNode : BaseSchematicCheckNode
    {
        [EditorTitleLabel("Target")]
        public Vector3Value<SchematicObjectSelection> target = new Vector3Value<SchematicObjectSelection>();
        [EditorSeparator]
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of agents that will be used:\n- Single: A single agent attached to the game object.\n- In Children: A single agent attached to the game object or any child object.\n- In Parent: A single agent attached to the game object or any parent object.\n- From Root: A single agent attached to the game object's root or any child object (from the root).\n- All: All agents attached to the game object.\n- All In Children: All agents attached to the game object and child objects.\n- All In Parent: All agents attached to the game object and parent objects.\n- All From Root: All agents attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope = ComponentScope.Single;
        [EditorSeparator]
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        [EditorSeparator]
        public Vector3Operator vector3Operator = new Vector3Operator();
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
        public bool vector3Normalize = false;
        [EditorHelp("Store Distance", "Store the distance of the hit obstacle into a float variable.\nUses the same variable origin as the stored position."), EditorSeparator]
        [EditorTitleLabel("Store Distance")]
        public bool storeDistance = false;
        [EditorHelp("Distance Key", "Define the key of the variable used to store the distance."), EditorCondition("storeDistance", true)]
        [EditorAutoInit]
        public StringValue<SchematicObjectSelection> distanceKey;
        [EditorEndCondition]
        public FloatOperator distanceOperator = new FloatOperator(new SetFloatOperator());
        [EditorHelp("Store Normal", "Store the normal at the point of hit into a Vector3 variable.\nUses the same variable origin as the stored position."), EditorSeparator]
        [EditorTitleLabel("Store Normal Value")]
        public bool storeNormal = false;
        [EditorHelp("Normal Key", "Define the key of the variable used to store the normal."), EditorCondition("storeNormal", true)]
        [EditorAutoInit]
        public StringValue<SchematicObjectSelection> normalKey;
        /// <summary>
        /// Combines the hit normal with the normal variable's current value, and is only used when
        /// storeNormal is set.
        /// </summary>
        public Vector3Operator normalOperator = new Vector3Operator();
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation."), EditorEndCondition]
        public bool normalNormalize = false;

        public override void SetData(DataObject data)
        {
            // Each of the three operators upgrades its own saved data, under its field name, once
            // the base data has been applied.
            base.SetData(data);
            distanceOperator.OldDataUpgrade(data, "distanceOperator");
            vector3Operator.OldDataUpgrade(data, "vector3Operator");
            normalOperator.OldDataUpgrade(data, "normalOperator");
        }

        public override void Execute(Schematic schematic)
        {
            // This becomes true for any agent whose raycast hits, even if no variables component
            // is found to store into.
            bool result = false;

            string variableKey = variable.key.GetValue(schematic);
            // The distance and normal keys are only evaluated when their option is on. Otherwise
            // they are never read, because the writes below check the same flags.
            string distanceKey = storeDistance ? this.distanceKey.GetValue(schematic) : "";
            string normalKey = storeNormal ? this.normalKey.GetValue(schematic) : "";
            // The target is evaluated once, so every agent casts toward the same point.
            var targetPosition = target.GetValue(schematic);
            var list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
            for (int i = 0; i < list.Count; i++)
            {
                // NavMeshAgent.Raycast returns true when the ray is stopped before reaching the
                // target. A clear line to the target therefore counts toward Failed.
                if (list[i].Raycast(targetPosition, out var hit))
                {
                    result = true;

                    // This comparison does not depend on the agent, so all agents in the loop take
                    // the same branch.
                    if (variable.IsSameObject(usedObject))
                    {
                        var variables = list[i].GetComponentInChildren<Components.ObjectVariablesComponent>();
                        if (variables != null)
                        {
                            variable.ChangeVector3(schematic, variables.Handler, variableKey, hit.position, vector3Operator, vector3Normalize);
                            if (storeDistance)
                            {
                                // With the default set operator, an obstacle 4 units along the ray
                                // stores a distance of 4.
                                variable.ChangeFloat(schematic, variables.Handler, distanceKey, hit.distance, distanceOperator);
                            }
                            if (storeNormal)
                            {
                                variable.ChangeVector3(schematic, variables.Handler, normalKey, hit.normal, normalOperator, normalNormalize);
                            }
                        }
                    }
                    else
                    {
                        // Handlers are requested only after a hit, and they receive the position,
                        // distance and normal of that one hit. They are returned to the pool
                        // before the loop breaks, so later agents never cast.
                        var handlers = variable.GetHandlers(schematic);
                        for (int k = 0; k < handlers.Count; k++)
                        {
                            variable.ChangeVector3(schematic, handlers[k], variableKey, hit.position, vector3Operator, vector3Normalize);
                            if (storeDistance)
                            {
                                variable.ChangeFloat(schematic, handlers[k], distanceKey, hit.distance, distanceOperator);
                            }
                            if (storeNormal)
                            {
                                variable.ChangeVector3(schematic, handlers[k], normalKey, hit.normal, normalOperator, normalNormalize);
                            }
                        }
                        Maki.Pooling.VariableHandlerLists.Add(handlers);
                        break;
                    }
                }
            }

            if (result)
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
            return variable.ToString() + " " + vector3Operator?.ToString() + " " + usedObject.ToString() + ", " + target.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.movementNodeColor; }
        }
    }
}
