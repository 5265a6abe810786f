/*
 * Starts a new game through Maki.Game.NewGame, then continues to the next node. The initVariables
 * flag is passed as the first argument and the second argument is always false. Any clearing and
 * setup happens inside NewGame, not here.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    // node info
    #region 
    [EditorHelp("Start Game", "Clears previous game data and starts the game, i.e. sets the game to 'Running'.", "")]
    [NodeInfo("Game/Game")]
    #endregion
    public class StartGameNode : BaseSchematicNode
    {
        // node variables
        #region 
        #region init variables
        // init variables
        [EditorHelp("Init Variables", "Set the initial variables.", "")]
        public bool initVariables = false;
        #endregion
        #endregion

        // execute node
        #region
        // execute node
        public override void Execute(Schematic schematic)
        {
            // start game
            Maki.Game.NewGame(initVariables, false);

            // finished
            schematic.NodeFinished(next);
        }
        #endregion

        // details and color
        #region
        public override string GetNodeDetails()
        {
            // The detail text is empty unless the flag is on; only then does 'Set initial
            // variables' appear.
            return initVariables ? "Set initial variables" : "";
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
