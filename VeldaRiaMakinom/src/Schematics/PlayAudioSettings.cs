using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Audio settings for playing audio.
	/// </summary>
	public class PlayAudioSettings : BaseAudioSettings
	{
		// ---------- Settings ---------- //
		/// <summary>
		/// Whether to use AudioSource.PlayOneShot().
		/// </summary>
		[EditorHelp("Play One Shot", "Uses the PlayOneShot function of the audio source component to play the audio clip.")]
		public bool oneShot = false;




		/// <summary>
		/// Whether to set the volume using the AudioSource.volume property.
		/// </summary>
		[EditorHelp("Set Volume", "Set the volume of the audio source.")]
		[EditorSeparator]
		[EditorCondition("oneShot", false)]
		[EditorEndCondition]
		public bool setVolume = false;

		/// <summary>
		/// If setVolume is true, set the volume of the audio source.
		/// </summary>
		[EditorHelp("Volume", "The volume the audio clip will be played with.")]
		[EditorCondition("oneShot", true)]
		[EditorCondition("setVolume", true)]
		[EditorEndCondition]
		[EditorLimit(0.0f, 1.0f, isSlider=true)]
		public float volume = 1f;




		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.Makinom.Schematics.PlayAudioSettings"/> class.
		/// </summary>
		public PlayAudioSettings()
		{
		}



		/// <summary>
		/// Plays an audio clip.
		/// </summary>
		/// <param name="obj">The object with the AudioSource instance. The AudioSource will be added if not existing.</param>
		/// <param name="clip">The audio clip to be played.</param>
		/// <param name="schematic">Schematic.</param>
		/// <returns>The length of the audio clip.</returns>
		public float PlayAudio(GameObject obj, AudioClip clip, Schematic schematic)
		{
			// Per the parameter description, ComponentHelper supplies the AudioSource, adding one
			// if the object has none.
			return PlayAudio(ComponentHelper.Get<AudioSource>(obj), clip, schematic);
		}

		/// <summary>
		/// Plays an audio clip.
		/// </summary>
		/// <param name="audio">The AudioSource instance.</param>
		/// <param name="clip">The audio clip to be played.</param>
		/// <param name="schematic">Schematic.</param>
		/// <returns>The length of the audio clip.</returns>
		public float PlayAudio(AudioSource audio, AudioClip clip, Schematic schematic)
		{
			if(audio != null)
			{
				// Change applies the base audio settings to the source before playback.
				Change(audio, schematic);

				if(oneShot)
				{
					// One-shot plays on the object and takes the volume directly, leaving the
					// source's clip and volume untouched.
					ComponentHelper.PlayOneShot(audio.gameObject, clip, volume);
				}
				else
				{
					if(setVolume)
					{
						// The volume is scaled by the global sound volume, for example 0.5 × 0.8 =
						// 0.4.
						audio.volume = volume * Maki.Audio.SoundVolume;
					}
					
					audio.clip = clip;
					audio.Play();
				}

				// clip must not be null on this path. The length is returned so that callers can
				// wait for the clip.
				return clip.length;
			}

			return 0.0f;
		}

		/// <summary>
		/// Plays an audio clip.
		/// </summary>
		/// <param name="channel">The sound channel.</param>
		/// <param name="clip">The audio clip to be played.</param>
		/// <param name="schematic">Schematic.</param>
		/// <returns>The length of the audio clip.</returns>
		public float PlayAudio(SoundChannel channel, AudioClip clip, Schematic schematic)
		{
			if(channel != null)
			{
				Change(channel.Source, schematic);
				
				if(oneShot)
				{
					channel.PlayOneShot(clip, volume);
				}
				else
				{
					if(setVolume)
					{
						// Here the volume goes to the channel as is, without the global sound
						// scaling used on the AudioSource path.
						channel.Volume = volume;
					}
					
					channel.Source.clip = clip;
					channel.Source.Play();
				}
				
				return clip.length;
			}
			
			return 0.0f;
		}
	}
}
