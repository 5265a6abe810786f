/*
 * Routes a schematic to its success or failure branch depending on whether the machine stack under
 * a key resolved from the schematic both exists and is executing. The key is resolved on each
 * execution, so a value-driven key can name a different stack every time.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Is Machine Stack Running", "Checks if a machine stack is currently running.\nIf the machine stack is running, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Machine/Machine Stack", "Check/Machine")]
    public class IsMachineStackRunningNode : BaseSchematicCheckNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack that will be checked.\nYou can have different machine stacks by separating them by key.", "")]
        public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            string keyValue = key.GetValue(schematic);

            // The existence check comes first so GetStack is only called for a key that has a
            // stack; a missing stack takes the failure branch just like an idle one.
            if (Maki.MachineHandler.StackExists(keyValue) == true && Maki.MachineHandler.GetStack(keyValue).Executing == true)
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
            return key.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.machineNodeColor; }
        }
    }
}
