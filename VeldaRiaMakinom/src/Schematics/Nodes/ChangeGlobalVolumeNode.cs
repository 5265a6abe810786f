/*
 * Changes the global volume on Maki.Audio by setting it, fading it, or switching its mute flag. A
 * fade is handed to FadeGlobalVolume with the chosen interpolation and time. With 'wait' set,
 * schematic.StartTime holds back the next node for that same time; otherwise the next node runs at
 * once.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Change global volume node
    /// </summary>
    [EditorHelp("Change Global Volume", "Changes the global volume - either sets or fades the volume.\nThe global volume is used to scale both music and sound volume.\nAlready playing audio clips will not be updated by this.")]
    [NodeInfo("Audio/Audio", "Audio/Music")]
    public class ChangeGlobalVolumeNode : BaseSchematicNode
    {
        #region Variables

        // Change settings
        [EditorSeparator]
        [EditorTitleLabel("Fade Settings")]
        [EditorCondition("type", VolumeChangeType.Fade)]
        [EditorAutoInit]
        public Interpolation interpolation;

        /// <summary>
        /// Read only in the Fade branch, together with interpolation.
        /// </summary>
        [EditorHelp("Fade Time (s)", "The time in seconds used to fade the volume.")]
        [EditorSeparator]
        [EditorAutoInit]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> time;

        /// <summary>
        /// Chooses the Execute branch; only Fade can delay the next node.
        /// </summary>
        [EditorHelp("Change Type", "Select how the volume will be changed:\n- Set: Sets directly to the new volume.\n- Fade: Fades from the current volume to the new volume.\n- Mute: Mutes the volume without changing it.\n- Unmute: Unmutes the volume.")]
        public VolumeChangeType type = VolumeChangeType.Set;

        /// <summary>
        /// Read for Set and Fade only; Mute and Unmute ignore it.
        /// </summary>
        [EditorHelp("New Volume", "The new volume that will be used.")]
        [EditorLabel("Use a value between 0 and 1.")]
        [EditorCondition("type", VolumeChangeType.Set)]
        [EditorCondition("type", VolumeChangeType.Fade)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> volume = new FloatValue<SchematicObjectSelection>();

        /// <summary>
        /// Has an effect only for Fade; the other types always finish immediately.
        /// </summary>
        [EditorHelp("Wait", "Wait until fading the volume is done before executing the next step.")]
        [EditorCondition("type", VolumeChangeType.Fade)]
        [EditorEndCondition]
        public bool wait = false;

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeGlobalVolumeNode" />.
        /// </summary>
        public ChangeGlobalVolumeNode()
        { }

        #endregion


        #region Inherited Public Methods

        /// <summary>
        /// Executes the node.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // The fade is started first and the wait decision made afterwards, so the volume
            // changes even when the node does not wait.
            if (VolumeChangeType.Fade == type)
            {
                // Evaluated once so the fade duration and the wait time are the same value, e.g. 2
                // s of fade and the next node after 2 s.
                float time = this.time.GetValue(schematic);
                // The target volume is evaluated here; the current volume is the fade's starting
                // point, as FadeGlobalVolume receives no start value.
                Maki.Audio.FadeGlobalVolume(volume.GetValue(schematic), interpolation, time);

                // Without wait, the next node runs while the fade continues in the background.
                if (wait == true)
                    schematic.StartTime(time, next);
                else
                    schematic.NodeFinished(next);
            }
            else
            {
                // Mute and Unmute only switch MuteGlobalVolume and leave the GlobalVolume value
                // untouched.
                if (type == VolumeChangeType.Set)
                    Maki.Audio.GlobalVolume = volume.GetValue(schematic);
                else if (VolumeChangeType.Mute == type)
                    Maki.Audio.MuteGlobalVolume = true;
                else if (VolumeChangeType.Unmute == type)
                    Maki.Audio.MuteGlobalVolume = false;

                // Any type not matched above changes nothing but still continues.
                schematic.NodeFinished(next);
            }
        }

        /// <summary>
        /// Gets custom node details.
        /// </summary>
        public override string GetNodeDetails()
        {
            // Produces text such as "Fade to <volume>, <time>s (wait)", "Set to <volume>", or the
            // type name for Mute and Unmute.
            if (VolumeChangeType.Fade == type)
                return "Fade to " + volume.ToString() + ", " + time.ToString() + "s" + (wait == true ? " (wait)" : "");
            else if (type == VolumeChangeType.Set)
                return "Set to " + volume.ToString();
            else
                return type.ToString();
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
