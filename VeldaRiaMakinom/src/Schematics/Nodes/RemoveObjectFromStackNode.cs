/*
 * Removes machines from a keyed stack by game object. Every resolved object is passed to the
 * stack's RemoveStartingObject or RemoveMachineObject, depending on isStartingObject. The all flag
 * decides whether one match goes or every match does. The object selection is resolved only when
 * the stack exists, and its pooled list is returned afterwards.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Remove Object From Stack", "Removes a machine from a machine stack.\nThe machine is identified through the machine object or starting object, i.e. the machine(s) using the defined game object will be removed from the stack.", "")]
    [NodeInfo("Machine/Machine Stack")]
    public class RemoveObjectFromStackNode : BaseSchematicNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack.\nYou can have different machine stacks by separating them by key.", "")]
        public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

        [EditorSeparator]
        [EditorTitleLabel("Game Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// Picks which of the stack's two removal methods is called for every object.
        /// </summary>
        [EditorHelp("Is Starting Object", "If enabled, the starting object will be checked.\nIf disabled, the machine object will be checked.", "")]
        [EditorSeparator]
        public bool isStartingObject = false;

        /// <summary>
        /// Passed to each removal call, one call per selected object. With two objects and this
        /// flag off, up to one machine per object goes, so up to two in total.
        /// </summary>
        [EditorHelp("Remove All", "All machines using the game object as machine/starting object will be removed.\nIf disabled, only the first machine found in the stack will be removed.", "")]
        public bool all = false;

        public override void Execute(Schematic schematic)
        {
            string stackKey = key.GetValue(schematic);
            if (Maki.MachineHandler.StackExists(stackKey))
            {
                // Resolved only after the stack is known to exist, so a missing key never
                // evaluates the selection.
                var objs = usedObject.GetAllAsObjects(schematic);
                for (int i = 0; i < objs.Count; i++)
                {
                    // Null entries in the resolved list are skipped.
                    if (objs[i] != null)
                    {
                        if (isStartingObject)
                        {
                            Maki.MachineHandler.GetStack(stackKey).RemoveStartingObject(objs[i], all);
                        }
                        else
                        {
                            Maki.MachineHandler.GetStack(stackKey).RemoveMachineObject(objs[i], all);
                        }
                    }
                }
                // Returned to the pool inside the branch, because that is the only place the list
                // is fetched.
                Maki.Pooling.ObjectLists.Add(objs);
            }
            // Reached whether or not a stack existed for the key.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Appends " (all)" when every match is removed.
            return key.ToString() + ": " + usedObject.ToString() + (all ? " (all)" : "");
        }

        public override Color EditorColor => Maki.EditorSettings.machineNodeColor;
    }
}
