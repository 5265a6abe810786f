/*
 * Exposes the global audio volume as an editable UI input, shown either as a 0 to 1 float or as a
 * 0 to 10 integer. GetContent builds the content from the current Maki.Audio.GlobalVolume.
 * SetNewValue writes the edited value back, and ResetValue writes back the content's InitialValue.
 * The volumeAsInt flag picks the content type in GetContent, and it must still match when the
 * later calls run, since both of them check for that same type.
 */
using VeldaRia.Makinom.Schematics;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    [EditorSettingInfo("Global Volume", "Changes the global volume (0-1).")]
    public class GlobalVolumeInputOption : BaseInputOption
    {
        [EditorHelp("Int Volume", "Display the volume as an integer, i.e. a value from 0 to 10.\nIf disabled, the volume will be displayed as a float, i.e. 0 to 1.", "")]
        public bool volumeAsInt = false;

        [EditorHelp("Formatting", "Define how float values will be formatted when using text codes (<min>, <max>, <value>).\nE.g. '0' will display whole numbers (e.g. 5), '0.0' will display 1 decimal (e.g. 2.5), etc.", "")]
        [EditorSeparator]
        [EditorCondition("volumeAsInt", false)]
        [EditorEndCondition]
        public StringValue<SchematicObjectSelection> formatting = new StringValue<SchematicObjectSelection>("0.0");

        public override UIInputContent GetContent(Schematic schematic, int index, VariableHandler textHandler)
        {
            if (volumeAsInt)
            {
                UIIntInputContent content = CreateContent<UIIntInputContent>(schematic, index, textHandler);
                // Scales the volume to tenths and rounds it, e.g. 0.73 becomes 7.3 and then 7.
                // Mathf.RoundToInt sends exact halves to the even number, so 0.25 becomes 2.
                content.InitValue(Mathf.RoundToInt(Maki.Audio.GlobalVolume * 10f), 0, 10, 1);
                return content;
            }
            else
            {
                UIFloatInputContent content = CreateContent<UIFloatInputContent>(schematic, index, textHandler);
                content.InitValue(Maki.Audio.GlobalVolume, 0f, 1f, .1f);
                content.Formatting = formatting.GetValue(schematic);
                return content;
            }
        }

        public override void SetNewValue(Schematic schematic, UIInputContent input)
        {
            // If the content's type doesn't match the current volumeAsInt mode, neither branch
            // runs and the volume is left unchanged.
            if (volumeAsInt && input is UIIntInputContent content)
            {
                // Divides by 10 to undo the scaling, e.g. 7 becomes 0.7.
                Maki.Audio.GlobalVolume = content.Value / 10f;
            }
            else if (!volumeAsInt && input is UIFloatInputContent content2)
            {
                Maki.Audio.GlobalVolume = content2.Value;
            }
        }

        public override void ResetValue(Schematic schematic, UIInputContent input)
        {
            if (volumeAsInt && input is UIIntInputContent content)
            {
                Maki.Audio.GlobalVolume = content.InitialValue / 10f;
            }
            else if (!volumeAsInt && input is UIFloatInputContent content2)
            {
                Maki.Audio.GlobalVolume = content2.InitialValue;
            }
        }
    }
}
