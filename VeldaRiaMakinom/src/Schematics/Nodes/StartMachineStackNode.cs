/*
 * Starts the machine stack under a key. With wait off the node continues at once; with wait on,
 * the stack receives this schematic. The stack's Start is given the waiting schematic or null, the
 * time between machines, an optional variable handler and optional selected data.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Start Machine Stack", "Starts a machine stack.\nThe machine stack will execute the machines on the stack in the order they're added.", "")]
    [NodeInfo("Machine/Machine Stack")]
    public class StartMachineStackNode : BaseSchematicNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack that will be started.\nYou can have different machine stacks by separating them by key.", "")]
        public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

        /// <summary>
        /// Evaluated once per start and passed to the stack as seconds.
        /// </summary>
        [EditorHelp("Time Between (s)", "The time in seconds between starting two machines in the machine stack.", "")]
        [EditorSeparator]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();

        [EditorHelp("Wait", "Wait for the machine stack to finish.\nThis schematic will continue after the last machine on the stack finished executing.", "")]
        public bool wait = false;

        [EditorHelp("Share Local Variables", "The machine stack (i.e. all machines in the stack) will share the local variables with this schematic.", "")]
        public bool shareVariables = false;

        /// <summary>
        /// Read only when shareVariables is on. It then builds a new VariableHandler from the
        /// schematic's variables instead of passing the schematic's own handler.
        /// </summary>
        [EditorHelp("Copy Variables", "The machine stack will copy the variables, not use the same set.\nIf disabled, the actual variables will be shared - changing the variable in the machine stack's machine will also change it in this schematic.\nThe machines in the stack will share the copied variables.", "")]
        [EditorCondition("shareVariables", true)]
        [EditorEndCondition]
        public bool copyVariables = false;

        [EditorHelp("Share Selected Data", "The machine stack (i.e. all machines in the stack) will share the local selected data with this schematic.", "")]
        public bool shareSelectedData = false;

        public override void Execute(Schematic schematic)
        {
            // Cleared only when the stack exists and wait is on; otherwise the node finishes at
            // the end as usual.
            bool nextNode = true;
            string stackKey = key.GetValue(schematic);
            if (Maki.MachineHandler.StackExists(stackKey))
            {
                if (wait)
                {
                    nextNode = false;
                    // Stores the next node and skips NodeFinished, so the schematic does not
                    // advance at this point. Start receives this schematic instead of null.
                    schematic.SetNextNode(next);
                }
                // Variables are null when not shared, the schematic's own handler when shared, or
                // a new handler built from it when copyVariables is on. Selected data is either
                // the schematic's own or null.
                Maki.MachineHandler.GetStack(stackKey).Start(wait ? schematic : null, timeBetweenValue.GetValue(schematic), shareVariables ? (copyVariables ? new VariableHandler(schematic.Variables) : schematic.Variables) : null, shareSelectedData ? schematic.SelectedData : null);
            }
            // With no stack under the key, the node continues even when wait is on, so waiting on
            // a missing stack does not stop the schematic here.
            if (nextNode)
            {
                schematic.NodeFinished(next);
            }
        }

        public override string GetNodeDetails()
        {
            // The editor summary shows only the key setting.
            return key.ToString();
        }

        public override Color EditorColor => Maki.EditorSettings.machineNodeColor;
    }
}
