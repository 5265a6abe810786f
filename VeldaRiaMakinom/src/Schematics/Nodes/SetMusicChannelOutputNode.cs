/*
 * Routes one music channel's output to an audio mixer group. Execute looks up the channel by
 * number through Maki.Audio and passes it the resolved group, then continues at next.
 */
namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Set Music Channel Output", "Set the output of a music channel to a defined audio mixer group.")]
    [NodeInfo("Audio/Audio Mixer", "Audio/Music")]
    public class SetMusicChannelOutputNode : BaseSchematicNode
    {
        [EditorHelp("Music Channel", "Define the music channel that will be used.\nThe default channel is 0.")]
        [EditorLimit(0, false)] public int channel = 0;
        [EditorHelp("Output Mixer Group", "Select the audio mixer group that will be used as output.")] [EditorSeparator] public SchematicAudioMixerGroupSelection outputMixerGroup = new SchematicAudioMixerGroupSelection();
        
        public override void Execute(Schematic schematic)
        {
            // Neither the channel lookup result nor the group is checked for null here; whatever
            // GetOutputMixerGroup returns, including null, is handed to SetOutput.
            Maki.Audio.GetMusicChannel(channel).SetOutput(outputMixerGroup.GetAudioMixerGroup(schematic));
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return channel.ToString() + ": " + outputMixerGroup.ToString();
        }
        public override UnityEngine.Color EditorColor => Maki.EditorSettings.animationNodeColor;
    }
}
