/*
 * Sets or clears an exposed float parameter on an audio mixer and branches on the outcome. Execute
 * resolves the mixer, then calls ClearFloat or SetFloat depending on clear and keeps the returned
 * bool. Control goes to next on true and to nextFail on false, including when no mixer is found.
 */
namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Audio Mixer Change Float", "Sets or resets the value of an exposed float parameter of an audio mixer.\n" +
                                       "If the parameter was set, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo("Audio/Audio Mixer")]
    public class AudioMixerChangeFloatNode : BaseSchematicCheckNode
    {
        [EditorHelp("Audio Mixer", "Select the audio mixer that will be used.")] public SchematicAudioMixerSelection audioMixer = new SchematicAudioMixerSelection();
        [EditorHelp("Clear Value", "Resets the parameter to it's initial value.")] public bool clear = false;
        [EditorHelp("Parameter Name", "Define the name of the parameter.")] [EditorSeparator] public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();
        [EditorHelp("Parameter Value", "The value the parameter will be set to.")]
        [EditorSeparator] [EditorCondition("clear", false)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            // Starts false so a missing mixer falls through to nextFail without touching any
            // parameter.
            bool result = false;
            UnityEngine.Audio.AudioMixer audio = audioMixer.GetAudioMixer(schematic);
            if (audio != null)
            {
                if (clear)
                {
                    // ClearFloat returns false when the mixer has no exposed parameter by this
                    // name, which routes to nextFail; value is not evaluated on this path.
                    result = audio.ClearFloat(name.GetValue(schematic));
                        
                }
                else
                {
                    // SetFloat likewise returns false for an unknown exposed parameter name; both
                    // name and value are evaluated on every run.
                    result = audio.SetFloat(name.GetValue(schematic), value.GetValue(schematic));
                }
            }
            if (result)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails()
        {
            // Joins the mixer text, the name text and either the value text or the word Clear, as
            // in mixer: name = Clear.
            return audioMixer.ToString() + ": " + name.ToString() + " = " + (clear ? "Clear" : value.ToString());
        }
        public override UnityEngine.Color EditorColor => Maki.EditorSettings.animationNodeColor;
    }
}
