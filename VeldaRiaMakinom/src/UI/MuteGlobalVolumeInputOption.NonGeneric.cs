/*
 * Exposes the global mute state as a UI boolean input. GetContent starts it from
 * Maki.Audio.MuteGlobalVolume, SetNewValue writes the edited value back and ResetValue writes back
 * the content's InitialValue. Both setters ignore content that isn't a UIBoolInputContent.
 */
using VeldaRia.Makinom.Schematics;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    [EditorSettingInfo("Mute Global Volume", "Mutes or unmutes the global volume.")]
    public class MuteGlobalVolumeInputOption : BaseInputOption
    {
        public override UIInputContent GetContent(Schematic schematic, int index, VariableHandler textHandler)
        {
            UIBoolInputContent content = CreateContent<UIBoolInputContent>(schematic, index, textHandler);
            content.InitValue(Maki.Audio.MuteGlobalVolume);
            return content;
        }

        public override void SetNewValue(Schematic schematic, UIInputContent input)
        {
            if (input is UIBoolInputContent content)
            {
                Maki.Audio.MuteGlobalVolume = content.Value;
            }
        }

        public override void ResetValue(Schematic schematic, UIInputContent input)
        {
            if (input is UIBoolInputContent content)
            {
                Maki.Audio.MuteGlobalVolume = content.InitialValue;
            }
        }
    }
}
