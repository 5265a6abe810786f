/*
 * Empties the machine stack stored under a key, looked up through the machine handler, and then
 * continues with the next node.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Clear Machine Stack", "Removes all machines added to a machine stack.\nAn already running machine will not be stopped by this.", "")]
    [NodeInfo("Machine/Machine Stack")]
    public class ClearMachineStackNode : BaseSchematicNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack that will be removed.\nYou can have different machine stacks by separating them by key.", "")]
        public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            string stackKey = key.GetValue(schematic);
            // Checked first so that an unknown key does nothing instead of going through GetStack.
            if (Maki.MachineHandler.StackExists(stackKey))
            {
                Maki.MachineHandler.GetStack(stackKey).Clear();
            }
            // Runs whether or not a stack existed for the key.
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
