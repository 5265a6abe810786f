/*
 * Holds the editor settings for showing text letter by letter and for the typing sound. PlaySound
 * plays the clip on the chosen sound channel and returns the wait before the next sound, scaled by
 * the game's text speed.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	public class TypewriterSettings : BaseData
	{
		[EditorHelp("Typing Clip", "The selected audio clip will be played while typing.")]
		[EditorAutoInit]
		public AssetSource<AudioClip> typingClip;
		[EditorHelp("Use Typewriter", "The content text will be displayed letter by letter, creating a typewriter effect.\nIf disabled, the whole text will be displayed immediately.")]
		public bool useTypewriter = false;
		/// <summary>
		/// How many letters are revealed per step. The editor keeps this at 1 or more, so each step
		/// shows at least one more letter.
		/// </summary>
		[EditorHelp("Index Increase", "The index of the currently displayed text increases by this number every defined interval.")]
		[EditorLimit(1f, false)]
		[EditorCondition("useTypewriter", true)]
		public int indexIncrease = 1;
		[EditorHelp("Interval (s)", "The interval in seconds between index increases.\nSet to 0 to increase every frame.")]
		[EditorLimit(0f, false)]
		public float interval = 0f;

		[EditorHelp("Sound Channel", "Define the sound channel that will used.\nThe default channel is 0.")]
		[EditorCondition("typingClip.HasAsset", true)]
		[EditorLimit(0f, false)]
		public int channel = 0;
		[EditorHelp("Audio Interval (s)", "The interval in seconds between playing the audio clip.")]
		[EditorLimit(0f, false)]
		public float audioInterval = 0.5f;
		[EditorHelp("Typing Volume", "The volume used to play the typing clip.")]
		[EditorLimit(0f, 1f, isSlider = true)]
		[EditorEndCondition(2)]
		[EditorEndFoldout]
		public float volume = 1f;

		// Plays the typing effect (returns the new interval value with the text speed taken into account).
		public virtual float PlaySound()
		{
			// Play clip.
			Maki.Audio.GetSoundChannel(channel).PlayOneShot(typingClip, volume);
			// Interval depending on game's text speed.
			float audioInterval = this.audioInterval / (Maki.Game.TextSpeed <= 0 ? 1 : Maki.Game.TextSpeed);
			// A higher text speed shortens the wait. With audioInterval 0.5 and TextSpeed 2 this
			// returns 0.25. A TextSpeed of 0 or below is treated as 1, so it returns 0.5 and never
			// divides by zero.
			return audioInterval;
		}
	}
}
