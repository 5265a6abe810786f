/*
 * Asks Unity to quit through Application.Quit and ends the schematic path here. The node has no
 * outgoing connections: GetNextCount returns 0, GetNext returns -1 for any index, and Execute
 * reports -1 to NodeFinished instead of next. Handlers on Application.wantsToQuit, such as the one
 * that Cancel Quit Application adds, can still refuse the quit.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    // node info
    #region 
    [EditorHelp("Quit Application", "Quits the player application using 'Application.Quit'.\n" +
                                    "Warning: The game ends after this node.", "")]
    [NodeInfo("Game/Application")]
    #endregion
    public class QuitApplicationNode : BaseSchematicNode
    {
        // execute node
        #region
        // execute node
        public override void Execute(Schematic schematic)
        {
            // quit
            Application.Quit();

            // finished
            schematic.NodeFinished(-1);
        }
        #endregion

        // next stuff
        #region
        // get next count
        public override int GetNextCount()
        {
            return 0;
        }

        // get next
        public override int GetNext(int index)
        {
            // error
            return -1;
        }
        #endregion

        // details and color
        #region
        public override string GetNodeDetails()
        {
            return "Exits the program.";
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
