/*
 * Removes the machine stack registered under the evaluated key through the machine handler and
 * continues straight away.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Remove Machine Stack", "Removes a machine stack.\nIf the stack is currently executing, the stack will be stopped, also stopping the currently running machine.\nIf another schematic is waiting for the stack to finish, it'll be notified after the stack's running machine finished.", "")]
    [NodeInfo("Machine/Machine Stack")]
    public class RemoveMachineStackNode : BaseSchematicNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack that will be removed.\nYou can have different machine stacks by separating them by key.", "")]
        public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            // Unlike the other stack nodes, there is no StackExists check first; the key goes
            // straight to RemoveStack.
            Maki.MachineHandler.RemoveStack(key.GetValue(schematic));
            // The schematic moves on right away and does not wait for a machine of the removed
            // stack.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return key.ToString();
        }

        public override Color EditorColor => Maki.EditorSettings.machineNodeColor;
    }
}
