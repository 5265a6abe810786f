/*
 * Writes a value into Unity's Application.targetFrameRate each time the node runs, then continues
 * to the next node. The float from frameRate is evaluated on every run and cast to int, which
 * truncates toward zero: 59.9 becomes 59 and -1.5 becomes -1. Per the field's help, -1 asks for
 * the platform default. Nothing is clamped, so any integer reaches Unity as it is.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    // node info
    #region 
    [EditorHelp("Change Target Frame Rate", "Changes the target frame rate of the application.\n" +
                                            "Sets 'Application.targetFramerate' to do that.", "")]
    [NodeInfo("Game/Application")]
    #endregion
    public class ChangeTargetFrameRateNode : BaseSchematicNode
    {
        // node variables
        #region 
        // frame rate
        [EditorHelp("Target Frame Rate", "The target frame rate that will be used.\n" +
                                         "Set to -1 for the platform's default target frame rate.\n" +
                                         "Will be converted to an integer value.", "")]
        public FloatValue<SchematicObjectSelection> frameRate = new FloatValue<SchematicObjectSelection>();
        #endregion

        // execute node
        #region
        // execute node
        public override void Execute(Schematic schematic)
        {
            // set frame rate
            Application.targetFrameRate = (int)frameRate.GetValue(schematic);

            // finished
            schematic.NodeFinished(next);
        }
        #endregion

        // details and color
        #region
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameNodeColor;
            }
        }
        #endregion
    }
}
