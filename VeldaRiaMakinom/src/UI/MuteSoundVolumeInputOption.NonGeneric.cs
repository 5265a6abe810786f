/*
 * Exposes a sound mute state as a UI boolean input. Depending on useSoundChannel, it targets
 * either one sound channel's Mute or the master MuteSoundVolume. GetContent reads the current
 * state from that target, SetNewValue writes the edited value to it and ResetValue writes back the
 * content's InitialValue. Because each call picks the target again, changing useSoundChannel or
 * soundChannel between calls sends the write somewhere other than where the value was read.
 */
using VeldaRia.Makinom.Schematics;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    [EditorSettingInfo("Mute Sound Volume", "Mutes or unmutes the sound volume.")]
    public class MuteSoundVolumeInputOption : BaseInputOption
    {
        [EditorHelp("Use Sound Channel", "Change the volume of a sound channel.\nIf disabled, the master sound volume (affecting all sound channels) will be used.", "")]
        public bool useSoundChannel = false;
        [EditorHelp("Sound Channel", "Define the sound channel that will be changed.", "")]
        [EditorLimit(0, false)]
        [EditorCondition("useSoundChannel", true)]
        [EditorEndCondition]
        public int soundChannel = 0;

        public override UIInputContent GetContent(Schematic schematic, int index, VariableHandler textHandler)
        {
            UIBoolInputContent content = CreateContent<UIBoolInputContent>(schematic, index, textHandler);
            content.InitValue(useSoundChannel ? Maki.Audio.GetSoundChannel(soundChannel).Mute : Maki.Audio.MuteSoundVolume);
            return content;
        }

        public override void SetNewValue(Schematic schematic, UIInputContent input)
        {
            // Input that isn't a UIBoolInputContent is ignored, leaving the mute state untouched.
            if (input is UIBoolInputContent content)
            {
                if (useSoundChannel)
                {
                    Maki.Audio.GetSoundChannel(soundChannel).Mute = content.Value;
                }
                else
                {
                    Maki.Audio.MuteSoundVolume = content.Value;
                }
            }
        }

        public override void ResetValue(Schematic schematic, UIInputContent input)
        {
            if (input is UIBoolInputContent content)
            {
                if (useSoundChannel)
                {
                    Maki.Audio.GetSoundChannel(soundChannel).Mute = content.InitialValue;
                }
                else
                {
                    Maki.Audio.MuteSoundVolume = content.InitialValue;
                }
            }
        }
    }
}
