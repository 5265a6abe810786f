/*
 * Exposes a music volume as an editable UI input, shown as a 0 to 1 float or a 0 to 10 integer,
 * and aimed at either one music channel or the master music volume. GetContent reads the starting
 * value, SetNewValue writes the edited value and ResetValue writes the content's InitialValue.
 * Each of them picks the target again from useMusicChannel and musicChannel. Reads use RealVolume
 * or RealMusicVolume, while writes go to Volume or MusicVolume. The content type created in
 * GetContent has to match volumeAsInt when the later calls run.
 */
using VeldaRia.Makinom.Schematics;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    [EditorSettingInfo("Music Volume", "Changes the music volume (0-1).")]
    public class MusicVolumeInputOption : BaseInputOption
    {
        [EditorHelp("Int Volume", "Display the volume as an integer, i.e. a value from 0 to 10.\nIf disabled, the volume will be displayed as a float, i.e. 0 to 1.", "")]
        public bool volumeAsInt = false;

        [EditorHelp("Use Music Channel", "Change the volume of a music channel.\nIf disabled, the master music volume (affecting all music channels) will be used.", "")]
        [EditorSeparator]
        public bool useMusicChannel = false;
        [EditorHelp("Music Channel", "Define the music channel that will be changed.", "")]
        [EditorLimit(0, false)]
        [EditorCondition("useMusicChannel", true)]
        [EditorEndCondition]
        public int musicChannel = 0;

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
                // The chosen volume is scaled to tenths and rounded, e.g. 0.46 becomes 4.6 and
                // then 5, so the integer input runs from 0 to 10 in steps of 1.
                content.InitValue(Mathf.RoundToInt((useMusicChannel ? Maki.Audio.GetMusicChannel(musicChannel).RealVolume : Maki.Audio.RealMusicVolume) * 10f), 0, 10, 1);
                return content;
            }
            else
            {
                UIFloatInputContent content = CreateContent<UIFloatInputContent>(schematic, index, textHandler);
                // Float mode keeps the volume unscaled, with a 0 to 1 range and a step of 0.1; the
                // formatting string is resolved against the schematic.
                content.InitValue(useMusicChannel ? Maki.Audio.GetMusicChannel(musicChannel).RealVolume : Maki.Audio.RealMusicVolume, 0f, 1f, .1f);
                content.Formatting = formatting.GetValue(schematic);
                return content;
            }
        }

        public override void SetNewValue(Schematic schematic, UIInputContent input)
        {
            // A content whose type doesn't match the current volumeAsInt setting is ignored, and
            // the volume stays as it was.
            if (volumeAsInt && input is UIIntInputContent content)
            {
                if (useMusicChannel)
                {
                    // Divides by 10 to turn the integer back into a volume, e.g. 5 becomes 0.5.
                    Maki.Audio.GetMusicChannel(musicChannel).Volume = content.Value / 10f;
                }
                else
                {
                    Maki.Audio.MusicVolume = content.Value / 10f;
                }
            }
            else if (!volumeAsInt && input is UIFloatInputContent content2)
            {
                // Float content is written as-is to the same target the integer branch would use.
                if (useMusicChannel)
                {
                    Maki.Audio.GetMusicChannel(musicChannel).Volume = content2.Value;
                }
                else
                {
                    Maki.Audio.MusicVolume = content2.Value;
                }
            }
        }

        public override void ResetValue(Schematic schematic, UIInputContent input)
        {
            if (volumeAsInt && input is UIIntInputContent content)
            {
                if (useMusicChannel)
                {
                    // Reset writes the integer InitialValue back the same way, divided by 10, e.g.
                    // 3 becomes 0.3.
                    Maki.Audio.GetMusicChannel(musicChannel).Volume = content.InitialValue / 10f;
                }
                else
                {
                    Maki.Audio.MusicVolume = content.InitialValue / 10f;
                }
            }
            else if (!volumeAsInt && input is UIFloatInputContent content2)
            {
                if (useMusicChannel)
                {
                    Maki.Audio.GetMusicChannel(musicChannel).Volume = content2.InitialValue;
                }
                else
                {
                    Maki.Audio.MusicVolume = content2.InitialValue;
                }
            }
        }
    }
}
