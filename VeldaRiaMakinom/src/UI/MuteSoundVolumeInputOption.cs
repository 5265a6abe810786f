using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A button that will change the mute mode (sound volume or sound channel volume).
    /// </summary>
    [EditorSettingInfo("Mute Sound Volume", "Mutes or unmutes the sound volume.")]
	public class MuteSoundVolumeInputOption<T> : BaseInputOption<T> where T : IObjectSelection, new()
	{
        #region Mute Sound Volume

        //-------------------- Use Sound Channel --------------------
        [EditorHelp("Use Sound Channel", "Change the volume of a sound channel.\nIf disabled, the master sound volume (affecting all sound channels) will be used.", "")]
        public bool useSoundChannel = false;

        //-------------------- Sound Channel --------------------
        [EditorHelp("Sound Channel", "Define the sound channel that will be changed.", "")]
        [EditorLimit(0f, false)]
        [EditorCondition("useSoundChannel", true)]
        [EditorEndCondition]
        public int soundChannel = 0;

        #endregion

        /// <summary>
        /// Create a new mute sound volume input option.
        /// </summary>
        public MuteSoundVolumeInputOption() : base()
        {
        }

        /// <summary>
        /// Get the foldout info (settings box name).
        /// </summary>
        public override string GetFoldoutInfo()
        {
            return "Mute Sound Volume";
        }

        /// <summary>
        /// Get a new input content with the current value setting.
        /// </summary>
        /// <param name="call">The data call with data for replacing text codes within information.</param>
        public override UIInputContent GetContent(IDataCall call)
        {
            // The content's initial value is what ResetValue later restores, so it must be read
            // here before any change.
            UIBoolInputContent content = CreateContent<UIBoolInputContent>();
            // The toggle starts from the live mute state, so the menu always reflects the current
            // audio setting rather than a stored default.
            content.InitValue((useSoundChannel ? Maki.Audio.GetSoundChannel(soundChannel).Mute : Maki.Audio.MuteSoundVolume));
            return content;
        }

        /// <summary>
        /// Set a new value in the mute sound input content.
        /// </summary>
        /// <param name="call">The data call with data for replacing text codes within information.</param>
        /// <param name="input">The input to set the new value in.</param>
        public override void SetNewValue(IDataCall call, UIInputContent input)
        {
            // Any other content type is ignored, leaving the mute state unchanged.
            if (input is UIBoolInputContent)
            {
                // The channel flag is read on every call, so changing it between GetContent and
                // SetNewValue writes to a different target than the one displayed.
                if (useSoundChannel)
                {
                    Maki.Audio.GetSoundChannel(soundChannel).Mute = ((UIBoolInputContent)input).Value;
                }
                else
                {
                    Maki.Audio.MuteSoundVolume = ((UIBoolInputContent)input).Value;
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
            if (input is UIBoolInputContent)
            {
                // Reset writes back the value captured when the content was created, undoing every
                // change made while the menu was open.
                if (useSoundChannel)
                {
                    Maki.Audio.GetSoundChannel(soundChannel).Mute = ((UIBoolInputContent)input).InitialValue;
                }
                else
                {
                    Maki.Audio.MuteSoundVolume = ((UIBoolInputContent)input).InitialValue;
                }
            }
        }
    }
}
