using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A button that will change the mute mode (music volume or by music channel volume).
    /// </summary>
    [EditorSettingInfo("Mute Music Volume", "Mutes or unmutes the music volume.")]
	public class MuteMusicVolumeInputOption<T> : BaseInputOption<T> where T : IObjectSelection, new()
	{
        #region Mute Music Volume

        //-------------------- Use Music Channel --------------------
        [EditorHelp("Use Music Channel", "Change the volume of a music channel.\nIf disabled, the master music volume (affecting all music channels) will be used.", "")]
        public bool useMusicChannel = false;

        //-------------------- Music Channel --------------------
        [EditorHelp("Music Channel", "Define the music channel that will be changed.", "")]
        [EditorLimit(0f, false)]
        [EditorCondition("useMusicChannel", true)]
        [EditorEndCondition]
        public int musicChannel = 0;

        #endregion

        /// <summary>
        /// Create a new mute music volume input option.
        /// </summary>
        public MuteMusicVolumeInputOption() : base()
        {
        }

        /// <summary>
        /// Get the foldout info (settings box name).
        /// </summary>
        public override string GetFoldoutInfo()
        {
            return "Mute Music Volume";
        }

        /// <summary>
        /// Get a new input content with the current value setting.
        /// </summary>
        /// <param name="call">The data call with data for replacing text codes within information.</param>
        public override UIInputContent GetContent(IDataCall call)
        {
            UIBoolInputContent content = CreateContent<UIBoolInputContent>();
            // The toggle starts from the live mute state, so the menu always reflects the current
            // music setting rather than a stored default.
            content.InitValue((useMusicChannel ? Maki.Audio.GetMusicChannel(musicChannel).Mute : Maki.Audio.MuteMusicVolume));
            return content;
        }

        /// <summary>
        /// Set a new value in the mute music input content.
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
                if (useMusicChannel)
                {
                    Maki.Audio.GetMusicChannel(musicChannel).Mute = ((UIBoolInputContent)input).Value;
                }
                else
                {
                    Maki.Audio.MuteMusicVolume = ((UIBoolInputContent)input).Value;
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
                if (useMusicChannel)
                {
                    Maki.Audio.GetMusicChannel(musicChannel).Mute = ((UIBoolInputContent)input).InitialValue;
                }
                else
                {
                    Maki.Audio.MuteMusicVolume = ((UIBoolInputContent)input).InitialValue;
                }
            }
        }
    }
}
