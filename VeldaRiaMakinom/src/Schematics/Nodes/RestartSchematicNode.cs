/*
 * Restarts the running schematic instead of handing control to a following node. It can clear
 * local variables and selected data and can recheck the start conditions.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Restart Schematic", "Restarts the schematic from the first node in the next update tick.", "")]
	[NodeInfo("Machine")]
	public class RestartSchematicNode : BaseSchematicNode
    {
        [EditorHelp("Clear Local Variables", "All local variables will be cleared/removed.", "")]
        public bool clearVariables = false;

        [EditorHelp("Clear Selected Data", "All local selected data will be cleared/removed.", "")]
        public bool clearSelectedData = false;

        [EditorHelp("Check Conditions", "Check the conditions of the machine component that started the schematic.\n" +
            "Only used when the schematic was started by a machine component.", "")]
        public bool checkConditions = false;

        //PUBLIC

        public override void Execute(Schematic schematic)
        {
            // Restart takes the place of NodeFinished here. This node never calls NodeFinished, so
            // no node after it runs in the current pass.
            schematic.Restart(clearVariables, clearSelectedData, checkConditions);
        }

        /// <summary>
        /// With zero outputs and GetNext returning -1 for every index, the node offers no successor
        /// to connect.
        /// </summary>
        public override int GetNextCount()
        {
            return 0;
        }

        public override int GetNext(int index)
        {
            return -1;
        }

        public override string GetNodeDetails()
        {
            // The text is fixed and doesn't reflect the three option flags.
            return "Restarts the schematic";
        }
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.machineNodeColor;
            }
        }
    }
}
