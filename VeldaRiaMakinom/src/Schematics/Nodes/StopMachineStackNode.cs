/*
 * Stops the machine stack under a key when one exists, passing stopRunningMachine to the stack's
 * Stop, and then continues with the next node.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Stop Machine Stack", "Stops a machine stack (i.e. no further machine will start).\nThe stack's currently running machine can optionally be stopped.\nIf another schematic is waiting for the stack to finish, it'll be notified after the stack's running machine finished.", "")]
    [NodeInfo("Machine/Machine Stack")]
    public class StopMachineStackNode : BaseSchematicNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack that will be stopped.\nYou can have different machine stacks by separating them by key.", "")]
        public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

        /// <summary>
        /// The only setting passed to the stack's Stop.
        /// </summary>
        [EditorHelp("Stop Running Machine", "Stop the machine currently running in the stack.\nIf disabled, the stack will stop after the currently running machine finished executing.", "")]
        [EditorSeparator]
        public bool stopRunningMachine = false;

        public override void Execute(Schematic schematic)
        {
            string stackKey = key.GetValue(schematic);
            // An unknown key skips the stop instead of going through GetStack.
            if (Maki.MachineHandler.StackExists(stackKey))
            {
                Maki.MachineHandler.GetStack(stackKey).Stop(stopRunningMachine);
            }
            // Reached whether or not a stack existed, so the schematic never waits for the stack
            // to wind down.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Appends ", stop running" when the running machine is to be stopped too.
            return key.ToString() + (stopRunningMachine ? ", stop running" : "");
        }

        public override Color EditorColor => Maki.EditorSettings.machineNodeColor;
    }
}
