/*
 * Plays a selected clip on one sound channel through the PlaySchematicAudioSettings block. With
 * 'wait', the next node is held back by the time that PlayAudio returns.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Play sound channel node
    /// </summary>
    [EditorHelp("Play Sound (Channel)", "Plays a sound on a sound channel.")]
    [NodeInfo("Audio/Audio")]
    public class PlaySoundChannelNode : BaseSchematicNode
    {
        #region Variables

        // The object settings
        [EditorHelp("Audio Clip", "Select the audio clip that will be played.")]
        [EditorElseCondition]
        [EditorEndCondition]
        public SchematicAudioClipSelection audioClip = new SchematicAudioClipSelection();

        /// <summary>
        /// Looked up through Maki.Audio.GetSoundChannel; the editor limit keeps it at 0 or above.
        /// </summary>
        [EditorHelp("Sound Channel", "Define the sound channel that will used.\nThe default channel is 0.")]
        [EditorLimit(0.0f, false)]
        public int channel = 0;

        /// <summary>
        /// Only has an effect when PlayAudio returns a positive time.
        /// </summary>
        [EditorHelp("Wait", "Wait until the audio clip has finished before the next node is executed.")]
        public bool wait = false;

        // Settings
        [EditorSeparator]
        [EditorLabel("Changing settings of a channel's audio source will affect any audio clips that'll be played on it in the future.")]
        public PlaySchematicAudioSettings audio = new PlaySchematicAudioSettings();
        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaySoundChannelNode" />.
        /// </summary>
        public PlaySoundChannelNode()
        { }

        #endregion


        #region Inherited Public Methods

        /// <summary>
        /// Executes the node.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // Starts at 0, so no clip means no wait.
            float time = 0.0f;
            // Resolved on every Execute; a null clip skips playback.
            var clip = audioClip.GetAudioClip(schematic);
            // The wait duration comes from PlayAudio's return value, not directly from the clip.
            if (clip != null)
                time = audio.PlayAudio(Maki.Audio.GetSoundChannel(channel), clip, schematic);

            // A zero or negative time continues at once even with wait enabled.
            if (wait == true && time > 0.0f)
                schematic.StartTime(time, next);
            else
                schematic.NodeFinished(next);
        }

        /// <summary>
        /// Gets custom node details.
        /// </summary>
        public override string GetNodeDetails()
        {
            // e.g. "Channel 0: <clip> (wait)".
            return "Channel " + channel + ": " + audioClip.ToString() + (wait == true ? " (wait)" : "");
        }

        /// <summary>
        /// Gets the editor color.
        /// </summary>
        public override Color EditorColor
        {
            // Uses the shared animation node colour.
            get { return Maki.EditorSettings.animationNodeColor; }
        }

        #endregion
    
    }
}
