/*
 * Succeeds when the selected schematic asset is used in the machine stack under the key resolved
 * from the schematic, and fails otherwise.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Stack Contains Schematic", "Checks if a schematic asset is used in a machine stack.\nIf the machine stack contains the schematic, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Machine/Machine Stack", "Check/Machine")]
    public class StackContainsSchematicNode : BaseSchematicCheckNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack that will be checked.\nYou can have different machine stacks by separating them by key.", "")]
        public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

        [EditorHelp("Schematic Asset", "Select the schematic asset that will be checked for.", "")]
        [EditorSeparator]
        public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();

        public override void Execute(Schematic schematic)
        {
            // The asset source is read into a plain asset reference through an implicit
            // conversion; a null result sends the node to the failure branch before any stack is
            // looked up.
            MakinomSchematicAsset asset = schematicAsset;
            string keyValue = key.GetValue(schematic);

            // The three conditions run in order and stop at the first false one, so GetStack is
            // only called for an existing key, and ContainsSchematicAsset never receives null.
            if (asset != null && Maki.MachineHandler.StackExists(keyValue) == true && Maki.MachineHandler.GetStack(keyValue).ContainsSchematicAsset(asset) == true)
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
            return key.ToString() + ": " + schematicAsset.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.machineNodeColor; }
        }
    }
}
