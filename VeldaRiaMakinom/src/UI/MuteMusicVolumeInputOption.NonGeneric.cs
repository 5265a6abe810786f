/*
 * Exposes a music mute state as a UI boolean input. Depending on useMusicChannel, it targets
 * either one music channel's Mute or the master MuteMusicVolume. GetContent reads the current
 * state from that target, SetNewValue writes the edited value to it and ResetValue writes back the
 * content's InitialValue. Because each call picks the target again, changing useMusicChannel or
 * musicChannel between calls sends the write somewhere other than where the value was read.
 */
using VeldaRia.Makinom.Schematics;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    [EditorSettingInfo("Mute Music Volume", "Mutes or unmutes the music volume.")]
    public class MuteMusicVolumeInputOption : BaseInputOption
    {
        [EditorHelp("Use Music Channel", "Change the volume of a music channel.\nIf disabled, the master music volume (affecting all music channels) will be used.", "")]
        public bool useMusicChannel = false;
        [EditorHelp("Music Channel", "Define the music channel that will be changed.", "")]
        [EditorLimit(0, false)]
        [EditorCondition("useMusicChannel", true)]
        [EditorEndCondition]
        public int musicChannel = 0;

        public override UIInputContent GetContent(Schematic schematic, int index, VariableHandler textHandler)
        {
            UIBoolInputContent content = CreateContent<UIBoolInputContent>(schematic, index, textHandler);
            content.InitValue(useMusicChannel ? Maki.Audio.GetMusicChannel(musicChannel).Mute : Maki.Audio.MuteMusicVolume);
            return content;
        }

        public override void SetNewValue(Schematic schematic, UIInputContent input)
        {
            // Input that isn't a UIBoolInputContent is ignored, leaving the mute state untouched.
            if (input is UIBoolInputContent content)
            {
                if (useMusicChannel)
                {
                    Maki.Audio.GetMusicChannel(musicChannel).Mute = content.Value;
                }
                else
                {
                    Maki.Audio.MuteMusicVolume = content.Value;
                }
            }
        }

        public override void ResetValue(Schematic schematic, UIInputContent input)
        {
            if (input is UIBoolInputContent content)
            {
                if (useMusicChannel)
                {
                    Maki.Audio.GetMusicChannel(musicChannel).Mute = content.InitialValue;
                }
                else
                {
                    Maki.Audio.MuteMusicVolume = content.InitialValue;
                }
            }
        }
    }
}
