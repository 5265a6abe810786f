/*
 * Checks whether any of the selected objects is registered in a keyed machine stack, either as a
 * starting object or as a machine object depending on the flag. Execute resolves the key and the
 * object list and requires the stack to exist, then DoCheck scans the list. The list goes back to
 * the object-list pool on both branches before the node continues.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Stack Contains Object", "Checks if a game object is used as machine/starting object in a machine stack.\nIf the machine stack contains the game object, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Machine/Machine Stack", "Check/Machine")]
    public class StackContainsObjectNode : BaseSchematicCheckNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack that will be checked.\nYou can have different machine stacks by separating them by key.", "")]
        public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

        [EditorSeparator]
        [EditorTitleLabel("Game Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Is Starting Object", "If enabled, the starting object will be checked.\nIf disabled, the machine object will be checked.", "")]
        [EditorSeparator]
        public bool isStartingObject = false;

        public override void Execute(Schematic schematic)
        {
            string keyValue = key.GetValue(schematic);
            List<object> list = usedObject.GetAllAsObjects(schematic);

            // The && short-circuits, so DoCheck, which calls GetStack, only runs once the stack is
            // known to exist.
            if (Maki.MachineHandler.StackExists(keyValue) == true && DoCheck(keyValue, list) == true)
            {
                Maki.Pooling.ObjectLists.Add(list);
                schematic.NodeFinished(next);
            }
            else
            {
                Maki.Pooling.ObjectLists.Add(list);
                schematic.NodeFinished(nextFail);
            }
        }

        /// <summary>
        /// Returns true on the first non-null object the stack contains, so one match among several
        /// selected objects is enough; an empty list or a list of only nulls returns false. The
        /// stack is looked up again for each object checked.
        /// </summary>
        private bool DoCheck(string tmpKey, List<object> list)
        {
            if (isStartingObject == true)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null && Maki.MachineHandler.GetStack(tmpKey).ContainsStartingObject(list[i]) == true)
                    {
                        return true;
                    }
                }
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null && Maki.MachineHandler.GetStack(tmpKey).ContainsMachineObject(list[i]) == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public override string GetNodeDetails()
        {
            return key.ToString() + ": " + usedObject.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.machineNodeColor; }
        }
    }
}
