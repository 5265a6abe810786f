/*
 * Compares Unity's current Application.targetFrameRate against the configured ValueCheck and
 * branches on the result. A passing check continues to next and a failing one to nextFail. The
 * schematic is passed in so the check can read its comparison values at run time. The node itself
 * changes nothing.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    // node info
    #region 
    [EditorHelp("Check Target Frame Rate", "Checks the target frame rate of the application with a defined value.\n" +
                                            "If the check is valid, 'Success' will be executed next, otherwise 'Failed'.", "")]
    [NodeInfo("Game/Application", "Check/Game")]
    #endregion
    public class CheckTargetFrameRateNode : BaseSchematicCheckNode
    {
        // node variables
        #region 
        #region check settings
        // check
        [EditorHelp("Check Type", "Checks if the value is equal, not equal, less or greater than a defined value.\n" +
                                  "Range inclusive checks if the value is between two defined values, including the values.\n" +
                                  "Range exclusive checks if the value is between two defined values, excluding the values.\n" +
                                  "Approximately checks if the value is similar to the defined value.", "")]
        public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();
        #endregion
        #endregion

        // execute node
        #region
        // execute node
        public override void Execute(Schematic schematic)
        {
            // check frame rate
            if (check.Check(Application.targetFrameRate, schematic))
            {
                // The integer target frame rate is what gets compared. Unity reports -1 while the
                // platform default is in use, so an 'equal 60' check fails in that state.
                schematic.NodeFinished(next);
            }
            else
            {
                // Every failed check leads here, whatever the check type, including the range and
                // approximate types.
                schematic.NodeFinished(nextFail);
            }
        }
        #endregion

        // details and color
        #region
        public override string GetNodeDetails()
        {
            // Details show the check's own text.
            return check.ToString();
        }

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
