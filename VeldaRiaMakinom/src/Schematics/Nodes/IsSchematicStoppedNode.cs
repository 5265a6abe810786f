using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Is Schematic Stopped", "Checks if the schematic has been stopped, e.g. due to the machine object being destroyed.\n" +
        "If the schematic has been stopped, 'Stopped' is executed, otherwise 'Running'.", "")]
	[NodeInfo("Machine", "Check/Machine")]
	public class IsSchematicStoppedNode : BaseSchematicCheckNode
    {
        //CONSTRUCTOR

        public IsSchematicStoppedNode()
        {
            // This node also runs while the schematic is stopping; otherwise it could never take
            // the Stopped path.
            executeOnStop = true;
        }

        //METHODS

        public override void Execute(Schematic schematic)
        {
            // Stopped leads to the success output and running to the fail output.
            if (schematic.Stopping)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNextName(int index)
        {
            if (index == 0)
            {
                return "Stopped";
            }
            else if (index == 1)
            {
                return "Running";
            }

            return "";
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
