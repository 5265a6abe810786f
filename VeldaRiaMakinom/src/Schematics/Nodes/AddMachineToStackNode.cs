/*
 * Queues machines on a keyed machine stack but does not start them. Execute resolves the schematic
 * asset, the stack key and two object selections. It then builds one MachineStackWrapper for each
 * pairing of a non-null machine object with a non-null starting object. Each wrapper goes to the
 * stack's Add together with the change type, the random-insert flag and the index. The constructor
 * that takes a priority is used only when setPriority is on. The node always moves on to the next
 * node, even when no asset is set.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Add Machine To Stack", "Adds a machine to a machine stack.", "")]
    [NodeInfo("Machine/Machine Stack")]
    public class AddMachineToStackNode : BaseSchematicNode
    {
        /// <summary>
        /// The editor auto-initializes this field, so it can be null; Execute then passes -1 as the
        /// index. The int cast truncates the float, so a value of 2.7 becomes index 2.
        /// </summary>
        [EditorHelp("Index", "Define the index that will be used.\nThe minimum index is 0, an index exceeding the current number of machines in the stack will add the machine at the end of the stack.", "")]
        [EditorCondition("stackChange", VariableListChangeType.Insert)]
        [EditorCondition("stackChange", VariableListChangeType.Set)]
        [EditorEndCondition]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> stackIndex;

        [EditorHelp("Stack Key", "Define the key of the stack.\nYou can have different machine stacks by separating them by key.", "")]
        public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

        /// <summary>
        /// Passed unchanged to the stack's Add for every wrapper built in one execution.
        /// </summary>
        [EditorHelp("Stack Change", "Select how the machine will be added to the stack:\n- Add: The machine will be added at the end of the stack.\n- Insert: The machine will be inserted at a defined index in the stack.\n- Set: The machine will replace another machine at a defined index in the stack.\n- Random: The machine will replace another machine at a random index in the stack.\n- Last: The machine will replace the last machine in the stack.\nIf there are no machines in the stack or the defined index exceeds the number of machines, the machine will be added at the end of the stack.", "")]
        public VariableListChangeType stackChange = VariableListChangeType.Add;

        /// <summary>
        /// Passed on every Add call, though the help text ties it only to the Random change type.
        /// </summary>
        [EditorHelp("Insert Random", "Insert the machine at a random index in the stack.\nIf disabled, the machine will replace another machine at a random index in the stack.", "")]
        [EditorCondition("stackChange", VariableListChangeType.Random)]
        [EditorEndCondition]
        public bool randomInsert = false;

        [EditorHelp("Schematic Asset", "Select the schematic asset that will be used.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Machine Settings")]
        public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();

        [EditorHelp("Execution Type", "Select how the machine will be executed in the machine stack:\n- Single: The machine stack continues with the next machine after this machine finished executing.\n- Multi: The machine stack continues with the next machine immediately.\n- Blocking: Like 'Single', but additionally other 'Blocking' machines can't be executed while the machine is running.", "")]
        public MachineExecutionType executionType = MachineExecutionType.Single;

        [EditorHelp("Update Type", "Select in which frame update function the machine will be updated.", "")]
        public MachineUpdateType updateType = MachineUpdateType.Update;

        [EditorHelp("In Pause", "The machine will also be upated when the game is paused.", "")]
        public bool inPause = false;

        [EditorHelp("Set Priority", "Set a priority for the started machine.", "")]
        public bool setPriority = false;

        /// <summary>
        /// Used only when setPriority is enabled; otherwise the wrapper is built with the
        /// constructor that takes no priority.
        /// </summary>
        [EditorHelp("Priority", "The priority of the started machine.\nThe priority of machines decides which machine will be performed before other machines.\nMachines are sorted descending by their priority, i.e. the highest priority number will be the first machine to execute.", "")]
        [EditorCondition("setPriority", true)]
        [EditorEndCondition]
        public int priority = 0;

        /// <summary>
        /// Resolved separately for each wrapper through GetInputID with the running schematic.
        /// </summary>
        public SchematicInputID inputID = new SchematicInputID();

        /// <summary>
        /// Each resolved object becomes the machine object of one or more wrappers.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Machine Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// Each resolved object is paired with every machine object and acts as the starting object
        /// of those wrappers.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Starting Object")]
        public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();

        /// <summary>
        /// Passed to every wrapper this node builds.
        /// </summary>
        public SchematicResourceOverrides resourceOverrides = new SchematicResourceOverrides();

        public override void Execute(Schematic schematic)
        {
            // Uses the implicit conversion from the asset source. A null result skips all stack
            // work, but the node still finishes.
            MakinomSchematicAsset asset = schematicAsset;
            if (asset != null)
            {
                string stackKey = key.GetValue(schematic);
                // Both selections are read as object lists, so a selection of several objects
                // produces several wrappers.
                var machineObjs = usedObject.GetAllAsObjects(schematic);
                var startObjs = usedObject2.GetAllAsObjects(schematic);
                // The nested loops build the cross product: 2 machine objects and 3 starting
                // objects add 6 wrappers. A null entry on either side drops all of its pairings.
                for (int i = 0; i < machineObjs.Count; i++)
                {
                    if (machineObjs[i] != null)
                    {
                        for (int j = 0; j < startObjs.Count; j++)
                        {
                            if (startObjs[j] != null)
                            {
                                if (setPriority)
                                {
                                    // The stack is looked up by key on every add, and stackIndex
                                    // is evaluated again for each wrapper.
                                    Maki.MachineHandler.GetStack(stackKey).Add(new MachineStackWrapper(priority, asset, machineObjs[i], startObjs[j], resourceOverrides, executionType, updateType, inputID.GetInputID(schematic), inPause), stackChange, randomInsert, stackIndex != null ? (int)stackIndex.GetValue(schematic) : -1);
                                }
                                else
                                {
                                    Maki.MachineHandler.GetStack(stackKey).Add(new MachineStackWrapper(asset, machineObjs[i], startObjs[j], resourceOverrides, executionType, updateType, inputID.GetInputID(schematic), inPause), stackChange, randomInsert, stackIndex != null ? (int)stackIndex.GetValue(schematic) : -1);
                                }
                            }
                        }
                    }
                }
                // Both lists go back to the object-list pool once the loops are done and must not
                // be used after this.
                Maki.Pooling.ObjectLists.Add(machineObjs);
                Maki.Pooling.ObjectLists.Add(startObjs);
            }
            // Reached whether or not an asset was set, so the schematic never waits at this node.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // The editor summary takes the form "key: asset".
            return key.ToString() + ": " + schematicAsset.ToString();
        }

        /// <summary>
        /// Every machine node here uses the same machine node color from the editor settings.
        /// </summary>
        public override Color EditorColor => Maki.EditorSettings.machineNodeColor;
    }
}
