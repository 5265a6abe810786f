/*
 * Takes the success branch when a machine stack is registered under the key resolved from the
 * schematic, and the failure branch otherwise; unlike the running and count checks, it reads
 * nothing from the stack itself.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Machine Stack Exists", "Checks if a machine stack exists.\nIf the machine stack exists, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Machine/Machine Stack", "Check/Machine")]
    public class MachineStackExistsNode : BaseSchematicCheckNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack that will be checked.\nYou can have different machine stacks by separating them by key.", "")]
        public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            // The key is resolved fresh on each execution, so a value-driven key can point to a
            // different stack every time the node runs.
            if (Maki.MachineHandler.StackExists(key.GetValue(schematic)) == true)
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
