/*
 * Removes one machine from a keyed stack. The machine is chosen by index, at random or as the last
 * one, by passing getType and an index to the stack's Remove. When no stack exists under the key,
 * only the move to the next node happens.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Remove From Stack", "Removes a machine from a machine stack.\nThe machine is identified through it's index on the machine stack.", "")]
    [NodeInfo("Machine/Machine Stack")]
    public class RemoveFromStackNode : BaseSchematicNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack.\nYou can have different machine stacks by separating them by key.", "")]
        public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

        [EditorHelp("Stack Origin", "Select which machine stack index will be removed:\n- Index: The machine at a defined index in the machine stack.\n- Random: A random machine in the machine stack.\n- Last: The last machine in the machine stack.", "")]
        public MachineStackGetType getType = MachineStackGetType.Index;

        /// <summary>
        /// The int cast truncates the float, so a value of 1.9 selects index 1.
        /// </summary>
        [EditorHelp("Index", "Define the index that will be used.\nThe minimum index is 0, an index exceeding the number of machines in the stack will use the last machine in the stack.", "")]
        [EditorCondition("getType", MachineStackGetType.Index)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> stackIndex = new FloatValue<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            string stackKey = key.GetValue(schematic);
            if (Maki.MachineHandler.StackExists(stackKey))
            {
                // The index is evaluated whatever getType is and is passed as -1 only when
                // stackIndex is null. For Random and Last, the evaluated value is still passed
                // along.
                Maki.MachineHandler.GetStack(stackKey).Remove(getType, stackIndex != null ? (int)stackIndex.GetValue(schematic) : -1);
            }
            // Reached whether or not a stack existed for the key.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Shows the index setting for Index and the get type's name otherwise.
            return key.ToString() + " " + (getType == MachineStackGetType.Index ? stackIndex.ToString() : getType.ToString());
        }

        public override Color EditorColor => Maki.EditorSettings.machineNodeColor;
    }
}
