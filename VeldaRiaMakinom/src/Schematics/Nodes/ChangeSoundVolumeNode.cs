/*
 * Changes sound volume, either the master sound volume on Maki.Audio or one sound channel's volume
 * when useChannel is set. The change can be a set, a fade, a mute or an unmute. A fade is
 * delegated to the channel's FadeVolume or to FadeSoundVolume. With 'wait', schematic.StartTime
 * delays the next node by the fade time; in all other cases the next node runs at once.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Change sound volume node
    /// </summary>
    [EditorHelp("Change Sound Volume", "Changes the sound volume - either sets or fades the volume.\nAlready playing audio clips will not be updated by this.")]
    [NodeInfo("Audio/Audio")]
    public class ChangeSoundVolumeNode : BaseSchematicNode
    {
        #region Variables

        // Change settings
        [EditorSeparator]
        [EditorTitleLabel("Fade Settings")]
        [EditorCondition("type", VolumeChangeType.Fade)]
        [EditorEndCondition]
        [EditorAutoInit]
        public Interpolation interpolation;

        /// <summary>
        /// Read only in the Fade branch; the same value serves as the fade duration and the wait
        /// time.
        /// </summary>
        [EditorHelp("Fade Time (s)", "The time in seconds used to fade the volume.")]
        [EditorSeparator]
        [EditorCondition("type", VolumeChangeType.Fade)]
        [EditorEndCondition]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> time;

        /// <summary>
        /// Chooses the Execute branch; only Fade can delay the next node.
        /// </summary>
        [EditorHelp("Change Type", "Select how the volume will be changed:\n- Set: Sets directly to the new volume.\n- Fade: Fades from the current volume to the new volume.\n- Mute: Mutes the volume without changing it.\n- Unmute: Unmutes the volume.")]
        public VolumeChangeType type = VolumeChangeType.Set;

        /// <summary>
        /// Read for Set and Fade; Mute and Unmute never evaluate it.
        /// </summary>
        [EditorHelp("New Volume", "The new volume that will be used.")]
        [EditorLabel("Use a value between 0 and 1.")]
        [EditorCondition("type", VolumeChangeType.Set)]
        [EditorCondition("type", VolumeChangeType.Fade)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> volume = new FloatValue<SchematicObjectSelection>();

        /// <summary>
        /// Chooses the target of every change type, the master value or a single channel.
        /// </summary>
        [EditorHelp("Use Channel", "Change the volume of a sound channel.\nIf disabled, the master sound volume (affecting all sound channels) will be used.")]
        [EditorSeparator]
        public bool useChannel = false;

        /// <summary>
        /// Read only when useChannel is true; the editor limit keeps it at 0 or above.
        /// </summary>
        [EditorHelp("Sound Channel", "Define the sound channel that will be changed.")]
        [EditorLimit(0.0f, false)]
        [EditorCondition("useChannel", true)]
        [EditorEndCondition]
        public int channel = 0;

        /// <summary>
        /// Only meaningful for Fade; the other types finish immediately.
        /// </summary>
        [EditorHelp("Wait", "Wait until fading the volume is done before executing the next step.")]
        [EditorCondition("type", VolumeChangeType.Fade)]
        [EditorEndCondition]
        public bool wait = false;

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeSoundVolumeNode" />.
        /// </summary>
        public ChangeSoundVolumeNode()
        { }

        #endregion


        #region Inherited Public Methods

        /// <summary>
        /// Executes the node.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // The fade is started before the wait decision, so it runs whether or not the node
            // waits.
            if (VolumeChangeType.Fade == type)
            {
                // Evaluated once, e.g. 1.5 s drives both the fade and the 1.5 s StartTime delay.
                float time = this.time.GetValue(schematic);
                // The channel fade changes only that channel; the master fade is a separate value
                // on Maki.Audio.
                if (useChannel == true)
                    Maki.Audio.GetSoundChannel(channel).FadeVolume(volume.GetValue(schematic), interpolation, time);
                else
                    Maki.Audio.FadeSoundVolume(volume.GetValue(schematic), interpolation, time);

                // Without wait the next node starts while the fade continues.
                if (wait == true)
                    schematic.StartTime(time, next);
                else
                    schematic.NodeFinished(next);
            }
            else
            {
                // Set writes the new volume at once, to the channel or to the master value.
                if (type == VolumeChangeType.Set)
                {
                    if (useChannel == true)
                        Maki.Audio.GetSoundChannel(channel).Volume = volume.GetValue(schematic);
                    else
                        Maki.Audio.SoundVolume = volume.GetValue(schematic);
                }
                else if (VolumeChangeType.Mute == type)
                {
                    // Mute only switches a flag on the channel or the master and leaves the stored
                    // volume untouched.
                    if (useChannel == true)
                        Maki.Audio.GetSoundChannel(channel).Mute = true;
                    else
                        Maki.Audio.MuteSoundVolume = true;
                }
                else if (VolumeChangeType.Unmute == type)
                {
                    // Unmute clears the same flag that Mute set, on the same target.
                    if (useChannel == true)
                        Maki.Audio.GetSoundChannel(channel).Mute = false;
                    else
                        Maki.Audio.MuteSoundVolume = false;
                }

                // Any unmatched type changes nothing but still continues.
                schematic.NodeFinished(next);
            }
        }

        /// <summary>
        /// Gets custom node details.
        /// </summary>
        public override string GetNodeDetails()
        {
            // Every detail text starts with "Channel <n>" or "Master", e.g. "Master: Fade to
            // <volume>, <time>s (wait)".
            if (VolumeChangeType.Fade == type)
                return (useChannel == true ? "Channel " + channel : "Master") + ": Fade to " + volume.ToString() + ", " + time.ToString() + "s" + (wait == true ? " (wait)" : "");
            else if (type == VolumeChangeType.Set)
                return (useChannel == true ? "Channel " + channel : "Master") + ": Set to " + volume.ToString();
            else
                return (useChannel == true ? "Channel " + channel : "Master") + ": " + type.ToString();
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
