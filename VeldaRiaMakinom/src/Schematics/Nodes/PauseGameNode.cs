/*
 * Pauses or resumes the game through Maki.Game.PauseGame, then continues to the next node. Only
 * the pause flag comes from this node, read from a BoolValue at run time. The other two arguments
 * come from the shared Maki.GameControls settings, so every Pause Game node uses the same
 * pauseTime and freezePause.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    // node info
    #region 
    [EditorHelp("Pause Game", "Pauses or unpauses the game.", "")]
    [NodeInfo("Game/Game")]
    #endregion
    public class PauseGameNode : BaseSchematicNode
    {
        // node variables
        #region 
        #region pause state
        // pause
        [EditorTitleLabel("Pause State")]
        public BoolValue<SchematicObjectSelection> pause = new BoolValue<SchematicObjectSelection>();
        #endregion
        #endregion

        // execute node
        #region
        // execute node
        public override void Execute(Schematic schematic)
        {
            // pause game
            Maki.Game.PauseGame(pause.GetValue(schematic), Maki.GameControls.pauseTime, Maki.GameControls.freezePause);

            // finished
            schematic.NodeFinished(next);
        }
        #endregion

        // details and color
        #region
        public override string GetNodeDetails()
        {
            // The details read 'Pause: ' followed by the value's text.
            return "Pause: " + pause.ToString();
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
