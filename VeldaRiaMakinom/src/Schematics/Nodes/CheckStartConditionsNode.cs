/*
 * Asks the running schematic to re-evaluate the start conditions of the machine that launched it.
 * It branches to next when they hold and to nextFail when they don't.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Check Start Conditions", "Checks the start conditions (e.g. game state conditions, variable conditions) of the machine " +
        "that started the schematic.\n" +
        "If the schematic wasn't started by a machine, the check will be valid.\n" +
        "If the check is valid, 'Success' is executed, otherwise 'Failed'.", "")]
	[NodeInfo("Machine", "Check/Machine")]
	public class CheckStartConditionsNode : BaseSchematicCheckNode
    {
        //CONSTRUCTOR

        public CheckStartConditionsNode()
        {
            // Turned on in the constructor for every instance of this node, as
            // IsSchematicStoppedNode also does.
            executeOnStop = true;
        }

        //METHODS

        public override void Execute(Schematic schematic)
        {
            // CheckStartConditions does all of the evaluation; this node only routes on its
            // boolean result.
            if (schematic.CheckStartConditions())
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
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
