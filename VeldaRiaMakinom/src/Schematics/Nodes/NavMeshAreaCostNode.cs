/*
 * Sets the traversal cost of one NavMesh area on every NavMeshAgent found on the selected objects,
 * then continues with the next node. The area index and cost are evaluated once per execution and
 * applied to all agents, so each agent receives the same pair.
 */
using UnityEngine;
using UnityEngine.AI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("NavMesh Area Cost", "Changes the cost for traversing over areas of a particular type for a NavMesh agent.", ""), NodeInfo("Movement/NavMesh")]
    public class NavMeshAreaCostNode : BaseSchematicNode
    {
        /// <summary>
        /// Evaluated as a float and truncated toward zero by the int cast in Execute, so 3.7
        /// becomes area 3.
        /// </summary>
        [EditorHelp("Layer Index", "The layer index that will be used.\nWill be converted to an integer.")]
        public FloatValue<SchematicObjectSelection> layer = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Cost", "The cost the area will be set to."), EditorSeparator]
        public FloatValue<SchematicObjectSelection> cost = new FloatValue<SchematicObjectSelection>();
        [EditorSeparator]
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of agents that will be used:\n- Single: A single agent attached to the game object.\n- In Children: A single agent attached to the game object or any child object.\n- In Parent: A single agent attached to the game object or any parent object.\n- From Root: A single agent attached to the game object's root or any child object (from the root).\n- All: All agents attached to the game object.\n- All In Children: All agents attached to the game object and child objects.\n- All In Parent: All agents attached to the game object and parent objects.\n- All From Root: All agents attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope = ComponentScope.Single;

        public override void Execute(Schematic schematic)
        {
            // Both values are read before the agents are gathered, so every agent in the loop gets
            // identical settings. An empty agent list skips the loop, and the node still finishes
            // with next.
            int layer = (int)this.layer.GetValue(schematic);
            float cost = this.cost.GetValue(schematic);
            var list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
            for (int i = 0; i < list.Count; i++)
            {
                list[i].SetAreaCost(layer, cost);
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Editor summary combining the object selection with the layer and cost values.
            return usedObject.ToString() + ": Layer " + layer.ToString() + ", Cost " + cost.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.movementNodeColor; }
        }
    }
}
