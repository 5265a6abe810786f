/*
 * Removes machines from a keyed stack by the schematic asset they use, passing the asset and the
 * all flag to the stack's RemoveSchematicAsset. When no asset is set, or no stack exists under the
 * key, the node only moves on to the next node.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Remove Schematic From Stack", "Removes a machine from a machine stack.\nThe machine is identified through the used schematic asset, i.e. the machine(s) using the defined schematic asset will be removed from the stack.", "")]
    [NodeInfo("Machine/Machine Stack")]
    public class RemoveSchematicFromStackNode : BaseSchematicNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack.\nYou can have different machine stacks by separating them by key.", "")]
        public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

        [EditorHelp("Schematic Asset", "Select the schematic asset that will be used.", "")]
        [EditorSeparator]
        public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();

        /// <summary>
        /// Passed straight to RemoveSchematicAsset together with the asset.
        /// </summary>
        [EditorHelp("Remove All", "All machines using the schematic asset will be removed.\nIf disabled, only the first machine found in the stack will be removed.", "")]
        public bool all = false;

        public override void Execute(Schematic schematic)
        {
            // Uses the implicit conversion from the asset source. A null result means the key is
            // never evaluated.
            MakinomSchematicAsset asset = schematicAsset;
            if (asset != null)
            {
                string stackKey = key.GetValue(schematic);
                // The existence check keeps an unknown key a no-op.
                if (Maki.MachineHandler.StackExists(stackKey))
                {
                    Maki.MachineHandler.GetStack(stackKey).RemoveSchematicAsset(asset, all);
                }
            }
            // Reached on every path, including the missing-asset and missing-stack cases.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // The editor summary takes the form "key: asset".
            return key.ToString() + ": " + schematicAsset.ToString();
        }

        public override Color EditorColor => Maki.EditorSettings.machineNodeColor;
    }
}
