/*
 * Sets which audio mixer group an audio mixer outputs to. Execute resolves the mixer and then the
 * group, and assigns only when both exist; control always continues at next.
 */
using UnityEngine.Audio;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Set Output Mixer Group", "Set the output audio mixer group of an audio mixer.")]
    [NodeInfo("Audio/Audio Mixer")]
    public class SetOutputMixerGroupNode : BaseSchematicNode
    {
        [EditorHelp("Audio Mixer", "Select the audio mixer that will be used.")]  public SchematicAudioMixerSelection audioMixer = new SchematicAudioMixerSelection();
        [EditorHelp("Output Mixer Group", "Select the audio mixer group that will be used as output.")] public SchematicAudioMixerGroupSelection outputMixerGroup = new SchematicAudioMixerGroupSelection();
        
        public override void Execute(Schematic schematic)
        {
            AudioMixer mixer = audioMixer.GetAudioMixer(schematic);
            if (mixer != null)
            {
                // The group is resolved only after a mixer is found, so it is never evaluated for
                // a missing mixer.
                AudioMixerGroup group = outputMixerGroup.GetAudioMixerGroup(schematic);
                // A null group leaves the mixer's current output in place rather than clearing it.
                if (group != null)
                {
                    mixer.outputAudioMixerGroup = group;
                }
            }
            // Reached on every path; missing mixer or group does not branch.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return audioMixer.ToString() + ": " + outputMixerGroup.ToString();
        }
        public override UnityEngine.Color EditorColor => Maki.EditorSettings.animationNodeColor;
    }
}
