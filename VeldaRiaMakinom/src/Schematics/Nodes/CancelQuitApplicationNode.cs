/*
 * Registers a handler on Unity's Application.wantsToQuit that always returns false, so quit
 * requests that go through that event are refused, then continues to the next node. Each run adds
 * one more handler, and the node keeps no reference to the lambda, so nothing here removes it
 * again.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    // node info
    #region 
    [EditorHelp("Cancel Quit Application", "Cancels quitting the player application by registering a method that returns false to 'Application.wantsToQuit'.\n" +
                                           "It might already be too late to do this during the quitting process, try to use this node before that.", "")]
    [NodeInfo("Game/Application")]
    #endregion
    public class CancelQuitApplicationNode : BaseSchematicNode
    {
        // execute node
        #region
        // execute node
        public override void Execute(Schematic schematic)
        {
            // add quit check
            Application.wantsToQuit += () =>
            {
                // Returning false from any wantsToQuit handler is what makes Unity cancel the
                // quit.
                return false;
            };

            // finished
            schematic.NodeFinished(next);
        }
        #endregion

        // details and color
        #region
        public override string GetNodeDetails()
        {
            return "Cancels the program exit.";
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
