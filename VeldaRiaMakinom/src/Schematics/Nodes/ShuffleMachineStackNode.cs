/*
 * Randomly reorders the machines in the stack under a key, when such a stack exists, and then
 * continues with the next node.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Shuffle Machine Stack", "Randomly sorts the machines in a machine stack.", "")]
    [NodeInfo("Machine/Machine Stack")]
    public class ShuffleMachineStackNode : BaseSchematicNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack that will be randomized.\nYou can have different machine stacks by separating them by key.", "")]
        public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            string stackKey = key.GetValue(schematic);
            // An unknown key skips the shuffle instead of going through GetStack.
            if (Maki.MachineHandler.StackExists(stackKey))
            {
                Maki.MachineHandler.GetStack(stackKey).Shuffle();
            }
            // Reached whether or not a stack existed for the key.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // The editor summary shows only the key setting.
            return key.ToString();
        }

        public override Color EditorColor => Maki.EditorSettings.machineNodeColor;
    }
}
