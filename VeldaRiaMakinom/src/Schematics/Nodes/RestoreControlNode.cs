/*
 * Calls Maki.Control.RestoreControl to lift control blocks and restore game control, then
 * continues with next. It has no settings.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Restore Control", "Restores game control and removes all control blocks.", "")]
	[NodeInfo("Input")]
	public class RestoreControlNode : BaseSchematicNode
    {
        //PUBLIC

        public override void Execute(Schematic schematic)
        {
            // This clears the blocks outright instead of stepping a counter by one the way the
            // block nodes do.
            Maki.Control.RestoreControl();

            schematic.NodeFinished(next);
        }
        
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.inputNodeColor;
            }
        }
    }
}
