/*
 * Holds one serializable audio choice, either a UI box audio type or a custom clip with its own
 * channel and volume, and plays it on demand. The three PlayClip overloads share the same custom
 * branch, which plays the stored clip once on the chosen sound channel and silently does nothing
 * when no clip is stored. Any other type is passed to an audio setting, taken from the given UI
 * box when one is available and from the global UI box audio otherwise.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Used to select audio for usage.
    /// </summary>
    [System.Serializable]
    public class UIAudioSelection : BaseData
    {
        [EditorHelp("Audio Clip", "Select the audio clip that will be played.")]
        [EditorIndent]
        [EditorCondition("type", UIBoxAudioType.Custom)]
        [EditorEndCondition]
        [EditorAutoInit]
        public AssetSource<AudioClip> audioClip;

        [EditorHelp("Audio Type", "Select which audio clip will be played.\nYou can use UI audio clips (e.g. accept) or a custom audio clip.")]
        public UIBoxAudioType type = UIBoxAudioType.None;

        [EditorHelp("Sound Channel", "Define the sound channel that will used.\nThe default channel is 0.")]
        [EditorIndent]
        [EditorLimit(0f)]
        [EditorCondition(new string[] { "type", "audioClip.HasAsset" }, new object[] { UIBoxAudioType.Custom, true })]
        public int channel = 0;

        [EditorHelp("Volume", "The volume used to play the audio clip (between 0 and 1).")]
        [EditorIndent]
        [EditorLimit(0, 1, isSlider = true)]
        [EditorEndCondition]
        public float volume = 1f;

        public UIAudioSelection() { }

        /// <summary>
        /// Only the Custom type gets a clip source here, so other types keep a null audioClip,
        /// which the PlayClip overloads check before use.
        /// </summary>
        public UIAudioSelection(UIBoxAudioType audioType)
        {
            type = audioType;

            if(UIBoxAudioType.Custom == type) { audioClip = new AssetSource<AudioClip>(); }
        }

        public virtual void PlayClip()
        {
            if(UIBoxAudioType.Custom == type)
            {
                if(audioClip != null && audioClip.StoredAsset != null) { Maki.Audio.GetSoundChannel(channel).PlayOneShot(audioClip.StoredAsset, volume); }
            }
            else
            {
                Maki.UIBoxes.audio.Play(type);
            }
        }

        /// <summary>
        /// A null box, or a box without settings, falls back to the global UI box audio instead of
        /// failing.
        /// </summary>
        public virtual void PlayClip(IUIBox uiBox)
        {
            
            if (UIBoxAudioType.Custom == type)
            {
                if (audioClip != null && audioClip.StoredAsset != null) { Maki.Audio.GetSoundChannel(channel).PlayOneShot(audioClip.StoredAsset, volume); }
            }
            else
            {
                // The box and its settings must both be present to use the box's own audio, for
                // example a box whose BoxSettings is null still plays the global clip.
                if(uiBox != null && uiBox.BoxSettings != null)
                {
                    uiBox.BoxSettings.Audio.Play(type);
                }
                else
                {
                    Maki.UIBoxes.audio.Play(type);
                }
            }
            
        }

        /// <summary>
        /// Same as the box overload, but with the setting passed in directly, so only that setting
        /// needs to be non-null.
        /// </summary>
        public virtual void PlayClip(UIBoxSetting uiBox)
        {

            if (UIBoxAudioType.Custom == type)
            {
                if (audioClip != null && audioClip.StoredAsset != null) { Maki.Audio.GetSoundChannel(channel).PlayOneShot(audioClip.StoredAsset, volume); }
            }
            else
            {
                if (uiBox != null)
                {
                    uiBox.Audio.Play(type);
                }
                else
                {
                    Maki.UIBoxes.audio.Play(type);
                }
            }

        }
    }
}
