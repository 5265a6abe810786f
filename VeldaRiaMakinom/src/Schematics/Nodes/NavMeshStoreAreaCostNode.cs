/*
 * Reads the cost a NavMeshAgent uses for one area index and writes it into a float variable
 * through the configured operator, then continues with the next node. When the variable set points
 * at the same object as the agent selection, each agent found writes its own cost into the
 * variables component on or below it. Otherwise the first agent found supplies one cost, which is
 * applied to every handler the variable set returns.
 */
using UnityEngine;
using UnityEngine.AI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Store Area Cost", "Stores the cost for path calculation when crossing area of a particular type into a float variable.", ""), NodeInfo("Movement/NavMesh")]
    public class NavMeshStoreAreaCostNode : BaseSchematicNode
    {
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        /// <summary>
        /// Defaults to a set operator, so the stored cost replaces the variable's current value
        /// unless another operator is chosen.
        /// </summary>
        [EditorSeparator]
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());
        [EditorHelp("Layer Index", "The layer index that will be used.\nWill be converted to an integer."), EditorSeparator]
        public FloatValue<SchematicObjectSelection> layer = new FloatValue<SchematicObjectSelection>();
        [EditorSeparator]
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of the agents that will be used:\n- In Object: An agent attached to the game object.\n- In Children: An agent attached to the game object or any child object.\n- In Parent: An agent attached to the game object or any parent object.\n- From Root: An agent attached to the game object's root or any child object (from the root).")]
        public ComponentScopeSingle scope = ComponentScopeSingle.InObject;

        public override void SetData(DataObject data)
        {
            // The operator upgrades data saved under the "floatOperator" key only after the base
            // data has been applied.
            base.SetData(data);
            floatOperator.OldDataUpgrade(data, "floatOperator");
        }

        public override void Execute(Schematic schematic)
        {
            string variableKey = variable.key.GetValue(schematic);

            if (variable.IsSameObject(usedObject))
            {
                var list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
                for (int i = 0; i < list.Count; i++)
                {
                    // GetComponentInChildren looks at the agent's own object before its children,
                    // and agents without a variables component are skipped.
                    var variables = list[i].GetComponentInChildren<Components.ObjectVariablesComponent>();
                    if (variables != null)
                    {
                        variable.ChangeFloat(schematic, variables.Handler, variableKey, list[i].GetAreaCost((int)layer.GetValue(schematic)), floatOperator);
                    }
                }
            }
            else
            {
                // Only the first agent within the single-agent scope is used. If there is no
                // agent, no variable changes, but the node still continues with next.
                var navMeshAgent = usedObject.GetFirstComponent<NavMeshAgent>(schematic, scope);
                if (navMeshAgent != null)
                {
                    float cost = navMeshAgent.GetAreaCost((int)layer.GetValue(schematic));
                    var handlers = variable.GetHandlers(schematic);
                    for (int i = 0; i < handlers.Count; i++)
                    {
                        variable.ChangeFloat(schematic, handlers[i], variableKey, cost, floatOperator);
                    }
                    Maki.Pooling.VariableHandlerLists.Add(handlers);
                }
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return variable.ToString() + " " + floatOperator?.ToString() + " " + usedObject.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.movementNodeColor; }
        }
    }
}
