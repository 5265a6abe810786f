using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Pause audio listeners node
    /// </summary>
    [EditorHelp("Pause Audio Listeners", "Pauses or unpauses all audio listeners in the scene.\nUses 'AudioListener.pause' to pause/unpause audio listener components.")]
    [NodeInfo("Audio")]
    public class PauseAudioListenersNode : BaseSchematicNode
    {
        #region Variables

        // Setting
        [EditorTitleLabel("Pause/Unpause")]
        [EditorLabel("'true' will pause, 'false' will unpause.")]
        public BoolValue<SchematicObjectSelection> pause = new BoolValue<SchematicObjectSelection>();
        
        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PauseAudioListenersNode" />.
        /// </summary>
        public PauseAudioListenersNode()
        { }

        #endregion


        #region Inherited Public Methods

        /// <summary>
        /// Executes the node.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // This sets the engine-wide listener pause, so it affects every listener at once
            // rather than one object.
            AudioListener.pause = pause.GetValue(schematic);

            // The flag is set before the next node runs, so that node already sees the new pause
            // state.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets custom node details.
        /// </summary>
        public override string GetNodeDetails()
        {
            return pause.ToString();
        }

        /// <summary>
        /// Gets the editor color.
        /// </summary>
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.animationNodeColor; }
        }

        #endregion
    }
}
