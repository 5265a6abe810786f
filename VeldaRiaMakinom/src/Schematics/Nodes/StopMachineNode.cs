/*
 * Stops running machines that use the configured schematic asset through the machine handler's
 * Stop. Either every such machine is stopped, or Stop is called once for each selected machine
 * object. When no asset is stored, nothing is stopped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Stop Machine", "Stops running machines/schematics that use a defined schematic asset and machine object.", "")]
    [NodeInfo("Machine")]
    public class StopMachineNode : BaseSchematicNode
    {
        [EditorHelp("Schematic Asset", "Select the schematic asset that will be checked for.\nA running machine/schematic that uses this schematic asset will be stopped if it matches the defined machine object.", "")]
        public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();

        [EditorHelp("All Machines", "All running machines will be stopped.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Machine Object")]
        public bool all = false;

        [EditorCondition("all", false)]
        [EditorEndCondition]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public override void Execute(Schematic schematic)
        {
            // With no stored asset, no Stop call is made, even when all is on.
            if (schematicAsset.StoredAsset != null)
            {
                if (all)
                {
                    // In the all case, null is passed as the machine object.
                    Maki.MachineHandler.Stop(schematicAsset.StoredAsset, null);
                }
                else
                {
                    // Each non-null selected object leads to one Stop call, so three objects mean
                    // three calls.
                    List<object> machineGameObjects = usedObject.GetAllAsObjects(schematic);
                    for (int i = 0; i < machineGameObjects.Count; i++)
                    {
                        if (machineGameObjects[i] != null)
                        {
                            Maki.MachineHandler.Stop(schematicAsset.StoredAsset, machineGameObjects[i]);
                        }
                    }
                    // Returned to the object-list pool after the last Stop call.
                    Maki.Pooling.ObjectLists.Add(machineGameObjects);
                }
            }
            // Reached whether or not an asset was set.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // The summary takes the form "asset: All" or "asset: selection".
            return schematicAsset.ToString() + ": " + (all ? "All" : usedObject.ToString());
        }

        public override Color EditorColor => Maki.EditorSettings.machineNodeColor;
    }
}
