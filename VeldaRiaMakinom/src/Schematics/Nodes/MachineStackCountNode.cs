/*
 * Compares the number of machines in a keyed machine stack against a configured value check and
 * continues on the success or failure branch with the result. The key is resolved from the
 * schematic on each run, and the count is passed to the check together with the schematic, so the
 * check's own values can also come from it.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Machine Stack Count", "Checks the number of machines in a machine stack.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Machine/Machine Stack", "Check/Machine")]
    public class MachineStackCountNode : BaseSchematicCheckNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack that will be checked.\nYou can have different machine stacks by separating them by key.", "")]
        public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

        [EditorHelp("Check Type", "Checks if the count is equal, not equal, less or greater than the defined value.\nRange inclusive checks if the count is between two defined values, including the values.\nRange exclusive checks if the count is between two defined values, excluding the values.\nApproximately checks if the count is similar to the defined value.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Check Settings")]
        public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            string keyValue = key.GetValue(schematic);
            // A key without a stack counts as 0 rather than failing outright, so a check such as
            // "equal 0" or "less than 1" succeeds when no stack exists at all.
            int count = (Maki.MachineHandler.StackExists(keyValue) == true ? Maki.MachineHandler.GetStack(keyValue).Count : 0);

            if (check.Check(count, schematic) == true)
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
            // The node summary shows the key text and the check's own text, separated by a space.
            return key.ToString() + " " + check.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.machineNodeColor; }
        }
    }
}
