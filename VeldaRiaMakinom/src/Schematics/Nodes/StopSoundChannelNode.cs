using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Stop sound channel node
    /// </summary>
    [EditorHelp("Stop Sound (Channel)", "Stops a sound on a sound channel.\nPlease note that sounds played with 'Play One Shot' can't be stopped.")]
    [NodeInfo("Audio/Audio")]
    public class StopSoundChannelNode : BaseSchematicNode
    {
        #region Variables

        // The object settings
        [EditorHelp("Sound Channel", "Define the sound channel that will used.\nThe default channel is 0.")]
        [EditorLimit(0.0f, false)]
        public int channel = 0;
        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StopSoundChannelNode" />.
        /// </summary>
        public StopSoundChannelNode()
        { }

        #endregion


        #region Inherited Public Methods

        /// <summary>
        /// Executes the node.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // Stops only the channel's source; clips started as one-shots keep playing.
            Maki.Audio.GetSoundChannel(channel).Stop();

            // Finishes at once because stopping has nothing to wait for.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets custom node details.
        /// </summary>
        public override string GetNodeDetails()
        {
            return "Channel " + channel;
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
