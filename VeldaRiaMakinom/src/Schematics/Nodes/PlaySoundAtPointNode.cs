/*
 * Plays a selected audio clip at a world position through AudioSource.PlayClipAtPoint at a chosen
 * volume. With 'wait', the next node is delayed by the clip's length; otherwise, or when no clip
 * resolves, it runs at once.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Play sound at point node
    /// </summary>
    [EditorHelp("Play Sound At Point", "Plays a sound at a defined position.\nThis will create an audio source at the position and disposes of it afterwards.")]
    [NodeInfo("Audio/Audio")]
    public class PlaySoundAtPointNode : BaseSchematicNode
    {
        #region Variables

        // The object settings
        [EditorTitleLabel("Position")]
        public Vector3Value<SchematicObjectSelection> position = new Vector3Value<SchematicObjectSelection>();

        /// <summary>
        /// Resolved on every Execute; a null result plays nothing.
        /// </summary>
        [EditorHelp("Audio Clip", "Select the audio clip that will be played.")]
        [EditorSeparator]
        [EditorTitleLabel("Audio Settings")]
        public SchematicAudioClipSelection audioClip = new SchematicAudioClipSelection();

        /// <summary>
        /// Waits for the clip's length only when a clip was actually played.
        /// </summary>
        [EditorHelp("Wait", "Wait until the audio clip has finished before the next node is executed.")]
        public bool wait = false;

        // Settings
        [EditorHelp("Volume", "The volume the audio clip will be played with.")]
        [EditorSeparator]
        public FloatValue<SchematicObjectSelection> volume = new FloatValue<SchematicObjectSelection>(1.0f);
        
        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaySoundAtPointNode" />.
        /// </summary>
        public PlaySoundAtPointNode()
        { }

        #endregion


        #region Inherited Public Methods

        /// <summary>
        /// Executes the node.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // -1 acts as the "no clip" marker, so the time > 0 check below never waits when
            // nothing plays.
            float time = -1.0f;
            var clip = audioClip.GetAudioClip(schematic);
            // Without a clip, nothing is played and the node goes straight on.
            if (clip != null)
            {
                // The wait uses the clip's length in seconds, e.g. 3.5 s.
                time = clip.length;
                // The position and volume are evaluated only when a clip exists.
                AudioSource.PlayClipAtPoint(clip, position.GetValue(schematic), volume.GetValue(schematic));
            }

            // Both wait and a positive time are needed, so a missing clip or a zero-length clip
            // never stalls the schematic.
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
            // e.g. "<clip> at <position> (wait)".
            return audioClip.ToString() + " at " + position.ToString() + (wait == true ? " (wait)" : "");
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
