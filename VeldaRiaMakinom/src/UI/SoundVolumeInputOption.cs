using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A value input option that changes the sound volume.
    /// </summary>
    [EditorSettingInfo("Sound Volume", "Changes the sound volume (0-1).")]
    public class SoundVolumeInputOption<T> : BaseInputOption<T> where T : IObjectSelection, new() {
        #region Sound Volume

        //-------------------- Volume As Int --------------------
        [EditorHelp("Int Volume", "Display the volume as an integer, i.e. a value from 0 to 10.\nIf disabled, the volume will be displayed as a float, i.e. 0 to 1.", "")]
        [EditorLabel("Volume Text Codes:\n<value> = current value, <min> = minimum value, <max> = maximum value\n<startvalue> = original value, <change> = change to start value")]
        public bool volumeAsInt = false;

        //-------------------- Loop --------------------
        [EditorHelp("Loop", "Loop the value input.\nDecreasing at the minimum value will set to maximum value, increasing at the maximum value will set to minimum value.")]
        public bool loop = false;

        //-------------------- Use Sound Channel --------------------
        [EditorHelp("Use Sound Channel", "Change the volume of a sound channel.\nIf disabled, the master sound volume (affecting all sound channels) will be used.", "")]
        [EditorSeparator]
        public bool useSoundChannel = false;

        //-------------------- Sound Channel --------------------
        [EditorHelp("Sound Channel", "Define the sound channel that will be changed.", "")]
        [EditorLimit(0f, false)]
        [EditorCondition("useSoundChannel", true)]
        [EditorEndCondition]
        public int soundChannel = 0;

        //-------------------- Value Formatting --------------------
        [EditorHelp("Formatting", "Define how float values will be formatted when using text codes (<min>, <max>, <value>, <startvalue>, <change>).\nE.g. '0' will display whole numbers (e.g. 5), '0.0' will display 1 decimal (e.g. 2.5), etc.", "")]
        [EditorSeparator]
        [EditorCondition("volumeAsInt", false)]
        [EditorEndCondition]
        public StringValue<T> formatting = new StringValue<T>("0.0");

        #endregion

        /// <summary>
        /// Create a new sound volume input option.
        /// </summary>
        public SoundVolumeInputOption() : base()
        {
        }

        /// <summary>
        /// Get the foldout info (settings box name).
        /// </summary>
        public override string GetFoldoutInfo()
        {
            return "Sound Volume";
        }

        /// <summary>
        /// Get a new input content with the current value setting.
        /// </summary>
        /// <param name="call">The data call with data for replacing text codes within information.</param>
        public override UIInputContent GetContent(IDataCall call)
        {
            // The int mode maps the 0 to 1 volume onto 0 to 10 in steps of 1; SetNewValue divides
            // by 10 to map back.
            if (volumeAsInt)
            {
                UIIntInputContent content = CreateContent<UIIntInputContent>();
                // Rounding to the nearest step means a volume of 0.76 shows as 8 and, once changed
                // and set, is stored as 0.8 or a neighbouring step.
                content.InitValue(Mathf.RoundToInt((useSoundChannel ? Maki.Audio.GetSoundChannel(soundChannel).RealVolume : Maki.Audio.RealSoundVolume) * 10), 0, 10, 1);
                content.LoopHorizontal = loop;
                return content;
            }
            else
            {
                UIFloatInputContent content = CreateContent<UIFloatInputContent>();
                // The float mode keeps the raw 0 to 1 volume with a step of 0.1.
                content.InitValue((useSoundChannel ? Maki.Audio.GetSoundChannel(soundChannel).RealVolume : Maki.Audio.RealSoundVolume), 0f, 1f, 0.1f);
                content.Formatting = formatting.GetValue(call);
                content.LoopHorizontal = loop;
                return content;
            }
        }

        /// <summary>
        /// Set a new value in the sound input content.
        /// </summary>
        /// <param name="call">The data call with data for replacing text codes within information.</param>
        /// <param name="input">The input to set the new value in.</param>
        public override void SetNewValue(IDataCall call, UIInputContent input)
        {
            // The content type must match the current mode; if volumeAsInt changed after
            // GetContent, neither branch runs and nothing is written.
            if (volumeAsInt && input is UIIntInputContent)
            {
                if (useSoundChannel)
                {
                    // Example: a value of 7 is stored as a volume of 0.7.
                    Maki.Audio.GetSoundChannel(soundChannel).Volume = ((UIIntInputContent)input).Value / 10f;
                }
                else
                {
                    Maki.Audio.SoundVolume = ((UIIntInputContent)input).Value / 10f;
                }
            }
            else if (!volumeAsInt && input is UIFloatInputContent)
            {
                if (useSoundChannel)
                {
                    Maki.Audio.GetSoundChannel(soundChannel).Volume = ((UIFloatInputContent)input).Value;
                }
                else
                {
                    Maki.Audio.SoundVolume = ((UIFloatInputContent)input).Value;
                }
            }
        }
        
        /// <summary>
        /// Reset the current value of the input content.
        /// </summary>
        /// <param name="call">The data call with data for replacing text codes within information.</param>
        /// <param name="input">The input that will be reset.</param>
        public override void ResetValue(IDataCall call, UIInputContent input)
        {
            // Reset restores the value captured at creation, so a volume rounded to a step is
            // restored as the step, not the original fraction.
            if (volumeAsInt && input is UIIntInputContent)
            {
                if (useSoundChannel)
                {
                    Maki.Audio.GetSoundChannel(soundChannel).Volume = ((UIIntInputContent)input).InitialValue / 10f;
                }
                else
                {
                    Maki.Audio.SoundVolume = ((UIIntInputContent)input).InitialValue / 10f;
                }
            }
            else if (!volumeAsInt && input is UIFloatInputContent)
            {
                if (useSoundChannel)
                {
                    Maki.Audio.GetSoundChannel(soundChannel).Volume = ((UIFloatInputContent)input).InitialValue;
                }
                else
                {
                    Maki.Audio.SoundVolume = ((UIFloatInputContent)input).InitialValue;
                }
            }
        }
    }
}
